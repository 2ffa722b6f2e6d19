/*
 * Selects which stored date GetRuntimeDate and SetRuntimeDate read or write.
 */
namespace LORRIVEX.Framework.Licencing
{
    public enum RuntimeDate
    {
        ProductInstallation,
        Licencing,
        LastRun
    }
}
