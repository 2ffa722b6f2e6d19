/*
 * Declares three delegates for status bar, popup menu and toolbar item clicks, each receiving
 * ItemNameClickedEventArgs.
 */
#region Using Directives

using LORRIVEX.Framework.Helpers;
#endregion

namespace LORRIVEX.Framework
{
    public delegate void StatusbarItemClickedEventHandler(object sender,ItemNameClickedEventArgs e);
    public delegate void PopupMenuItemClickedEventHandler(object sender,ItemNameClickedEventArgs e);
    public delegate void ToolbarItemClickedEventHandler(object sender, ItemNameClickedEventArgs e);
}
