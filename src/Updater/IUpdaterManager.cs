/*
 * Declares the updater entry point: check for updates, install a chosen package, or cancel. Events
 * report download and decompression progress, action changes, download completion and a request to
 * shut down the application.
 */
using LORRIVEX.Framework.CommunicationInterfaces;
namespace LORRIVEX.Framework.Updater
{
    public interface IUpdaterManager
    {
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
