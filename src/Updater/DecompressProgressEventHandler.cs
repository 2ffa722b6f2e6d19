/*
 * Signature for the DecompressProgress events of the updater manager and service.
 */
namespace LORRIVEX.Framework.Updater
{
    public delegate void DecompressProgressEventHandler(object sender, DecompressProgressEventArgs e);
}
