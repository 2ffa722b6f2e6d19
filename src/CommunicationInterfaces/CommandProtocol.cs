#region Using Directives


#endregion

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// Available protocol types
    /// </summary>
    public enum CommandProtocol
    {
        
        /// <summary>
        /// Framing bytes used to indicate command begin and end
        /// </summary>
        FramingBytes,
        /// <summary>
        /// Protocol based on framing bytes, with the framing bytes represented as command content alias text
        /// </summary>
        FramingBytesAsCommandContent,
        /// <summary>
        /// The protocol itself has a length indication at the begin of the command
        /// </summary>
        LengthBytes
    }
}
