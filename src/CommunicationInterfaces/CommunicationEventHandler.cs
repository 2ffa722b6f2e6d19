#region Using Directives


#endregion

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// Description of CommunicationEventHandler.
    /// </summary>
    public delegate void CommunicationEventHandler(object sender,CommunicationEventArgs e);
}
