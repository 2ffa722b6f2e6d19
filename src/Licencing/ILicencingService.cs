using System;
using System.Collections.Generic;
namespace LORRIVEX.Framework.Licencing
{
    /// <summary>
    /// Covers licence keys, activations and runtime dates. CheckLicence returns strings, so callers
    /// test for an empty result rather than a bool.
    /// </summary>
    public interface ILicencingService
    {
        /// <summary>
        /// A single identifier, while HardwareIDsOfAllDrives returns an array of them.
        /// </summary>
        string HardwareId { get; }
        /// <summary>
        /// AddActivationCode takes the hardware id as an argument rather than always using
        /// HardwareId.
        /// </summary>
        string[] HardwareIDsOfAllDrives { get; }
        /// <summary>
        /// Get-only; licence codes come in through AddLicence or the AddLicenceKeys methods, not by
        /// setting this.
        /// </summary>
        string BaseLicenceKey { get; }

        event LicencingEventEventHandler LicencingEvent;

        void ResetRuntimeDllCache();

        /// <summary>
        /// Returns a string array with all the added licences
        /// </summary>
        /// <returns></returns>
        string[] GetLicences();

        /// <summary>
        /// Returns a string array with all the added activation codes
        /// </summary>
        /// <returns></returns>
        string[] GetActivations();

        /// <summary>
        /// Add licence codes
        /// </summary>
        /// <param name="licenceCode">Code to validate and add</param>
        /// <returns>True if the licence has been added successfully, false otherwise</returns>
        bool AddLicence(string licenceCode);

        /// <summary>
        /// Add activation code
        /// </summary>
        /// <param name="licenceCode">Licence code that will be activated</param>
        /// <param name="hardwareId">Activation Hardware Identifier</param>
        /// <param name="activationCode">Activation Code</param>
        /// <returns>True if the activation has been added successfully, false otherwise</returns>
        bool AddActivationCode(string licenceCode, string hardwareId, string activationCode);

        /// <summary>
        /// Check if a function is allowed. If it is not allowed, an empty string will be returned.
        /// Otherwise, additional data that specifies function limits is defined on each client.
        /// </summary>
        /// <param name="functionId">Function Identifier</param>
        /// <returns>String with additional data separated by "|" (pipe) if function is enabled, empty if not</returns>
        string CheckLicence(int functionId);


        /// <summary>
        /// Check if a function is allowed for a specific id.If it is not allowed, an empty string will be returned.
        /// Otherwise, additional data that specifies function limits is defined on each client.
        /// </summary>
        /// <param name="functionId">Function Identifier</param>
        /// <param name="parameterId">Parameter Identifier</param>
        /// <returns>String with additional data separated by "|" (pipe) if function is enabled, empty if not</returns>
        string CheckLicence(int functionId, int parameterId);

        /// <summary>
        /// Retrieves the runtime date from the computer
        /// If the date cannot be retrieved a DateTimeException will be thrown
        /// </summary>
        /// <param name="dateType">Date Type</param>
        /// <returns>Runtime Date</returns>
        DateTime GetRuntimeDate(RuntimeDate dateType);

        /// <summary>
        /// Sets the runtime date
        /// </summary>
        /// <param name="dateType">Date Type</param>
        /// <param name="date">Date to Set</param>
        /// <returns>True if the date has been set, False otherwise</returns>
        bool SetRuntimeDate(RuntimeDate dateType, DateTime date);

        /// <summary>
        /// Checks the product status
        /// </summary>
        /// <returns></returns>
        ProductStatus CheckProductStatus();

        /// <summary>
        /// Gets product status
        /// </summary>
        /// <param name="value"></param>
        /// <param name="maxValue"></param>
        /// <param name="licenceState"></param>
        /// <param name="additionalData"></param>
        /// <param name="maxValueLabel"></param>
        void GetProductStatus(out int value, out int maxValue, out LicenceState licenceState, out string additionalData, out string maxValueLabel);

        /// <summary>
        /// Structured entries, whereas GetLicences returns the added licences only as strings.
        /// </summary>
        List<LicenceEntry> GetLicenceEntries();

        /// <summary>
        /// Add license keys from a specific string that contains all licences separated by csv
        /// </summary>
        /// <param name="licenceKeys">Licence keys</param>
        void AddLicenceKeysFromString(string licenceKeys);

        /// <summary>
        /// Add license keys from file. It first parses the file and create a string that contains all licences separated by csv
        /// </summary>
        /// <param name="filePath">Path to the file with licenses</param>
        int AddLicenceKeysFromFile(string filePath);

        /// <summary>
        /// Reload licences stored in settings
        /// </summary>
        void ReloadLicence();

        /// <summary>
        /// Takes only the activation code, unlike AddActivationCode, which also needs the licence
        /// code and hardware id.
        /// </summary>
        void ActivateLicence(string activationCode);

        
    }
}
