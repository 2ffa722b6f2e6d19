/*
 * Tests LocalizationHelper in two ways: language discovery from culture folders beside a resources
 * location, and language selection. Selection sets thread cultures and announces the change
 * through MessageBroker. The file also covers Language display names, a char-to-byte conversion,
 * and detection of an administrator restart from command-line arguments.
 * LocalizationHelper.Instance and the broker are shared across the process, so the selection test
 * restores cultures and its subscription afterwards.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using LORRIVEX.Framework.Helpers;
using LORRIVEX.Framework.Messaging;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class HelperTests
    {
        [Fact]
        public void AvailableLanguagesAreEnglishAndEachCultureFolderWithResources()
        {
            // A random folder name under the temp path keeps runs from colliding.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Only de-AT is both a valid culture and holds a resources file. fr-FR has no file,
            // and notaculture has a file but no valid culture name. So de-AT is the only language
            // added to the built-in en-GB.
            foreach (string name in new[] { "de-AT", "fr-FR", "notaculture" })
                Directory.CreateDirectory(Path.Combine(folder, name));
            File.WriteAllText(Path.Combine(folder, "de-AT", "App.resources.dll"), "");
            File.WriteAllText(Path.Combine(folder, "notaculture", "App.resources.dll"), "");
            // The location is a file path, and the helper finds culture folders in the directory
            // that contains it.
            LocalizationHelper.Instance.ResourcesLocation = Path.Combine(folder, "App.exe");

            Assert.Equal(new[] { "en-GB", "de-AT" }, LocalizationHelper.Instance.AvailableLanguages.Select(x => x.CultureInfo.Name));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SelectedLanguageSetsTheCulturesAndAnnouncesIt()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            CultureInfo announced = null;
            // The delegate is kept in a variable so the same instance can be unsubscribed in the
            // finally block.
            MessageBroker<LanguageChangedMessage>.MessageFiredEventHandler handler = (s, e) => announced = e.MessageObject.NewLanguage;
            MessageBroker<LanguageChangedMessage>.MessageFired += handler;
            try
            {
                var language = new Language(new CultureInfo("it-IT"));
                LocalizationHelper.Instance.SelectedLanguage = language;
                // Assigning null afterwards leaves the earlier language selected, as the next
                // assertion expects.
                LocalizationHelper.Instance.SelectedLanguage = null;

                Assert.Same(language, LocalizationHelper.Instance.SelectedLanguage);
                Assert.Equal("it-IT", announced.Name);
                Assert.Equal("it-IT", Thread.CurrentThread.CurrentUICulture.Name);
                // Selection also sets the default culture for new threads, which is process-wide
                // state, so the finally block clears it.
                Assert.Equal("it-IT", CultureInfo.DefaultThreadCurrentCulture.Name);
            }
            finally
            {
                MessageBroker<LanguageChangedMessage>.MessageFired -= handler;
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                CultureInfo.DefaultThreadCurrentCulture = null;
                CultureInfo.DefaultThreadCurrentUICulture = null;
            }
        }

        [Fact]
        public void LanguageDisplayNameDefaultsToTheNativeName()
        {
            var language = new Language(new CultureInfo("de-DE"));
            // Without an explicit value, DisplayName is the culture's NativeName; once assigned,
            // the assigned text wins.
            Assert.Equal(new CultureInfo("de-DE").NativeName, language.DisplayName);

            language.DisplayName = "Deutsch";
            Assert.Equal("Deutsch", language.DisplayName);
        }

        [Fact]
        public void LegacyByteArrayKeepsTheLowByteOfEachChar()
        {
            // Only the low byte of each char is kept, so U+0141 becomes 0x41, the same byte as
            // 'A'.
            Assert.Equal(new byte[] { 0x41, 0x42, 0x41 }, LegacyFunctions.LegacyGetByteArrayFromString("AB\u0141", false));
            // Passing true appends one zero byte after the characters.
            Assert.Equal(new byte[] { 0x41, 0 }, LegacyFunctions.LegacyGetByteArrayFromString("A", true));
            // An empty string gives null even when a terminator is requested.
            Assert.Null(LegacyFunctions.LegacyGetByteArrayFromString("", true));
        }

        [Fact]
        public void RestartAsAdministratorIsMarkedByRunas()
        {
            // The "/runas" argument marks a restart; without it, and for null arguments, the
            // result is false.
            Assert.True(StartupHelper.IsRestartingAsAdministrator(new[] { "x", "/runas" }));
            Assert.False(StartupHelper.IsRestartingAsAdministrator(new[] { "x" }));
            Assert.False(StartupHelper.IsRestartingAsAdministrator(null));
        }
    }
}
