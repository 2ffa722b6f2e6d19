/*
 * Licence states that GetProductStatus reports, covering the demo, activation and expiry phases.
 */
namespace LORRIVEX.Framework.Licencing
{
    public enum LicenceState
    {
        DemoExpiresIn,
        DemoExpired,
        ActivationRequiredIn,
        ActivationRequired,
        ActivatedUntil,
        ActivatedUnlimited,
        LicenceExpired

    }
}
