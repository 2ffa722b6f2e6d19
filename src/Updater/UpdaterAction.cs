/*
 * Update stages, from starting the download through decompression to finishing.
 */
namespace LORRIVEX.Framework.Updater
{
    public enum UpdaterAction
    {
        StartDownload,
        DownloadFinished,
        StartDecompress,
        DecompressFinished,
        Finished,
    }
}
