/*
 * Signature for the DownloadProgress events of the updater manager and service.
 */
namespace LORRIVEX.Framework.Updater
{
    public delegate void DownloadProgressEventHandler(object sender, DownloadProgressEventArgs e);
}
