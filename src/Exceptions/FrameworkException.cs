using System;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;
using LORRIVEX.Framework.Resources;

namespace LORRIVEX.Framework.Exceptions
{
    /// <summary>
    /// Generic custom exception which extend the .NET Sytem.Exception.
    /// It offers custom fields which should  make it easier to track the root cause for an
    /// exception while at the same time keeping a hierarchy of localized exception message
    /// which should be sufficient to communicate the exception context to the user or administrator.
    /// </summary>
    [Serializable()]
    public class FrameworkException : Exception
    {
        private string _rawMessage;

        /// <summary>
        /// The error code derived from the provided exception message.
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// The localized message of the exception for the <see cref="ErrorCode"/>.
        /// </summary>
        public override string Message
        {
            get
            {
                // Message is resolved on every read using the current default culture, so its text
                // can differ between reads.
                return GetLocalizedMessageForErrorCode();
            }
        }

        /// <summary>
        /// The default <see cref="System.Type"/> of the resource to use to retrieve 
        /// the localized <see cref="Exception.Message"/>.
        /// </summary>
        protected virtual Type DefaultResourceType
        {
            get { return typeof(LocalizableStrings); }
        }

        /// <summary>
        /// Gets or sets an alternative <see cref="System.Type"/> used to retrieve
        /// localized strings.
        /// </summary>
        public Type CustomResourceType { get; set; }

        #region Construtcor

        /// <summary>
        /// Default contructor.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="message">Exception message.</param>
        public FrameworkException(int errorCode, string message) : base(message) 
        {
            this.ErrorCode = errorCode;
            // The raw message is kept as a fallback for when no localized text exists.
            this._rawMessage = message;
        }

        /// <summary>
        /// The following constructor creates an exception with an alternative resource type.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="message">Exception message.</param>
        /// <param name="customResourceType"></param>
        public FrameworkException(int errorCode, string message, Type customResourceType)
            : base(message)
        {
            this.ErrorCode = errorCode;
            this._rawMessage = message;
            this.CustomResourceType = customResourceType;
        }

        /// <summary>
        /// The following constructor creates a hierarchy of exceptions.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="message">Current exception message.</param>
        /// <param name="innerException">Preceeding exception eventually raised during the stack trace.</param>
        public FrameworkException(int errorCode, string message, Exception innerException) : base(message, innerException)
        {
            this.ErrorCode = errorCode;
            this._rawMessage = message;
        }

        /// <summary>
        /// The following constructor creates a hierarchy of exceptions with an alternative resource type.
        /// </summary>
        /// <param name="errorCode"></param>
        /// <param name="message">Current exception message.</param>
        /// <param name="innerException">Preceeding exception eventually raised during the stack trace.</param>
        /// <param name="customResourceType"></param>
        public FrameworkException(int errorCode, string message, Exception innerException, Type customResourceType) : base(message, innerException)
        {
            this.ErrorCode = errorCode;
            this._rawMessage = message;
            this.CustomResourceType = customResourceType;
        }

        /// <summary>
        /// This routine is needed for Serializable inheritance as well.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        /// <param name="errorCode"></param>
        public FrameworkException(int errorCode, SerializationInfo info, StreamingContext context) : base(info, context) 
        {
            // On this path _rawMessage stays null, so the fallback message is null when no
            // resource exists.
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Restores a serialized exception with its error code, raw message and resource type.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FrameworkException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            this.ErrorCode = info.GetInt32("ErrorCode");
            this._rawMessage = info.GetString("RawMessage");
            this.CustomResourceType = (Type)info.GetValue("CustomResourceType", typeof(Type));
        }

        #endregion

        /// <summary>
        /// Stores the error code, raw message and resource type next to the exception's own data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", this.ErrorCode);
            info.AddValue("RawMessage", this._rawMessage);
            info.AddValue("CustomResourceType", this.CustomResourceType, typeof(Type));
        }

        /// <summary>
        /// Retrieves the localized message for the <see cref="ErrorCode"/>.
        /// Will default to the non-localized <see cref="_rawMessage"/> in case the error code is unkown or something goes
        /// wrong in the initialization of the resource file..
        /// </summary>
        /// <returns></returns>
        protected string GetLocalizedMessageForErrorCode()
        {
            var value = string.Empty;

            // Example: error code 42 looks up the resource key "error_code_42".
            var key = "error_code_" + this.ErrorCode;

            try
            {
                ResourceManager resManager;
                
                // A custom resource type takes precedence over DefaultResourceType.
                if (this.CustomResourceType != null)
                    resManager = new ResourceManager(this.CustomResourceType);
                else
                    resManager = new ResourceManager(this.DefaultResourceType);

                // DefaultThreadCurrentCulture is null unless set, and a null culture makes the
                // ResourceManager use the current UI culture.
                value = resManager.GetString(key, CultureInfo.DefaultThreadCurrentCulture);
            }
            catch
            {
                //ignore
            }
            finally
            {
                //default value if value is empty or could not be read
                if (string.IsNullOrWhiteSpace(value))
                    value = this._rawMessage;
            }

            return value;
        }


    }
}
