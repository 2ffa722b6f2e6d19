/*
 * Event data holding a single IInterfaceCommand for handlers to read.
 */
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public partial class CommunicationEventArgs
    {
        public IInterfaceCommand Command { get; set; }
    }
}
