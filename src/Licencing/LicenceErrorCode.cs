namespace LORRIVEX.Framework.Licencing
{
    /// <summary>
    /// The error code of an <see cref="APIException"/>.
    /// </summary>
    public enum LicenceErrorCode
    {
    }
}
