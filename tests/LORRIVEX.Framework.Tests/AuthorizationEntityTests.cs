/*
 * Unit tests that fix the rules of the authorization entities. They cover how a permission's
 * unique id is built from its application and how an application treats repeated ids and ordering.
 * They also cover how permission equality and hashing agree, how a required permission takes its
 * id from an enum value, and how the external authentication settings derive their flags and raise
 * change events.
 */
using System;
using System.Collections.Generic;
using LORRIVEX.Framework.Authorization.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class AuthorizationEntityTests
    {
        /// <summary>
        /// The enum's numeric value, 4, is what RequiredPermission is expected to use as its
        /// permission id.
        /// </summary>
        private enum Functions : short
        {
            Print = 4
        }

        [Fact]
        public void PermissionIdsAreUniqueAcrossApplications()
        {
            // Zero is refused as a permission id at the moment it is set.
            Assert.Throws<ArgumentException>(() => new PermissionInfo { PermissionId = 0 });
            // The unique id is the application id times 32767 plus the permission id: 2 × 32767 +
            // 5 = 65539. With no application it is the permission id alone, 5.
            Assert.Equal(2 * 32767 + 5, new PermissionInfo(new SoftwareApplication("App", 2)) { PermissionId = 5 }.UniquePermissionId);
            Assert.Equal(5, new PermissionInfo { PermissionId = 5 }.UniquePermissionId);
            // With a null application, the grantable levels are the five plain levels Read,
            // Modify, Create, Execute and Delete.
            Assert.Equal(AccessControl.Read | AccessControl.Modify | AccessControl.Create | AccessControl.Execute | AccessControl.Delete, new PermissionInfo(null).GrantableAccessControl);
        }

        [Fact]
        public void ApplicationReportsARepeatedPermissionId()
        {
            var app = new SoftwareApplication("App", 2);

            Assert.True(app.AddPermission(new PermissionInfo(app) { PermissionId = 5 }));
            // A repeated id is reported with false, and only the first entry is kept.
            Assert.False(app.AddPermission(new PermissionInfo(app) { PermissionId = 5 }));
            Assert.Single(app.Permissions);
        }

        [Fact]
        public void ApplicationsOrderByIdAfterNullAndRefuseOtherTypes()
        {
            var app = new SoftwareApplication("App", 2);

            Assert.True(app.CompareTo(new SoftwareApplication("Other", 3)) < 0);
            // Any application sorts after null, and comparing with an object that is not an
            // application throws.
            Assert.Equal(1, app.CompareTo(null));
            Assert.Throws<ArgumentException>(() => app.CompareTo("App"));
        }

        [Fact]
        public void EqualPermissionsShareAHashCode()
        {
            var app = new SoftwareApplication("App", 2);
            // RecordId differs between the stored permission and the searched one, so equality and
            // the hash code must not depend on it.
            var permissions = new HashSet<PermissionInfo> { new PermissionInfo(app) { PermissionId = 5, RecordId = 1 } };

            Assert.Contains(new PermissionInfo(app) { PermissionId = 5 }, permissions);
        }

        [Fact]
        public void RequiredPermissionTakesTheIdFromAnEnum()
        {
            // The enum value becomes permission id 4 and is combined with application 2: 2 × 32767
            // + 4 = 65538.
            var required = new RequiredPermission(2, Functions.Print, AccessControl.Execute);

            Assert.Equal(4, required.PermissionId);
            Assert.Equal(2 * 32767 + 4, required.UniquePermissionId);
        }

        [Fact]
        public void ExternAuthSettingsDeriveFlagsAndReportChanges()
        {
            var settings = new ExternAuthSettings();
            int changes = 0;
            settings.ConfigurationChanged += (s, e) => changes++;

            // Selecting Domain switches on both the domain and the container fields.
            settings.SelectedAuthenticationType = ExternAuthSettings.AuthenticationType.Domain;
            Assert.True(settings.DomainEnabled && settings.ContainerEnabled);
            settings.Enabled = true;
            settings.PreferExternalAuthentication = true;
            // Three settings so far yield only two events, so not every property change raises
            // ConfigurationChanged.
            Assert.Equal(2, changes);

            settings.Domain = "corp.example";
            ExternAuthSettings copy = settings.CloneForSave();
            copy.Domain = "other";
            // Setting Domain adds the third event, while changing the copy made by CloneForSave
            // raises none on the original's handler.
            Assert.Equal(3, changes);
            Assert.True(copy.Enabled && copy.DomainEnabled && copy.PreferExternalAuthentication);

            settings.SelectedAuthenticationType = ExternAuthSettings.AuthenticationType.Machine;
            Assert.False(settings.DomainEnabled);
            // A blank first argument together with a null second argument is refused with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new ExternAuthSettings(" ", null));
        }
    }
}
