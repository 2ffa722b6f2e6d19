/*
 * Signature for the UpdateDownloadFinished events, carrying UpdateEventArgs.
 */
namespace LORRIVEX.Framework.Updater
{
    public delegate void UpdateDownloadFinishedEventHandler(object sender, UpdateEventArgs e);
}
