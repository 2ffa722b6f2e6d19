#region Using Directives

using System.Net.Sockets;
using System;

#endregion

namespace LORRIVEX.Framework.Communication
{
    /// <summary>
    /// Interface that will be implemented by all available communication classes for simplicity and standardization purpose
    /// </summary>
    public interface ICommunication
    {
        string DisplayAddress { get; }
        void Open();
        void Close();
        void Write(byte[] bytesToSend);

        /// <summary>
        /// DataReceived carries no payload; receivers call GetReceivedData to fetch the bytes.
        /// </summary>
        event EventHandler          DataReceived;               // Fired when data is received
        event EventHandler<ConnectionStateChangedEventArgs>
                                    ConnectionStateChanged;     // Fired when a connection is opened or closed
        
        /// <summary>
        /// Returns the bytes received so far for the DataReceived consumer.
        /// </summary>
        byte[] GetReceivedData();
    }

    /// <summary>
    /// Carried by ConnectionStateChanged to report whether the link is up or down.
    /// </summary>
    public enum ConnectionStateEnum
    {
        Connected,
        Disconnected
    }

    /// <summary>
    /// The communication listener is the server class.
    /// The communication classes implementing this interface are in charge of checking for new incoming connections on the appropriate port
    /// </summary>
    public interface ICommunicationListener
    {
        /// <summary>
        /// Start to check for new clients
        /// </summary>
        void StartListen();

        /// <summary>
        /// Stop checking for new clients
        /// </summary>
        void StopListen();

        /// <summary>
        /// This event is fired when a new client is connected to the listener
        /// </summary>
        event EventHandler<ClientConnectedEventArgs> ClientConnected;
    }
}
