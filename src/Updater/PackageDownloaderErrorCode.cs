/*
 * Error codes with fixed numeric values from 0 to 11, where NoError is 0; LastError on the updater
 * service holds one of them.
 */
namespace LORRIVEX.Framework.Updater
{
    public enum PackageDownloaderErrorCode
    {
        NoError = 0,
        Unknown = 1,
        CouldNotConnectToUpdateServer = 2,
        NoUpdateInformationFoundForProduct = 3,
        InvalidPackageInformation = 4,
        InvalidPackageForProduct = 5,
        PackageDecompressionError = 6,
        PackageExecutionError = 7,
        ConnectionToUpdateServerLost = 8,
        TransferAborted = 9,
        TransferFailed = 10,
        UserCancellation = 11,
    }
}
