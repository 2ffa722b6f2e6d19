/*
 * Forms the abstract base for an update package: it holds the package's PackageInformation and a
 * list of file names, and leaves the unpacking itself to Decompress in a derived class. Derived
 * code reports unpacking progress through OnDecompressProgress, which raises DecompressProgress,
 * and can poll CancelRequested, which Cancel sets from another caller. Execute only works once
 * ExecutableFiles has been assigned a list, which only derived code can do, so a package has to be
 * decompressed before it is executed.
 */
using System.Collections.Generic;
using System.Data.Common;
using System;
using LORRIVEX.Logging;
using LORRIVEX.Framework.Extensions;
using System.Diagnostics;

namespace LORRIVEX.Framework.Updater
{
    public abstract class PackageBase
    {
        #region Delegáty

        public delegate void DecompressProgressEventHandler(object sender, DecompressProgressEventArgs e);

        #endregion

        #region Instance variables
        /// <summary>
        /// Starts as null in the constructor, and Execute treats null as the not-decompressed
        /// state.
        /// </summary>
        protected List<string> ExecutableFiles { get; set; }

        private bool _cancelRequested = false;
        protected bool CancelRequested
        {
            get
            {
                // Reads take _cancelLock, so a thread polling during decompression sees the flag
                // that Cancel has set.
                lock (_cancelLock)
                {
                    return _cancelRequested;
                }
            }
            set
            {
                _cancelRequested = value;
            }
        }
        #endregion

        #region Properties and events
        public PackageInformation Information { get; private set; }

        public List<string> Files { get; protected set; }

        public event DecompressProgressEventHandler DecompressProgress;

        #endregion

        #region Constructors

        public PackageBase(PackageInformation packageInformation)
            : this(packageInformation, null)
        {
        }//PackageBase

        private object _cancelLock = new object();

        /// <summary>
        /// A null packageInformation throws before anything else is stored. A null filesList keeps
        /// the empty list. A non-null one is stored by reference, so the caller and the package
        /// share the same list.
        /// </summary>
        public PackageBase(PackageInformation packageInformation, List<string> filesList)
        {
            this.ExecutableFiles = null;
            this.Files = new List<string>();

            if (packageInformation != null)
            {
                this.Information = packageInformation;

                if (filesList != null)
                {
                    //setup the list of files to read
                    this.Files = filesList;
                }
            }
            else
            {
                throw new ArgumentNullException("The PackageInformation argument cannot be null.");
            }

        }//PackageBase

        #endregion

        #region Public methods

        /// <summary>
        /// Executes the package in the current context
        /// </summary>
        public void Execute()
        {
            // Null means decompression has not produced a list yet, while an empty list only logs
            // a debug message and starts nothing.
            if (this.ExecutableFiles != null)
            {
                try
                {
                    if (this.ExecutableFiles.Count > 0)
                    {
                        // Only the first entry is started, and any further executables in the list
                        // are ignored here.
                        Process.Start(this.ExecutableFiles[0]);
                    }
                    else
                    {
                        ApplicationLogger.LogDebug(string.Format("No executable files were found in the package {0} vers. {1}", this.Information.Name, this.Information.Version));
                    }
                }
                catch (Exception ex)
                {
                    // Failures to start the process are logged and passed on to the caller.
                    ApplicationLogger.LogError("", ex);
                    throw;
                }
            }
            else
            {
                throw new Exception("Package not decompressed.");
            }
        }

        /// <summary>
        /// Decompress the files in the archive into the suplied directory
        /// </summary>
        /// <param name="destinationPath">The folder in wich to decompress the files</param>
        public abstract bool Decompress(string destinationPath);

        /// <summary>
        /// Requests cancellation of the package processing
        /// </summary>
        public void Cancel()
        {
            this.CancelRequested = true;
        }

        #endregion

        #region Event raising methods

        protected virtual void OnDecompressProgress(
            string currentFile,
            uint filesToProcess,
            uint filesProcessed)
        {
            if (this.DecompressProgress != null)
            {
                // The package name is passed as an empty string, so handlers can only identify the
                // file, not the package, from these arguments.
                this.DecompressProgress(this, new DecompressProgressEventArgs("", currentFile, filesToProcess, filesProcessed));
            }
        }

        #endregion
    }
}
