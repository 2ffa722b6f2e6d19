/*
 * Declares the licensing contract: hardware identifiers, adding licence and activation codes,
 * checking whether numbered functions are enabled, reading and setting installation, licensing and
 * last-run dates, and reporting overall product status. The outcomes of licence operations are
 * reported through LicencingEvent.
 */
using System;
using System.Collections.Generic;
namespace LORRIVEX.Framework.Licencing
{
    public interface ILicencingManager
    {
        string HardwareId { get;  }
        string[] HardwareIDsOfAllDrives { get; }
        string BaseLicenceKey { get;  }

        event LicencingEventEventHandler LicencingEvent;

        void ResetRuntimeDllCache();
        string[] GetLicences();
        string[] GetActivations();
        bool AddLicence(string licenceCode);
        bool AddActivationCode(string licenceCode, string hardwareId, string activationCode);
        /// <summary>
        /// As ILicencingService documents, an empty string means the function is not allowed;
        /// otherwise the string holds pipe-separated limit data.
        /// </summary>
        string CheckLicence(int functionId);
        string CheckLicence(int functionId, int parameterId);
        DateTime GetRuntimeDate(RuntimeDate dateType);
        bool SetRuntimeDate(RuntimeDate dateType, DateTime date);
        ProductStatus CheckProductStatus();
        void GetProductStatus(out int value, out int maxValue, out LicenceState licenceState, out string additionalData, out string maxValueLabel);
        List<LicenceEntry> GetLicenceEntries();
        void AddLicenceKeysFromString(string licenceKeys);
        int AddLicenceKeysFromFile(string filePath);
        void ReloadLicence();
        void ActivateLicence(string activationCode);

        

    }
}
