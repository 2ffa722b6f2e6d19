using System;

namespace LORRIVEX.Framework.Updater
{
    [Serializable]
    public sealed class DecompressProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Gets/sets the name of the package.
        /// </summary>
        public string PackageName { get; set; }

        /// <summary>
        /// Gets/sets the name of the file that is currently being processed.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets/sets the total number of files that are to be processed.
        /// </summary>
        	public uint TotalFiles { get; set; }

        /// <summary>
        /// Gets/sets the number of files decompressed so far.
        /// </summary>
        	public uint DecompressedFiles { get; set; }

        /// <summary>
        /// Progress snapshot for unpacking one package; DecompressedFiles counts up towards
        /// TotalFiles, both unsigned so neither can be negative.
        /// </summary>
        public DecompressProgressEventArgs(string packageName, string fileName, uint totalFiles, uint decompressedFiles)
        {
            this.PackageName = packageName;
            this.FileName = fileName;
            this.TotalFiles = totalFiles;
            this.DecompressedFiles = decompressedFiles;
        }//DecompressProgressEventArgs

    }//DecompressProgressEventArgs

}
