using System;

namespace LORRIVEX.Framework.Updater
{
    /// <summary>
    /// Progress snapshot for downloading one component; the byte counts are per component (file),
    /// not for the whole set of downloads.
    /// </summary>
    [Serializable]
    public sealed class DownloadProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Gets/sets the product for the component.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets/sets the name of the component (file) that is currently downloaded.
        /// </summary>
        public string CurrentComponent { get; set; }

        /// <summary>
        /// Gets/sets the number of bytes that have to be downloaded in total for the actual component (file).
        /// </summary>
        public uint TotalBytes { get; set; }

        /// <summary>
        /// Gets/sets the total number of bytes downloaded until now.
        /// </summary>
        public uint DownloadedBytes { get; set; }

        /// <summary>
        /// Counts are uint, so a component larger than uint.MaxValue bytes cannot be reported
        /// exactly.
        /// </summary>
        public DownloadProgressEventArgs(string productName, string currentComponent, uint totalBytes, uint downloadedBytes)
        {
            this.ProductName = productName;
            this.CurrentComponent = currentComponent;
            this.TotalBytes = totalBytes;
            this.DownloadedBytes = downloadedBytes;
        }//DownloadProgressEventArgs

    }//DownloadProgressEventArgs
}
