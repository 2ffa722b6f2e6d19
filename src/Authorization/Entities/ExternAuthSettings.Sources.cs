/*
 * Holds the settings for external authentication sources: domain credentials, enable switches with
 * username and password for Netboot and WTS, a mobile card-reader switch, and a compatibility mode
 * that carries its own master password.
 */
namespace LORRIVEX.Framework.Authorization.Entities
{
    public partial class ExternAuthSettings
    {
        public string DomainUsername { get; set; }
        public string DomainPassword { get; set; }

        public bool NetbootEnabled { get; set; }
        public string NetbootUsername { get; set; }
        public string NetbootPassword { get; set; }

        public bool WtsEnabled { get; set; }
        public string WtsUsername { get; set; }
        public string WtsPassword { get; set; }

        public bool CardReaderMobileEnabled { get; set; }

        public bool BgcCompatibilityModeEnabled { get; set; }
        public string BgcCompatibilityModeMasterPassword { get; set; }
    }
}
