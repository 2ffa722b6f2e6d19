/*
 * Kind of product being updated, held by ProductType on the updater service.
 */
namespace LORRIVEX.Framework.Updater
{
    public enum PackageDownloaderUpdateType
    {
        Software,
        Firmware,
        HW_Firmware
    };
}
