/*
 * A FrameworkException with the fixed error code 1102001 that records the name of an unsupported
 * command. The name survives serialization: GetObjectData stores it under "CommandName" and the
 * protected constructor reads it back, so the two keys must stay identical.
 */
using System;
using System.Runtime.Serialization;
using LORRIVEX.Framework.Exceptions;

namespace LORRIVEX.Framework.CommunicationInterfaces.Exceptions
{
    [Serializable]
    public class CommunicationInterfaceCommandNotSupportedException : FrameworkException
    {
        public string CommandName { get; protected set; }

        /// <summary>
        /// Builds the message from the name; for example, Ping gives: The command "Ping" is not
        /// supported.
        /// </summary>
        public CommunicationInterfaceCommandNotSupportedException(string commandName)
            : base(1102001, string.Format("The command \"{0}\" is not supported.", commandName))
        {
            this.CommandName = commandName;
        }

        public CommunicationInterfaceCommandNotSupportedException(string commandName, string message)
            : base(1102001, message)
        {
            this.CommandName = commandName;
        }

        /// <summary>
        /// Restores a serialized exception with its command name.
        /// </summary>
        protected CommunicationInterfaceCommandNotSupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.CommandName = info.GetString("CommandName");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, so the inherited state is kept alongside the name.
            base.GetObjectData(info, context);
            info.AddValue("CommandName", this.CommandName);
        }
    }
}
