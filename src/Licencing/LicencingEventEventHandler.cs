/*
 * Signature of handlers for the LicencingEvent raised by the licensing manager and service.
 */
namespace LORRIVEX.Framework.Licencing
{
    public delegate void LicencingEventEventHandler(object sender, LicencingEventArgs e);
}
