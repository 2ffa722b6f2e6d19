/*
 * Whether a URL must, may or must not include a protocol.
 */
namespace LORRIVEX.Framework.Validation
{
    public enum UrlOptions
    {
        RequireProtocol,
        OptionalProtocol,
        DisallowProtocol
    }
}
