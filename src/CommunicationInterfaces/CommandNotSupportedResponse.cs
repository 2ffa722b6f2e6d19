/*
 * A serializable command sent as a reply: the constructor sets IsResponse, Caption is a fixed
 * string, and the remaining header properties are left for the sender to fill.
 */
using System;

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    [Serializable]
    public class CommandNotSupportedResponse : IInterfaceCommand
    {
        /// <summary>
        /// GetInterfaceBySupportedCommand looks commands up in AvailableCommands by this caption.
        /// </summary>
        public string Caption
        {
            get { return "CommandNotSupportedResponse"; }
        }

        public Guid Id { get; set; }
        public bool IsLoginCommand { get; set; }
        public bool IsNotification { get; set; }
        public bool IsResponse { get; set; }
        public Guid RequestId { get; set; }
        public CustomTimeoutStrategy CustomTimeoutStrategy { get; set; }
        public int CustomTimeout { get; set; }
        public bool CompressContent { get; set; }
        public string SourceAddress { get; set; }
        public bool IsAuditCommand { get; set; }
        public string CommandName { get; set; }

        public CommandNotSupportedResponse()
        {
            IsResponse = true;
        }

        /// <summary>
        /// Has no work to do after deserialization.
        /// </summary>
        public void PerformPostDeserializationOperations()
        {
        }
    }
}
