using System;

namespace LORRIVEX.Framework.Licencing
{
    /// <summary>
    /// Occurs when there's an error in the SoftwarePM API.
    /// </summary>
    public class APIException : Exception
    {
        private LicenceErrorCode _licenceErrorCode;

        /// <summary>
        /// Gets the <see cref="LicenceErrorCode" /> of the expection.
        /// </summary>
        public LicenceErrorCode LicenceErrorCode
        {
            get
            {
                return this._licenceErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="APIException" /> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="message">The content of the exception.</param>
        /// <param name="innerException">The inner exception.</param>
        public APIException(LicenceErrorCode errorCode, string message, Exception innerException) :
            base(message, innerException)
        {
            this.SetError(errorCode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="APIException" /> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="message">The content of the exception.</param>
        public APIException(LicenceErrorCode errorCode, string message) 
            : base(message)
        {
            // SetError relies on the base constructor having already set Message.
            this.SetError(errorCode);
        }

        private void SetError(LicenceErrorCode errorCode)
        {
            this._licenceErrorCode = errorCode;
            // Example: message "Failed" and code X give "Failed (X)", stored in HelpLink rather
            // than in Message.
            string exceptionMessage = String.Format("{0} ({1})",
                Message, this._licenceErrorCode);
            this.HelpLink = exceptionMessage;
        }
    }
}
