/*
 * Holds a list of communication interfaces, forwards their client and command events through its
 * own events, and routes outgoing commands, broadcasts and requests either to a given interface or
 * across the list. Start subscribes the manager's On* handlers to an interface and then starts it.
 * Stop stops it and then unsubscribes, so only started interfaces feed the manager's events. An
 * interface must be in Interfaces before it can be started. Broadcasts over the whole list and
 * Start keep going when one interface throws: broadcasts log the error, and Start gathers errors
 * into one AggregateException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using LORRIVEX.Framework.CommunicationInterfaces.Exceptions;
using LORRIVEX.Logging;

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public class CommunicationInterfaceManager : ICommunicationInterfacesManager
    {
        /// <summary>
        /// Filled with a copy of the constructor's sequence, so later changes to the caller's
        /// collection are not seen; only subclasses can replace the list.
        /// </summary>
        public IList<ICommunicationInterface> Interfaces
        {
            get;
            protected set;
        }

        public CommunicationInterfaceManager()
            : this(new List<ICommunicationInterface>())
        {

        }

        public CommunicationInterfaceManager(IEnumerable<ICommunicationInterface> interfaces)
        {
            Interfaces = new List<ICommunicationInterface>(interfaces);
        }


        #region Manager events

        public event Action<ICommunicationInterface, Guid, IInterfaceCommand> NotificationReceived;

        public event Action<ICommunicationInterface, IInterfaceCommand> LoginProcess;

        /// <summary>
        /// With several subscribers, invoking this Func runs them all but returns only the last
        /// handler's response.
        /// </summary>
        public event Func<ICommunicationInterface, Guid, IInterfaceCommand, IInterfaceCommand> RequestReceived;

        public event Action<ICommunicationInterface, Guid> ClientConnected;

        public event Action<ICommunicationInterface, Guid> ClientDisconnected;
        #endregion

        #region Interface events
        /// <summary>
        /// The On* handlers below only forward to the manager events of the same kind, passing the
        /// source interface along.
        /// </summary>
        protected virtual void RegisterInterfaceEvents(ICommunicationInterface communicationInterface)
        {
            communicationInterface.ClientLoginProcess += OnLoginProcess;
            communicationInterface.ClientConnected += OnClientConnected;
            communicationInterface.ClientDisconnected += OnClientDisconnected;

            communicationInterface.NotificationReceived += OnNotificationReceived;
            communicationInterface.RequestReceived += OnRequestReceived;
        }
        protected virtual void UnregisterInterfaceEvents(ICommunicationInterface communicationInterface)
        {
            communicationInterface.ClientLoginProcess -= OnLoginProcess;
            communicationInterface.ClientConnected -= OnClientConnected;
            communicationInterface.ClientDisconnected -= OnClientDisconnected;
            communicationInterface.NotificationReceived -= OnNotificationReceived;
            communicationInterface.RequestReceived -= OnRequestReceived;
        }

        #endregion

        #region Request/response Event handlers


        /// <summary>
        /// Returns null when nobody subscribes to RequestReceived.
        /// </summary>
        protected virtual IInterfaceCommand OnRequestReceived(ICommunicationInterface communicationInterface, Guid clientId, IInterfaceCommand command)
        {
            IInterfaceCommand response = null;

            if (RequestReceived != null)
                response = RequestReceived(communicationInterface, clientId, command);

            return response;
        }

        protected virtual void OnNotificationReceived(ICommunicationInterface communicationInterface, Guid clientId, IInterfaceCommand command)
        {
            if (NotificationReceived != null)
                NotificationReceived(communicationInterface, clientId, command);
        }

        protected virtual void OnLoginProcess(ICommunicationInterface communicationInterface, IInterfaceCommand loginCommand)
        {
            if (LoginProcess != null)
                LoginProcess(communicationInterface, loginCommand);
        }

        protected virtual void OnClientDisconnected(ICommunicationInterface communicationInterface, Guid clientId)
        {
            if (ClientDisconnected != null)
                ClientDisconnected(communicationInterface, clientId);
        }

        protected virtual void OnClientConnected(ICommunicationInterface communicationInterface, Guid clientId)
        {
            if (ClientConnected != null)
                ClientConnected(communicationInterface, clientId);
        }

        #endregion



        /// <summary>
        /// An exception from one Load stops the loop, leaving later interfaces unloaded.
        /// </summary>
        public void LoadInterfaces()
        {
            foreach (ICommunicationInterface communicationInterface in Interfaces)
            {
                communicationInterface.Configuration.Load();
            }
        }




        #region Sending commands


        /// <summary>
        /// With an empty list FirstOrDefault gives null, and the four-argument overload then loops
        /// over no interfaces, so nothing is sent.
        /// </summary>
        public void SendCommand(IInterfaceCommand command)
        {
            ICommunicationInterface firstInterface = Interfaces.FirstOrDefault();

            SendCommand(command, firstInterface, Guid.Empty);
        }

        /// <summary>
        /// Unlike the four-argument overload, no ContainsClient check is made: every interface
        /// receives the command with this clientId.
        /// </summary>
        public void SendCommand(IInterfaceCommand command, Guid clientId)
        {
            foreach (ICommunicationInterface communicationInterface in Interfaces)
            {
                communicationInterface.SendCommand(command, clientId);
            }
        }

        public void SendCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface)
        {
            SendCommand(command, communicationInterface, Guid.Empty);
        }

        /// <summary>
        /// A given interface always gets the command directly. With none, Guid.Empty sends through
        /// every interface, while a real id picks only interfaces that report holding that client,
        /// for example just the second of three.
        /// </summary>
        public void SendCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface, Guid clientId)
        {
            if (communicationInterface != null)
            {
                communicationInterface.SendCommand(command, clientId);
            }
            else
            {
                foreach (var theInterface in Interfaces)
                {
                    if (clientId == Guid.Empty || theInterface.ContainsClient(clientId))
                    {
                        theInterface.SendCommand(command, clientId);
                    }
                }
            }
        }

        /// <summary>
        /// Each interface is broadcast to separately with Guid.Empty as the client to exclude; an
        /// exception from one is logged and the rest still send.
        /// </summary>
        public void BroadcastCommand(IInterfaceCommand command)
        {
            foreach (var theInterface in Interfaces)
            {
                try
                {
                    BroadcastCommand(command, theInterface, Guid.Empty);
                }
                catch (Exception ex)
                {
                    ApplicationLogger.LogError("", ex);
                }
            }
        }

        /// <summary>
        /// Passes Guid.Empty as the client to exclude; a null interface means every interface in
        /// the list.
        /// </summary>
        public void BroadcastCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface)
        {
            BroadcastCommand(command, communicationInterface, Guid.Empty);
        }

         /// <summary>
         /// Hands the list of client ids to each interface's own BroadcastCommand; failures are
         /// logged per interface.
         /// </summary>
         public void BroadcastCommandToList(IInterfaceCommand command, List<Guid> clientsToSendTo)
        {
            foreach (var theInterface in Interfaces)
            {
                try
                {
                    theInterface.BroadcastCommand(command, clientsToSendTo);
                }
                catch (Exception ex)
                {
                    ApplicationLogger.LogError("", ex);
                }
            }
        }
        public void BroadcastCommandExclude(IInterfaceCommand command, Guid clientToExclude)
        {
            foreach (var theInterface in Interfaces)
            {
                try
                {
                    theInterface.BroadcastCommand(command, clientToExclude);
                }
                catch (Exception ex)
                {
                    ApplicationLogger.LogError("", ex);
                }
            }
        }

        /// <summary>
        /// When an interface is given, its exceptions reach the caller; only the loop over all
        /// interfaces logs and continues.
        /// </summary>
        public void BroadcastCommand(IInterfaceCommand command, ICommunicationInterface communicationInterface, Guid clientToExclude)
        {
            if (communicationInterface != null)
            {
                communicationInterface.BroadcastCommand(command, clientToExclude);
            }
            else
            {
                foreach (var theInterface in Interfaces)
                {
                    try
                    {
                        theInterface.BroadcastCommand(command, clientToExclude);
                    }
                    catch (Exception ex)
                    {
                        ApplicationLogger.LogError("", ex);
                    }
                }
            }
        }


        /// <summary>
        /// Uses the first interface only; an empty list yields null, and the three-argument
        /// overload then throws.
        /// </summary>
        public T SendRequest<T>(IInterfaceCommand request)
            where T : IInterfaceCommand
        {
            ICommunicationInterface firstInterface = Interfaces.FirstOrDefault();

            return SendRequest<T>(request, firstInterface, Guid.Empty);
        }

        public T SendRequest<T>(IInterfaceCommand request, ICommunicationInterface communicationInterface)
            where T : IInterfaceCommand
        {
            return SendRequest<T>(request, communicationInterface, Guid.Empty);
        }

        /// <summary>
        /// Unlike SendCommand, a null interface is not widened to all interfaces but raises error
        /// 1100001.
        /// </summary>
        public T SendRequest<T>(IInterfaceCommand request, ICommunicationInterface communicationInterface, Guid clientId)
            where T : IInterfaceCommand
        {
            T response;

            if (communicationInterface != null)
            {
                response = communicationInterface.SendRequest<T>(request, clientId);
            }
            else
            {
                throw new CommunicationInterfaceCouldNotSendCommandException(1100001, "No communication interfaces found.");
            }

            return response;
        }

        #endregion

        #region Stop & Start

        /// <summary>
        /// Every interface is attempted even after failures, so one bad interface does not keep the
        /// others from starting; the combined errors are thrown at the end.
        /// </summary>
        public void Start()
        {
            List<Exception> errors = new List<Exception>();

            foreach (var communicationInterface in Interfaces)
            {
                try
                {
                    Start(communicationInterface);
                }
                catch (Exception ex)
                {
                    errors.Add(ex);
                }
            }

            if (errors.Count > 0)
            {
                AggregateException ex = new AggregateException(errors);

                throw ex;
            }
        }

        public void Start(ICommunicationInterface communicationInterface)
        {
            // Membership uses the list's default equality, so the same instance held in Interfaces
            // must be passed.
            if (Interfaces.Contains(communicationInterface))
            {
                // Removing first means calling Start twice leaves each handler subscribed once;
                // removing a handler that was never added does nothing.
                UnregisterInterfaceEvents(communicationInterface);
                RegisterInterfaceEvents(communicationInterface);

                communicationInterface.Start();
            }
            else
            {
                throw new Exception("Interface not found in the list. Please load the interfaces before start it");
            }
        }


        /// <summary>
        /// Exceptions are not caught here, so one failing Stop leaves the later interfaces running
        /// and subscribed.
        /// </summary>
        public void Stop()
        {
            foreach (var communicationInterface in Interfaces)
            {
                Stop(communicationInterface);
            }
        }

        public void Stop(ICommunicationInterface communicationInterface)
        {
            communicationInterface.Stop();

            // Unsubscribing after Stop lets events the interface raises while shutting down still
            // reach the manager's subscribers.
            UnregisterInterfaceEvents(communicationInterface);
        }

        #endregion


        /// <summary>
        /// The filter is lazy and runs on enumeration. An interface qualifies only if its
        /// AvailableCommands holds the command's Caption with value true; an entry mapping that
        /// caption to false excludes it.
        /// </summary>
        public IEnumerable<ICommunicationInterface> GetInterfaceBySupportedCommand(IInterfaceCommand command)
        {
            return Interfaces.Where(x => x.Configuration.AvailableCommands.ContainsKey(command.Caption) && x.Configuration.AvailableCommands[command.Caption]);
        }
    }
}
