using System;
using System.Collections.Generic;

namespace LORRIVEX.Framework.Licencing
{
    /// <summary>
    /// Provides access to licencing properties and methods.
    /// </summary>
    public class LicencingManager : ILicencingManager
    {
        /// <summary>
        /// The service.
        /// </summary>
        protected ILicencingService Service { get; private set; }

        /// <summary>
        /// Returns the hardware id for this computer, which is uniquely identifing it.
        /// </summary>
        public string HardwareId
        {
            get
            {
                return this.Service.HardwareId;
            }
        }

        /// <summary>
        /// Returns the hardware ids of all drives.
        /// </summary>
        public string[] HardwareIDsOfAllDrives
        {
            get
            {
                return this.Service.HardwareIDsOfAllDrives;
            }
        }

        /// <summary>
        /// Returns the licence key of the base license.
        /// </summary>
        public string BaseLicenceKey
        {
            get
            {
                return this.Service.BaseLicenceKey;
            }
        }

        /// <summary>
        /// Initializes ths <see cref="LicencingManager"/>.
        /// </summary>
        /// <param name="service">The service.</param>
        public LicencingManager(ILicencingService service)
        {
            if (service == null)
                throw new ArgumentNullException("service");

            // The service is required; every member of this class forwards to it without further
            // checks.
            this.Service = service;
            // This subscription keeps the manager reachable from the service for as long as the
            // service lives, and it is never removed.
            this.Service.LicencingEvent += this.Service_LicencingEvent;
        }
     
        /// <summary>
        /// Resets the cached runtime time stamps.
        /// </summary>
        public void ResetRuntimeDllCache()
        {
            this.Service.ResetRuntimeDllCache();
        }

        /// <summary>
        /// Returns all licences validated.
        /// </summary>
        /// <returns>An array containing the licence keys represented as strings.</returns>
        public string[] GetLicences()
        {
            return this.Service.GetLicences();
        }

        /// <summary>
        /// Returns all base license activations certified.
        /// </summary>
        /// <returns>An array containing the hardware id + colon + activation code.</returns>
        public string[] GetActivations()
        {
            return this.Service.GetActivations();
        }

        /// <summary>
        /// Adds a license key after verification that the key is valid using the hidden master key.
        /// </summary>
        /// <param name="licenceCode">The licence code (e.g. "XXXX-XXXX-XXXX-XXXXXXXXXXXX-XXXXXXXXXXXXXXXX").</param>
        /// <returns>If valid and saved true, otherwise false.</returns>
        public bool AddLicence(string licenceCode)
        {
            // The result and any exception come straight from the service; this method adds no
            // validation of the code format.
            return this.Service.AddLicence(licenceCode);
        }

        /// <summary>
        /// Adds an activation code for the given licence code and hardware id.
        /// </summary>
        /// <param name="licenceCode">The base licence code.</param>
        /// <returns></returns>
        /// <param name="hardwareId">Hard disk hardware id of a specific disk (See: <see cref="HardwareIDsOfAllDrives"/>).</param>
        /// <param name="activationCode">>The activation code.</param>
        public bool AddActivationCode(string licenceCode, string hardwareId, string activationCode)
        {
            return this.Service.AddActivationCode(licenceCode, hardwareId, activationCode);
        }

        /// <summary>
        /// Returns the encrypted license information which tells whether the function (indicated by the specified ID) is available with the current license. 
        /// </summary>
        /// <param name="functionId">Function ID to check</param>
        /// <returns>If the function is activated Function, on success will return the number of instances left. Return null, if license is invalid.</returns>
        public string CheckLicence(int functionId)
        {
            // A null result signals an invalid licence, so callers must check for null before
            // decrypting or comparing.
            return this.Service.CheckLicence(functionId);
        }

        /// <summary>
        /// Returns "1" encrypted, if the function (indicated by the specified ID) is available with the licensed parameters in the current license or simply "1", if unrestricted availability. Results always depend on the licence status.
        /// </summary>
        /// <param name="functionId">Function ID to check.</param>
        /// <param name="parameterId">Though most functions are not limited, some can be restricted by a Parameter ID from Function "6557" (number of target machines). Use Parameter ID "1" for all functions in order to retrieve information about the availability of all parameterised functions (including those being free).</param>
        /// <returns>Encrypted license information or unencrypted "1" if no encryption key used. Returns null, if license is invalid.</returns>
        public string CheckLicence(int functionId, int parameterId)
        {
            // The parameter id narrows the check to a licensed parameter of the function; the
            // result stays null for an invalid licence.
            return this.Service.CheckLicence(functionId, parameterId);
        }

