using System;

namespace LORRIVEX.Framework.Licencing
{
    /// <summary>
    /// Event arguments that describe an event inside the licencing engine.
    /// </summary>
    public class LicencingEventArgs : EventArgs
    {
        /// <summary>
        /// Defines all events that can be raised.
        /// </summary>       
        public enum LicencingAction
        {
            /// <summary>
            /// The new licence has been written successfully to the registry.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceCodeSuccess,

            /// <summary>
            /// The new licence is invalid or destroyed.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceCodeInvalid,

            /// <summary>
            /// The new licence is identical to an older licence.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceCodeSame,

            /// <summary>
            /// No new licence code given.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceCodeNone,

            /// <summary>
            /// Licence code registration is done.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceCodeFinished,

            /// <summary>
            /// Base licence was overwritten.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceOverwriteBase,

            /// <summary>
            /// Licence extension was overwritten.
            /// This operation is called by AddLicenceCode.
            /// </summary>
            AddLicenceOverwriteExtension,

            /// <summary>
            /// Activation of base-licence successful.
            /// This operation is called by ActivateLicence.
            /// </summary>
            LicenceActivatedSuccess,

            /// <summary>
            /// Activation of base-licence failed.
            /// This operation is called by ActivateLicence.
            /// </summary>
            LicenceActivatedError
        }

        #region LicencingAction LicencingAction
        private LicencingAction _action;
        /// <summary>
        /// Gets or sets the <see cref="LicencingAction"/>.
        /// </summary>
        /// <value>Specifies the action.</value>
        public LicencingAction Action
        {
            get { return _action; }
            set { _action = value; }
        }
        #endregion
        #region string AdditionalData
        private string _additionalData;
        /// <summary>
        /// Gets or sets the AdditionalData.
        /// </summary>
        /// <value>Licence code.</value>
        public string AdditionalData
        {
            get { return _additionalData; }
            set { _additionalData = value; }
        }
        #endregion
        #region bool Response {get;set;}
        /// <summary>
        /// Gets or sets the Response.
        /// </summary>
        /// <value>True for saving, false for cancellation.</value>
        public bool Response
        { get; set; }
        #endregion  

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="additionalData">The additional data.</param>
        public LicencingEventArgs(LicencingAction action, string additionalData = "")
            : base()
        {
            // Action and AdditionalData are public settable, so handlers can change them.
            Action = action;
            // AdditionalData defaults to an empty string, not null.
            AdditionalData = additionalData;
        }
    }
}
