/*
 * Event data for communication events, carrying an error flag and accumulated detail text. Each
 * AddEventDetail appends the detail plus Environment.NewLine, and the first call on a null
 * EventDetails yields just that line.
 */
#region Using Directives

using System;

#endregion

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// Description of CommunicationEventArgs.
    /// </summary>
    public partial class CommunicationEventArgs:EventArgs
    {
        public CommunicationEventArgs()
        {
        }
        public bool ErrorOccured{ get;
            set;
        }
        public void AddEventDetail(string detail)
        {
            EventDetails+=detail+Environment.NewLine;
        }
        public string EventDetails{ get; private set; }
    }
}
