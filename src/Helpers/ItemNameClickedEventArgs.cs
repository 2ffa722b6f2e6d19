/*
 * Event data naming the requested item and giving an optional checked state, which is null when
 * unset.
 */
#region Using Directives

using System;

#endregion

namespace LORRIVEX.Framework.Helpers
{
    /// <summary>
    /// Description of MenuItemClickedEventArgs.
    /// </summary>
    public partial class ItemNameClickedEventArgs:EventArgs
    {
        public string RequestedItemName { get; set; }
        public bool? IsItemChecked { get; set; }
    }
}
