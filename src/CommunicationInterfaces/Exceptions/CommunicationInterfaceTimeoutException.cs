using System;
using LORRIVEX.Framework.Exceptions;


namespace LORRIVEX.Framework.CommunicationInterfaces.Exceptions
{
    /// <summary>
    /// The error code comes from the caller; CommandName is kept so callers can tell which command
    /// timed out.
    /// </summary>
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

        public CommunicationInterfaceTimeoutException(int errorCode, string commandName, string message)
            : base(errorCode, message)
        {
            this.CommandName = commandName;
        }

        #endregion
    }
}