        /// <summary>
        /// Retrieves the specified date detail for a runtime product.
        /// </summary>
        /// <param name="dateType">The <see cref="RuntimeDate"/> enumeration value specifying the property to set.</param>
        /// <returns>The requested time property (Software.Protect.NET's internal time if date from network not available).</returns>
        public DateTime GetRuntimeDate(RuntimeDate dateType)
        {
            return this.Service.GetRuntimeDate(dateType);
        }

        /// <summary>
        /// Checks the after or expire time of the given product and if the last time was modified.
        /// </summary>
        /// <param name="dateType">The <see cref="RuntimeDate"/> enumeration value specifying the property to check.</param>
        /// <param name="date">The time to set.</param>
        /// <returns>True if successfull.</returns>
        public bool SetRuntimeDate(RuntimeDate dateType, DateTime date)
        {
            return this.Service.SetRuntimeDate(dateType, date);
        }

        /// <summary>
        /// Gets the license status for the given mode and product. 
        /// </summary>
        /// <returns><see cref="ProductStatus"/></returns>
        public ProductStatus CheckProductStatus()
        {
            return this.Service.CheckProductStatus();
        }

        /// <summary>
        /// Retrieves detailed information about the last use of the given mode.
        /// </summary>
        public void GetProductStatus(out int value, out int maxValue, out LicenceState licenceState, out string additionalData, out string maxValueLabel)
        {
            // All five out values are filled by the service; this wrapper neither reads nor
            // changes them.
            this.Service.GetProductStatus(out value, out maxValue, out licenceState, out additionalData, out maxValueLabel);
        }

        /// <summary>
        /// Gets the licence entries and their status.
        /// </summary>
        /// <returns></returns>
        public List<LicenceEntry> GetLicenceEntries()
        {
            return this.Service.GetLicenceEntries();
        }

        #region AddLicenceKeysFromString

        /// <summary>
        /// Add licence keys from string.
        /// </summary>
        /// <param name="licenceKeys">The licence keys seperated by NewLine (\r\n).</param>
        public void AddLicenceKeysFromString(string licenceKeys)
        {
            this.Service.AddLicenceKeysFromString(licenceKeys);
        }

        #endregion

        #region AddLicenceKeysFromFile

        /// <summary>
        /// Read keys from file and is adding non existing ones. Keys must be on separate lines.
        /// </summary>
        /// <param name="filePath">Complete file path name</param>
        /// <returns>The number of added licences.</returns>
        public int AddLicenceKeysFromFile(string filePath)
        {
            return this.Service.AddLicenceKeysFromFile(filePath);
        }

        #endregion

        #region ReloadLicence

        /// <summary>
        /// Reloads the licence.
        /// </summary>
        public void ReloadLicence()
        {
            this.Service.ReloadLicence();
        }

        #endregion

        #region ActivateLicence

        /// <summary>
        /// Activates the licence by setting and encrypting the first activation date. After the activation the
        /// installation will be valid for the period that was configured in the license.
        /// </summary>
        /// <param name="activationCode">The activation code.</param>
        public void ActivateLicence(string activationCode)
        {
            this.Service.ActivateLicence(activationCode);
        }

        #endregion

        /// <summary>
        /// Fires the event when <see cref="LicencingEvent"/> is raised.
        /// </summary>
        /// <param name="e">The raised event object.</param>
        protected virtual void OnLicencingEvent(object sender, LicencingEventArgs e)
        {
            // Raising is skipped when nobody subscribed; the original sender from the service is
            // passed on, not this manager.
            if (this.LicencingEvent != null)
                this.LicencingEvent(sender, e);
        }

        /// <summary>
        /// Raised when something happens in the licencing mode.
        /// </summary>
        public event LicencingEventEventHandler LicencingEvent;

        /// <summary>
        /// Relays service events so clients subscribe to the manager instead of the underlying
        /// service.
        /// </summary>
        private void Service_LicencingEvent(object sender, LicencingEventArgs e)
        {
            this.OnLicencingEvent(sender, e);
        }
    }
}
