using System;
using System.Runtime.Serialization;

namespace LORRIVEX.Framework.Exceptions
{
    /// <summary>
    /// Eccezione di business
    /// </summary>
    [Serializable]
    public class BusinessException : FrameworkException
    {
        #region --- Constructors ---

        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <param name="errorCode">The code of the error</param>
        /// <param name="message">A message that describes the error.</param>
        public BusinessException(int errorCode, string message)
            : base(errorCode, message)
        {
        }

        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <param name="errorCode">The code of the error</param>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="customResourceType">Nome della classe di risorse personalizzata.</param>
        public BusinessException(int errorCode, string message, Type customResourceType)
            : base(errorCode, message, customResourceType)
        {
        }

        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <param name="errorCode">The code of the error</param>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, 
        /// the current exception is raised in a catch block that handleds the inner exception.</param>
        public BusinessException(int errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }

        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <param name="errorCode">The code of the error</param>
        /// <param name="message">A message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, 
        /// the current exception is raised in a catch block that handleds the inner exception.</param>
        /// <param name="customResourceType">Nome della classe di risorse personalizzata.</param>
        public BusinessException(int errorCode, string message, Exception innerException, Type customResourceType)
            : base(errorCode, message, innerException, customResourceType)
        {
        }

        /// <summary>
        /// Restores a serialized business exception.
        /// </summary>
        protected BusinessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
