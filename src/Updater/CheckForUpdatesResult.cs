/*
 * Carries the outcome of an update check: whether the check succeeded, whether updates were found,
 * whether to process internally, and the packages that are available.
 */
using System.Collections.Generic;

namespace LORRIVEX.Framework.Updater
{
    #region CheckForUpdatesResult class

    public sealed class CheckForUpdatesResult
    {
        #region Instance variables

        private List<PackageInformation> _availablePackages;
        #endregion

        #region Vlastnosti a udalosti

        public List<PackageInformation> AvailablePackages
        {
            get
            {
                // The getter never returns null: a list that is missing, or was set to null
                // through the setter or constructor, is replaced by a new empty list on first
                // read.
                if (_availablePackages == null) { _availablePackages = new List<PackageInformation>(); }
                return _availablePackages;
            }
            set
            {
                _availablePackages = value;
            }

        }//AvailablePackages

        public bool ProcessInternally { get; set; }

        public bool Successful { get; set; }

        public bool UpdatesFound { get; set; }

        #endregion

        #region Konstruktory

        public CheckForUpdatesResult() : base() { }

        public CheckForUpdatesResult(bool successful, bool updatesFound, List<PackageInformation> availablePackages)
            : this()
        {
            this.Successful = successful;
            this.UpdatesFound = updatesFound;
            this.AvailablePackages = availablePackages;

        }//CheckForUpdatesResult

        #endregion
    }//CheckForUpdatesResult

    #endregion
}
