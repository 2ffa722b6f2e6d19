/*
 * Declares a persisted, validatable configuration for one communication interface, identified
 * through IEntity<int>. It gives the connection target (remote location and port) and a response
 * timeout in milliseconds, plus optional login with a password and a read-only salt. Framing
 * follows CommandProtocol together with the start, end and notification-end frame strings,
 * alongside a text encoding and a serializer chosen from AvailableSerializers. A caption-to-flag
 * map of commands backs IsCommandSupported, and Load and Save complete the contract.
 */
using System.Collections.Generic;
using System.Text;
using LORRIVEX.Framework.Entities;
using LORRIVEX.Framework.Validation;

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// InterfaceConfiguration 
    /// </summary>
    public interface ICommunicationConfiguration : IEntity<int>, IValidatable
    {
        string InterfaceName { get; }

        string RemoteLocation { get; set; }

        int PortNumber { get; set; }

        /// <summary>
        /// in ms
        /// </summary>
        int ResponseTimeout { get; set; }

        bool MustLogin { get; set; }

        string Password { get; set; }

        string PasswordSalt { get; }

        CommandProtocol CommandProtocol { get; set; }

        bool IsAuditInterface { get; set; }

        Encoding Encoding { get; set; }

        IInterfaceSerializer Serializer { get; set; }

        IEnumerable<IInterfaceSerializer> AvailableSerializers { get; }

        int ParallelProcessGrade { get; }

        string StartOfFrame { get; set; }

        string EndOfFrame { get; set; }

        string EndOfNotificationFrame { get; set; }

        Dictionary<string, bool> AvailableCommands { get; }

        bool IsCommandSupported(string commandCaption);

        void Load();

        void Save();

    }
}
