/*
 * Declares a named serializer that turns a command into a string and back, using a settable text
 * encoding and optional compression.
 */
using System.Text;
namespace LORRIVEX.Framework.CommunicationInterfaces
{
    public interface IInterfaceSerializer
    {
        string Name { get; }
        Encoding Encoding { get; set; }
        bool CompressDuringSerialize { get; set; }
        IInterfaceCommand Deserialize(string rawCommand);
        string Serialize(IInterfaceCommand command);
    }
}
