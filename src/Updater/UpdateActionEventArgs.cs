/*
 * Carries an UpdaterAction together with an optional text value, which defaults to an empty string
 * when the constructor is not given one.
 */
using System;

namespace LORRIVEX.Framework.Updater
{
    public class UpdateActionEventArgs : EventArgs
    {
        public UpdaterAction Action { get; set; }
        public string AdditinalData { get; set; }

        //Constructors
        public UpdateActionEventArgs(UpdaterAction action, string additinalData = "") : base() 
        {
            this.Action = action;
            this.AdditinalData = additinalData;
        }

    }//UpdateActionEventArgs
}
