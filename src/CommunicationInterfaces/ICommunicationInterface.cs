using System;
using System.Collections.Generic;
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// One transport endpoint whose clients are addressed by Guid. ContainsClient lets a caller
    /// check that a Guid belongs to this interface before a targeted send. RequestReceived is a
    /// Func event: if several handlers subscribe, invoking the multicast delegate returns only the
    /// last handler's response.
    /// </summary>
    public interface ICommunicationInterface
    {
        /// <summary>
        /// These two events use CommunicationEventHandler. The connection, notification, login and
        /// request events below use Action or Func, so their handlers take different signatures.
        /// </summary>
        event CommunicationEventHandler CommandSent;
        event CommunicationEventHandler CommandReceived;

        /// <summary>
        /// Returns an ICommunicationHandler, the same type a LoginServerHandlerDelegate receives
        /// with the login request.
        /// </summary>
        ICommunicationHandler GetFirstCommunicationHandler();

        /// <summary>
        /// Get-only here, so this contract gives no way to swap the configuration on a live
        /// interface.
        /// </summary>
        ICommunicationConfiguration Configuration { get; }

        /// <summary>
        /// Event triggered when a new client is connected
        /// </summary>
        event Action<ICommunicationInterface, Guid> ClientConnected;

        /// <summary>
        /// Event triggered when a client is disconnected
        /// </summary>
        event Action<ICommunicationInterface, Guid> ClientDisconnected;

        /// <summary>
        /// Event triggered when a new notification is received
        /// </summary>
        event Action<ICommunicationInterface, Guid, IInterfaceCommand> NotificationReceived;

        /// <summary>
        /// Event triggered when a client request login
        /// </summary>
        event Action<ICommunicationInterface, IInterfaceCommand> ClientLoginProcess;


        /// <summary>
        /// Return a response for a specific command
        /// </summary>
        event Func<ICommunicationInterface, Guid, IInterfaceCommand, IInterfaceCommand> RequestReceived;

        /// <summary>
        /// Sends a command
        /// Send an command to the first client
        /// </summary>
        /// <param name="command">Command to be sent</param>
        void SendCommand(IInterfaceCommand command);

        /// <summary>
        /// Send an command to a specific client
        /// </summary>
        /// <param name="command">Command to be sent</param>
        /// <param name="clientId">Client identifier</param>
        void SendCommand(IInterfaceCommand command, Guid clientId);

        /// <summary>
        /// Send an command to all clients
        /// </summary>
        /// <param name="command">Command to be sent</param>
        void BroadcastCommand(IInterfaceCommand command);

        /// <summary>
        /// Send an command to all clients excepts the specific client
        /// </summary>
        /// <param name="command">Command to be sent</param>
        /// <param name="clientToExclude">Client that will exclude from the broadcast</param>
        void BroadcastCommand(IInterfaceCommand command, Guid clientToExclude);

        /// <summary>
        /// Sends a command to a list of clients
        /// </summary>
        /// <param name="command">Command to broadcast</param>
        /// <param name="clientsToSendTo">Clients list to send the command</param>
        void BroadcastCommand(IInterfaceCommand command, List<Guid> clientsToSendTo);

        /// <summary>
        /// Sends a request to the first client
        /// </summary>
        /// <typeparam name="T">Tipe of response object</typeparam>
        /// <param name="request">Request to be sent</param>
        /// <returns>Reponse of type ICommand</returns>
        T SendRequest<T>(IInterfaceCommand request) where T : IInterfaceCommand;

        /// <summary>
        /// Sends a request to the first client
        /// </summary>
        /// <typeparam name="T">Tipe of response object</typeparam>
        /// <param name="clientId">Client id</param>
        /// <param name="request">Request to be sent</param>
        /// <returns>Reponse of type ICommand</returns>
        T SendRequest<T>(IInterfaceCommand request, Guid clientId) where T : IInterfaceCommand;

        /// <summary>
        /// Start the interface
        /// </summary>
        void Start();

        /// <summary>
        /// Stops the interface
        /// </summary>
        void Stop();

        /// <summary>
        /// Registers a new request handler
        /// </summary>
        /// <typeparam name="TCommand">Command type</typeparam>
        /// <param name="requestHandler">Request Handler</param>
        void RegisterRequestHandler<TCommand>(RequestHandlerDelegate requestHandler) where TCommand : IInterfaceCommand;

        /// <summary>
        /// Registers a new request handler for a specific caption
        /// </summary>
        /// <param name="requestHandler">Request Handler with command type as object</param>
        /// <param name="commandCaption">Command Caption</param>
        void RegisterRequestHandler(string commandCaption, RequestHandlerDelegate requestHandler);

        /// <summary>
        /// Registers notification handlers
        /// </summary>
        /// <typeparam name="TNotification">Notification type</typeparam>
        /// <param name="notificationHandler">Notification Handler</param>
        void RegisterNotificationHandler<TNotification>(NotificationHandlerDelegate notificationHandler) where TNotification : IInterfaceCommand;

        /// <summary>
        /// Registers login server handler
        /// </summary>
        /// <param name="loginHandler">Login Handler</param>
        void RegisterServerLoginHandler(LoginServerHandlerDelegate loginHandler);

        /// <summary>
        /// Checks if the communication interface contains a client
        /// </summary>
        /// <param name="clientId">Client Identifier</param>
        /// <returns>True if the client exists on the communication interface</returns>
        bool ContainsClient(Guid clientId);
    }
}
