/*
 * Declares the updater service, which shares IUpdaterManager's events and methods and adds product
 * identity, the running version split into major, minor and build parts, the available update
 * packages and the last error code.
 */
using System.Collections.Generic;
namespace LORRIVEX.Framework.Updater
{
    public interface IUpdaterService
    {
        PackageDownloaderErrorCode LastError { get; }
        List<PackageInformation> AvailableUpdatePackages { get; }
        PackageDownloaderUpdateType ProductType { get; set; }
        string ProductInternalName { get; set; }
        string ProductName { get; set; }
        /// <summary>
        /// Each version part is a byte, so it ranges from 0 to 255.
        /// </summary>
        byte VersionMajor { get; }
        byte VersionMinor { get; }
        byte VersionBuild { get; }

        event UpdateActionEventHandler UpdateAction;
        event DownloadProgressEventHandler DownloadProgress;
        event DecompressProgressEventHandler DecompressProgress;
        event UpdateDownloadFinishedEventHandler UpdateDownloadFinished;
        event ShutdownApplicationEventHandler ShutdownApplication;

        CheckForUpdatesResult CheckForUpdates();
        
        void Update(PackageInformation packageInformation);
		
		void Cancel();
    }
}
