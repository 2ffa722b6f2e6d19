/*
 * Tests for CommunicationInterfaceManager, built over two fake interfaces that record starts,
 * sends and broadcasts and can be made to throw. The manager is expected to pass each started
 * interface's events on through its own events and to stop doing so after Stop. Single commands
 * should go to the first interface or to the interface that holds a client. Broadcasts should
 * reach every interface even when one throws, and interfaces should be picked by the commands
 * their configuration supports. xUnit creates a new instance for each test, so every test gets
 * fresh fakes and a fresh manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LORRIVEX.Framework.CommunicationInterfaces;
using LORRIVEX.Framework.CommunicationInterfaces.Exceptions;
using LORRIVEX.Framework.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class CommunicationInterfaceManagerTests
    {
        /// <summary>
        /// A minimal configuration. Load only counts its calls, and IsCommandSupported checks only
        /// whether the caption is a key, yet the test below expects the manager to leave out an
        /// interface whose entry is false.
        /// </summary>
        private class Configuration : EntityBase<int>, ICommunicationConfiguration
        {
            public int Loads;
            public Dictionary<string, bool> AvailableCommands { get; } = new Dictionary<string, bool>();
            public void Load() => this.Loads++;
            public bool IsCommandSupported(string commandCaption) => this.AvailableCommands.ContainsKey(commandCaption);
            public void Save() { }
            public string InterfaceName => "fake";
            public string RemoteLocation { get; set; }
            public int PortNumber { get; set; }
            public int ResponseTimeout { get; set; }
            public bool MustLogin { get; set; }
            public string Password { get; set; }
            public string PasswordSalt => null;
            public CommandProtocol CommandProtocol { get; set; }
            public bool IsAuditInterface { get; set; }
            public Encoding Encoding { get; set; }
            public IInterfaceSerializer Serializer { get; set; }
            public IEnumerable<IInterfaceSerializer> AvailableSerializers => null;
            public int ParallelProcessGrade => 1;
            public string StartOfFrame { get; set; }
            public string EndOfFrame { get; set; }
            public string EndOfNotificationFrame { get; set; }
        }

        /// <summary>
        /// An interface that records what it is asked to send and raises its events on demand.
        /// </summary>
        private class FakeInterface : ICommunicationInterface
        {
            /// <summary>
            /// Config is the concrete object behind Configuration, so tests can fill
            /// AvailableCommands and read Loads directly.
            /// </summary>
            public readonly Configuration Config = new Configuration();
            /// <summary>
            /// The client-routing test adds a client here to make this interface answer
            /// ContainsClient with true.
            /// </summary>
            public readonly HashSet<Guid> Clients = new HashSet<Guid>();
            /// <summary>
            /// Records Guid.Empty for a send without a client and the client id otherwise.
            /// </summary>
            public readonly List<Guid> Sent = new List<Guid>();
            public int Broadcasts;
            /// <summary>
            /// When Fails is set, Start and every broadcast overload throw
            /// InvalidOperationException, since all broadcasts end in the overload that calls Fail.
            /// </summary>
            public bool Fails;
            public bool Started;

            public ICommunicationConfiguration Configuration => this.Config;
            public event CommunicationEventHandler CommandSent;
            public event CommunicationEventHandler CommandReceived;
            public event Action<ICommunicationInterface, Guid> ClientConnected;
            public event Action<ICommunicationInterface, Guid> ClientDisconnected;
            public event Action<ICommunicationInterface, Guid, IInterfaceCommand> NotificationReceived;
            public event Action<ICommunicationInterface, IInterfaceCommand> ClientLoginProcess;
            public event Func<ICommunicationInterface, Guid, IInterfaceCommand, IInterfaceCommand> RequestReceived;

            /// <summary>
            /// Raises four events in a fixed order so the test can check the order in which the
            /// manager forwards them. The ?. calls do nothing while no handler is attached, which
            /// is how the tests see that Stop unsubscribed.
            /// </summary>
            public void RaiseAll(Guid client, IInterfaceCommand command)
            {
                this.ClientConnected?.Invoke(this, client);
                this.NotificationReceived?.Invoke(this, client, command);
                this.ClientLoginProcess?.Invoke(this, command);
                this.ClientDisconnected?.Invoke(this, client);
            }

            /// <summary>
            /// Returns null when no handler is attached, which shows that the manager has let go.
            /// </summary>
            public IInterfaceCommand RaiseRequest(Guid client, IInterfaceCommand command) => this.RequestReceived?.Invoke(this, client, command);

            private void Fail()
            {
                if (this.Fails)
                    throw new InvalidOperationException("fails");
            }

            public void Start()
            {
                this.Fail();
                // Started is set only after Fail, so a failed start leaves the flag false.
                this.Started = true;
            }

            public void Stop() => this.Started = false;
            public bool ContainsClient(Guid clientId) => this.Clients.Contains(clientId);
            public void SendCommand(IInterfaceCommand command) => this.Sent.Add(Guid.Empty);
            public void SendCommand(IInterfaceCommand command, Guid clientId) => this.Sent.Add(clientId);
            public void BroadcastCommand(IInterfaceCommand command) => this.BroadcastCommand(command, Guid.Empty);
            public void BroadcastCommand(IInterfaceCommand command, Guid clientToExclude)
            {
                this.Fail();
                this.Broadcasts++;
            }
            public void BroadcastCommand(IInterfaceCommand command, List<Guid> clientsToSendTo) => this.BroadcastCommand(command, Guid.Empty);
            public T SendRequest<T>(IInterfaceCommand request) where T : IInterfaceCommand => this.SendRequest<T>(request, Guid.Empty);
            /// <summary>
            /// Each request gets a CommandNotSupportedResponse that carries the request's id, so
            /// the id shows which command arrived. The cast through object is needed because T is
            /// known only to be an IInterfaceCommand.
            /// </summary>
            public T SendRequest<T>(IInterfaceCommand request, Guid clientId) where T : IInterfaceCommand => (T)(object)new CommandNotSupportedResponse { RequestId = request.Id };
            public ICommunicationHandler GetFirstCommunicationHandler() => null;
            public void RegisterRequestHandler<TCommand>(RequestHandlerDelegate requestHandler) where TCommand : IInterfaceCommand { }
            public void RegisterRequestHandler(string commandCaption, RequestHandlerDelegate requestHandler) { }
            public void RegisterNotificationHandler<TNotification>(NotificationHandlerDelegate notificationHandler) where TNotification : IInterfaceCommand { }
            public void RegisterServerLoginHandler(LoginServerHandlerDelegate loginHandler) { }
        }

        private readonly FakeInterface _first = new FakeInterface();
        private readonly FakeInterface _second = new FakeInterface();
        private readonly CommunicationInterfaceManager _manager;
        /// <summary>
        /// One command per test instance; the tests read only its Id and Caption.
        /// </summary>
        private readonly IInterfaceCommand _command = new CommandNotSupportedResponse { Id = Guid.NewGuid() };

        public CommunicationInterfaceManagerTests()
        {
            // The order matters: _first is the first interface, which receives sends made without
            // a client.
            this._manager = new CommunicationInterfaceManager(new[] { this._first, this._second });
        }

        [Fact]
        public void StartedInterfacesReachTheManagersEventsOnceUntilStopped()
        {
            var seen = new List<string>();
            var client = Guid.NewGuid();
            this._manager.ClientConnected += (i, c) => seen.Add("connected " + (c == client));
            this._manager.NotificationReceived += (i, c, cmd) => seen.Add("notification " + (i == this._second));
            this._manager.LoginProcess += (i, cmd) => seen.Add("login");
            this._manager.ClientDisconnected += (i, c) => seen.Add("disconnected");
            this._manager.RequestReceived += (i, c, cmd) => new CommandNotSupportedResponse { RequestId = cmd.Id };

            this._manager.Start();
            // The second Start must not subscribe again, so each event below is seen exactly once.
            this._manager.Start();
            this._second.RaiseAll(client, this._command);

            Assert.True(this._first.Started && this._second.Started);
            // The handlers receive the second interface as sender and the client id that was
            // raised.
            Assert.Equal(new[] { "connected True", "notification True", "login", "disconnected" }, seen);
            // The first interface's request reaches the manager's RequestReceived handler, whose
            // response carries the request's id.
            Assert.Equal(this._command.Id, this._first.RaiseRequest(client, this._command).RequestId);

            this._manager.Stop();
            this._second.RaiseAll(client, this._command);
            // After Stop nothing more reaches the handlers, so the count stays at four and the
            // request below yields null.
            Assert.Equal(4, seen.Count);
            Assert.False(this._second.Started);
            Assert.Null(this._first.RaiseRequest(client, this._command));
        }

        [Fact]
        public void StartRefusesForeignInterfacesAndCollectsFailures()
        {
            // Starting an interface the manager was not given throws a plain Exception;
            // Assert.Throws needs that exact type, not a subclass.
            Assert.Throws<Exception>(() => this._manager.Start(new FakeInterface()));

            this._first.Fails = true;
            this._second.Fails = true;
            AggregateException error = Assert.Throws<AggregateException>(() => this._manager.Start());
            // Both failures are gathered into one AggregateException instead of stopping at the
            // first.
            Assert.Equal(2, error.InnerExceptions.Count);
        }

        [Fact]
        public void CommandsGoToTheFirstToAllOrToTheClientsHolders()
        {
            var client = Guid.NewGuid();
            this._second.Clients.Add(client);

            this._manager.SendCommand(this._command);
            // Without a client, the command goes to the first interface only.
            Assert.Equal(new[] { Guid.Empty }, this._first.Sent);
            Assert.Empty(this._second.Sent);

            // A client without an interface argument still sends through the first interface,
            // addressed to that client.
            this._manager.SendCommand(this._command, client);
            Assert.Equal(new[] { Guid.Empty, client }, this._first.Sent);

            // With a null interface, the command is routed to the interface that holds the client,
            // here the second.
            this._manager.SendCommand(this._command, null, client);
            Assert.Equal(new[] { client, client }, this._second.Sent);
            Assert.Equal(2, this._first.Sent.Count);

            // Guid.Empty is held by no interface, so the send lands on the first interface.
            this._manager.SendCommand(this._command, null, Guid.Empty);
            Assert.Equal(3, this._first.Sent.Count);
        }

        [Fact]
        public void BroadcastGoesOnPastAFailingInterface()
        {
            this._first.Fails = true;

            // All three broadcast forms reach the second interface even though the first throws
            // each time.
            this._manager.BroadcastCommand(this._command);
            this._manager.BroadcastCommandExclude(this._command, Guid.NewGuid());
            this._manager.BroadcastCommandToList(this._command, new List<Guid>());

            Assert.Equal(3, this._second.Broadcasts);
            // Broadcasting through one named interface lets that interface's exception through.
            Assert.Throws<InvalidOperationException>(() => this._manager.BroadcastCommand(this._command, this._first));
        }

        [Fact]
        public void RequestNeedsAnInterface()
        {
            Assert.Equal(this._command.Id, this._manager.SendRequest<CommandNotSupportedResponse>(this._command).RequestId);
            // A manager with no interfaces throws this exception, with error code 1100001.
            var error = Assert.Throws<CommunicationInterfaceCouldNotSendCommandException>(() => new CommunicationInterfaceManager().SendRequest<CommandNotSupportedResponse>(this._command));
            Assert.Equal(1100001, error.ErrorCode);
        }

        [Fact]
        public void InterfacesAreFoundBySupportedCommandAndLoaded()
        {
            this._first.Config.AvailableCommands[this._command.Caption] = false;
            this._second.Config.AvailableCommands[this._command.Caption] = true;

            // Only the interface whose entry for the caption is true is returned.
            Assert.Equal(new[] { this._second }, this._manager.GetInterfaceBySupportedCommand(this._command));

            this._manager.LoadInterfaces();
            // LoadInterfaces calls Load once on each interface's configuration.
            Assert.Equal(new[] { 1, 1 }, new[] { this._first.Config.Loads, this._second.Config.Loads });
        }
    }
}
