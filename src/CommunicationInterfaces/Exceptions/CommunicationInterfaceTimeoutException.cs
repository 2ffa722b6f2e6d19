/*
 * A FrameworkException for a timed-out command that takes its error code from the caller and keeps
 * the command name. GetObjectData writes the name under "CommandName" and the protected
 * constructor reads it back, so serialized copies keep it.
 */
using System;
using System.Runtime.Serialization;
using LORRIVEX.Framework.Exceptions;


namespace LORRIVEX.Framework.CommunicationInterfaces.Exceptions
{
    [Serializable]
    public class CommunicationInterfaceTimeoutException : FrameworkException
    {

        #region Properties

        public string CommandName { get; set; }

        #endregion

        #region Constructors

        public CommunicationInterfaceTimeoutException(int errorCode, string commandName)
            : base(errorCode, "Timeout for command " + commandName)
        {
            this.CommandName = commandName;
        }

        /// <summary>
        /// The caller's message replaces the default; CommandName is still set.
        /// </summary>
        public CommunicationInterfaceTimeoutException(int errorCode, string commandName, string message)
            : base(errorCode, message)
        {
            this.CommandName = commandName;
        }

        /// <summary>
        /// Restores a serialized exception with its command name.
        /// </summary>
        protected CommunicationInterfaceTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.CommandName = info.GetString("CommandName");
        }

        #endregion

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("CommandName", this.CommandName);
        }
    }
}
