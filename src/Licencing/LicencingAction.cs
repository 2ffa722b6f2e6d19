/*
 * Outcomes of adding licence codes or activating a licence, distinguishing success, invalid,
 * same-code, none, finished and overwrite cases.
 */
namespace LORRIVEX.Framework.Licencing
{
    public enum LicencingAction
    {
        AddLicenceCodeSuccess,
        AddLicenceCodeInvalid,
        AddLicenceCodeSame,
        AddLicenceCodeNone,
        AddLicenceCodeFinished,
        AddLicenceOverwriteBase,
        AddLicenceOverwriteExtension,
        LicenceActivatedSuccess,
        LicenceActivatedError,
    }
}
