/*
 * Result of CheckProductStatus, covering licensing states plus the missing description file and
 * runtime date errors.
 */
namespace LORRIVEX.Framework.Licencing
{
    public enum ProductStatus
    {
        Demo,
        Licensed,
        Activated,
        ActivationRequired,
        DemoExpired,
        LicenceExpired,
        NoProductDescriptionFile,
        RuntimeDateError
    }
}
