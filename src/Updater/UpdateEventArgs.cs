using System;
using LORRIVEX.Logging;

namespace LORRIVEX.Framework.Updater
{
    /// <summary>
    /// Result of updating one package: the package itself and whether the update succeeded.
    /// </summary>
    [Serializable]
    public sealed class UpdateEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets/sets the package that is being updated.
        /// </summary>
        public PackageBase Package { get; set; }

        /// <summary>
        /// Gets/sets whether the update ended successfully (true) or not (false).
        /// </summary>
        public bool Successful { get; set; }

        /// <summary>
        /// Gets/sets whether the update proces should be run in a local context
        /// </summary>
        public bool RunUpdate { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the UpdateEventArgs class.
        /// </summary>
        public UpdateEventArgs() : base() 
        {
            // Updating in the local context is off unless a handler turns it on.
            this.RunUpdate = false;
        }

        /// <summary>
        /// Initializes a new instance of the UpdateEventArgs class.
        /// </summary>
        /// <param name="successful"></param>
        /// <param name="package"></param>
        public UpdateEventArgs(bool successful, PackageBase package)
            : this()
        {
            // Repeats the default already set by the chained constructor, so both constructors
            // start with RunUpdate false.
            this.RunUpdate = false;
            this.Successful = successful;
            this.Package = package;
        }//UpdateEventArgs

        #endregion

    }//UpdateEventArgs

}
