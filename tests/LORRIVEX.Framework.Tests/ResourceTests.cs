/*
 * Checks that framework resources resolve: localized exception messages by error code, exception
 * state across binary serialization, display names on scheduler enums, language images by culture,
 * an embedded bitmap, localized names of the special permissions and the error-code lookup with
 * its fallback. Known codes replace the supplied text, unknown ones keep it.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIVEX.Framework.CommunicationInterfaces.Exceptions;
using LORRIVEX.Framework.Exceptions;
using LORRIVEX.Framework.Helpers;
using LORRIVEX.Framework.Properties;
using LORRIVEX.Framework.Scheduler.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// Reads the DisplayAttribute of the enum field named by the value's ToString; GetName
        /// returns the localized text when a resource type is set, and the chain throws a
        /// NullReferenceException if the field carries no attribute.
        /// </summary>
        private static string DisplayName(object value)
        {
            return value.GetType().GetField(value.ToString()).GetCustomAttribute<DisplayAttribute>().GetName();
        }

        [Fact]
        public void FrameworkExceptionMessageIsLocalizedForKnownCodesOnly()
        {
            Assert.Equal("The specified role ID is already in use.", new FrameworkException(1102001, "raw").Message);
            // 424242 has no resource entry, so the raw text passed in stays the message.
            Assert.Equal("raw", new FrameworkException(424242, "raw").Message);
        }

        [Fact]
        public void FrameworkExceptionsSurviveSerialization()
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, new BusinessException(424242, "raw"));
                // For this exception the second argument becomes the command name, while the
                // message comes from the error code, as the assertion below shows.
                formatter.Serialize(stream, new CommunicationInterfaceTimeoutException(1102001, "Ping"));
                // Both objects share one stream, so it is rewound once and they are read back in
                // the order they were written.
                stream.Position = 0;
                var business = (BusinessException)formatter.Deserialize(stream);
                var timeout = (CommunicationInterfaceTimeoutException)formatter.Deserialize(stream);

                Assert.Equal(new object[] { 424242, "raw" }, new object[] { business.ErrorCode, business.Message });
                Assert.Equal(new object[] { "Ping", "The specified role ID is already in use." }, new object[] { timeout.CommandName, timeout.Message });
            }
        }

        [Fact]
        public void SchedulerEnumsHaveDisplayNames()
        {
            Assert.Equal("Weekdays", DisplayName(SchedulerDefinitionIntervalTypes.DaysOfWeek));
            Assert.Equal("No end", DisplayName(SchedulerDefinitionDurationTypes.NoEndDate));
            Assert.Equal("Number of executions", DisplayName(SchedulerDefinitionDurationTypes.EndAfterExecutions));
            Assert.Equal("Range of dates", DisplayName(SchedulerDefinitionDurationTypes.RangeDates));
        }

        [Fact]
        public void LanguageImageFallsBackToTwoLetterName()
        {
            // de-AT has a 16-pixel-wide image of its own; fr-CA is still expected to get one and
            // sw-KE none.
            Assert.Equal(16, new Language(new CultureInfo("de-AT")).Image.Width);
            Assert.NotNull(new Language(new CultureInfo("fr-CA")).Image);
            Assert.Null(new Language(new CultureInfo("sw-KE")).Image);
        }

        [Fact]
        public void ResourceBitmapLoads()
        {
            Assert.Equal(16, Resource.de_AT_16x16.Height);
        }

        [Fact]
        public void SpecialPermissionsCarryLocalizedNames()
        {
            var special = new InMemoryAuthorizationService().GetAvailablePermissions();

            // Assert.Equal compares the sequences in order, so role management must come before
            // user management.
            Assert.Equal(new[] { "Role management", "User management" }, special.Select(x => x.PermissionName));
            Assert.All(special, x => Assert.Equal("General", x.Application.ApplicationName));
        }

        [Fact]
        public void LocalizedMessageForErrorCode()
        {
            var helper = LocalizationHelper.Instance;

            Assert.Equal("Role not found.", helper.GetLocalizedMessageForErrorCode(1102003, "default"));
            Assert.Equal("default", helper.GetLocalizedMessageForErrorCode(999, "default"));
            // Zero is handled like an unknown code and yields the supplied default.
            Assert.Equal("default", helper.GetLocalizedMessageForErrorCode(0, "default"));
        }
    }
}
