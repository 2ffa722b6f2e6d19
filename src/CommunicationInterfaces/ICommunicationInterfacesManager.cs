using System;
using System.Collections.Generic;
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// Routes the same send, broadcast, request and start/stop calls across several interfaces.
    /// Overloads without an interface argument act on the first one, so they need Interfaces to be
    /// non-empty. RequestReceived is again a Func event, so a plain invoke returns only the last
    /// subscriber's response.
    /// </summary>
    public interface ICommunicationInterfacesManager
    {
        /// <summary>
        /// Get-only, but an IList still lets any holder add or remove interfaces.
        /// </summary>
        IList<ICommunicationInterface> Interfaces { get; }
        /// <summary>
        /// Takes no arguments and returns nothing, so a failed load can show only as an exception
        /// or an unchanged Interfaces list.
        /// </summary>
        void LoadInterfaces();

        /// <summary>
        /// The interface argument tells handlers which endpoint a notification came from, since
        /// clients are tracked per interface through ContainsClient.
        /// </summary>
        event Action<ICommunicationInterface, Guid, IInterfaceCommand> NotificationReceived;

        /// <summary>
        /// Named LoginProcess here, against ClientLoginProcess on each interface. Unlike the
        /// notification event, it carries no client Guid.
        /// </summary>
        event Action<ICommunicationInterface, IInterfaceCommand> LoginProcess;

        /// <summary>
        /// Return a response for a specific command
        /// </summary>
        event Func<ICommunicationInterface, Guid, IInterfaceCommand, IInterfaceCommand> RequestReceived;

        /// <summary>
        /// Triggered when a new client is connected
        /// </summary>
        event Action<ICommunicationInterface, Guid> ClientConnected;

        /// <summary>
        /// Triggered when a client is disconnected
        /// </summary>
        event Action<ICommunicationInterface, Guid> ClientDisconnected;

        /// <summary>
        /// Sends an command on the first interface
        /// </summary>
        /// <param name="command">Command to sends</param>
        void SendCommand(IInterfaceCommand command);

        /// <summary>
        /// Sends an command on a specific interface
        /// </summary>
        /// <param name="command">Command to sends</param>
        /// <param name="communicationInterface">Specific interface</param>
        void SendCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface);

        /// <summary>
        /// Sends an command on the first interface
        /// </summary>
        /// <param name="command">Command to sends</param>
        /// <param name="clientId">Destination Client</param>
        void SendCommand(IInterfaceCommand command, Guid clientId);

        /// <summary>
        /// Sends an command on a specific interface
        /// </summary>
        /// <param name="command">Command to sends</param>
        /// <param name="communicationInterface">Specific interface</param>
        /// <param name="clientId">Destination Client</param>
        void SendCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface, Guid clientId);

        /// <summary>
        /// Broadcasts command on the first interface
        /// </summary>
        /// <param name="command">Command to broadcast</param>
        void BroadcastCommand(IInterfaceCommand command);

        /// <summary>
        /// Broadcasts the command to a specific interface
        /// </summary>
        /// <param name="command">Command to broadcast</param>
        /// <param name="communicationInterface">Interface to use</param>
        void BroadcastCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface);

        /// <summary>
        /// Broadcasts the command between all clients but one
        /// </summary>
        /// <param name="command">Command to broadcast</param>
        /// <param name="clientToExclude">Client Identifier</param>
        void BroadcastCommandExclude(IInterfaceCommand command, Guid clientToExclude);

        /// <summary>
        /// Sends a command to a list of clients
        /// </summary>
        /// <param name="command">Command to broadcast</param>
        /// <param name="clientsToSendTo">Clients list to send the command</param>
        void BroadcastCommandToList(IInterfaceCommand command, List<Guid> clientsToSendTo);

        /// <summary>
        /// Broadcasts the command to a specific interface between all clients but one
        /// </summary>
        /// <param name="command">Command to broadcast</param>
        /// <param name="communicationInterface">Interface to use</param>
        /// <param name="clientToExclude">Client Identifier</param>
        void BroadcastCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface, Guid clientToExclude);

        /// <summary>
        /// Sends a request on the first interface
        /// </summary>
        /// <typeparam name="T">Expected response type</typeparam>
        /// <param name="request">Command to send</param>
        /// <returns>Result command of type T</returns>
        T SendRequest<T>(IInterfaceCommand request) where T : IInterfaceCommand;

        /// <summary>
        /// Sends a request to a specific interface
        /// </summary>
        /// <typeparam name="T">Expected response type</typeparam>
        /// <param name="request">Command to send</param>
        /// <param name="communicationInterface">Interface to send a query</param>
        /// <returns>Result command of type T</returns>
        T SendRequest<T>(IInterfaceCommand request, ICommunicationInterface communicationInterface) where T : IInterfaceCommand;

        /// <summary>
        /// Sends a request to a specific interface in a specific client
        /// </summary>
        /// <typeparam name="T">Expected response type</typeparam>
        /// <param name="request">Command to send</param>
        /// <param name="communicationInterface">Interface to send a query</param>
        /// <param name="clientId">Client destination</param>
        /// <returns>Result command of type T</returns>
        T SendRequest<T>(IInterfaceCommand request, ICommunicationInterface communicationInterface, Guid clientId) where T : IInterfaceCommand;

        /// <summary>
        /// Starts all interfaces
        /// </summary>
        void Start();

        /// <summary>
        /// Starts a specific interface
        /// </summary>
        /// <param name="communicationInterface">Interface to start</param>
        void Start(ICommunicationInterface communicationInterface);

        /// <summary>
        /// Stops all interfaces
        /// </summary>
        void Stop();

        /// <summary>
        /// Stops a specific interface
        /// </summary>
        /// <param name="communicationInterface">Interface to stop</param>
        void Stop(ICommunicationInterface communicationInterface);

        /// <summary>
        /// Returns all interfaces that support the command
        /// </summary>
        /// <param name="command">Command to search</param>
        /// <returns>Communication Interfaces</returns>
        IEnumerable<ICommunicationInterface> GetInterfaceBySupportedCommand(IInterfaceCommand command);
    }
}
