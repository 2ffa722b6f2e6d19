/*
 * Signature for the UpdateAction events of the updater manager and service.
 */
namespace LORRIVEX.Framework.Updater
{
    public delegate void UpdateActionEventHandler(object sender, UpdateActionEventArgs e);
}
