/*
 * Tests the external authentication helper and the external login path against a directory
 * described by a temporary text file. The constructor passes the file's location to that directory
 * through an environment variable. Each entry line holds a name, a password and a comma-separated
 * group list, separated by colons. A header line beginning with # precedes the entries. Dispose
 * removes the file after every test.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using LORRIVEX.Framework.Authorization;
using LORRIVEX.Framework.Authorization.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    /// <summary>
    /// Each test writes its own directory file for the directory stand-in.
    /// </summary>
    public class ExternalLoginTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file; the constructor then overwrites its contents.
        /// </summary>
        private readonly string _directoryFile = Path.GetTempFileName();

        public ExternalLoginTests()
        {
            File.WriteAllLines(this._directoryFile, new[] { "# name:password:groups", "alice:s3cret:Sales,Admins", "bob:pw:Guests" });
            // Environment variables are process-wide, so each test instance points this one at its
            // own file before it runs.
            Environment.SetEnvironmentVariable("ACCOUNTMANAGEMENT_DIRECTORY_FILE", this._directoryFile);
        }

        public void Dispose()
        {
            File.Delete(this._directoryFile);
        }

        [Fact]
        public void CreateContextFollowsTheAuthenticationType()
        {
            // Null settings give no context. Default settings give a machine context, and settings
            // naming a domain give a domain context with that name.
            Assert.Null(ExternAuthHelper.CreateContext(null));
            Assert.Equal(ContextType.Machine, ExternAuthHelper.CreateContext(new ExternAuthSettings()).ContextType);

            PrincipalContext domain = ExternAuthHelper.CreateContext(new ExternAuthSettings("corp.example", "OU=Staff"));
            Assert.Equal(ContextType.Domain, domain.ContextType);
            Assert.Equal("corp.example", domain.Name);
        }

        [Fact]
        public void AllGroupsAreListedSortedByName()
        {
            PrincipalContext context = ExternAuthHelper.CreateContext(new ExternAuthSettings("corp.example", null));

            // The groups of all users are merged without duplicates and sorted by name, whatever
            // their order in the file.
            Assert.Equal(new[] { "Admins", "Guests", "Sales" }, ExternAuthHelper.GetAllGroups(context));
            List<ExternalGroupItem> items = ExternAuthHelper.GetAllGroupItems(context);
            Assert.Equal(new[] { "Admins", "Guests", "Sales" }, items.Select(x => x.Name));
            // The expected distinguished name combines the group name with the parts of the domain
            // name.
            Assert.Equal("CN=Admins,DC=corp,DC=example", items[0].DistinguishedName);
        }

        [Fact]
        public void LogonChecksThePasswordAndGivesTheUsersGroups()
        {
            PrincipalContext context = ExternAuthHelper.CreateContext(new ExternAuthSettings());
            List<string> groups;

            Assert.True(ExternAuthHelper.Logon(context, "alice", "s3cret", out groups));
            // A user's groups come back in the order they are listed in the file, not sorted.
            Assert.Equal(new[] { "Sales", "Admins" }, groups);

            Assert.False(ExternAuthHelper.Logon(context, "alice", "wrong", out groups));
            // A failed logon still assigns an empty list to the out parameter, never null.
            Assert.Empty(groups);
        }

        [Fact]
        public void LoginExternalGivesTheRoleWithTheLowestLevel()
        {
            var service = new InMemoryAuthorizationService();
            // Both roles map to groups alice belongs to. The Admins role has the lower Level, 1,
            // so its RoleId 2 is expected.
            service.Roles.Add(new Role { RoleId = 3, Level = 2, ExternalUserGroup = "Sales" });
            service.Roles.Add(new Role { RoleId = 2, Level = 1, ExternalUserGroup = "Admins" });
            LoginError error;

            User user = service.LoginExternal("alice", "s3cret", out error);

            Assert.Equal(LoginError.NoError, error);
            Assert.Equal(2, user.Role.RoleId);
            Assert.Equal(100000000, user.UserId);
            Assert.True(user.IsExternalUser);

            Assert.Null(service.LoginExternal("alice", "wrong", out error));
            Assert.Equal(LoginError.ExternFailed, error);

            // bob's password is right, but his only group, Guests, matches no role, so no user is
            // returned.
            Assert.Null(service.LoginExternal("bob", "pw", out error));
            Assert.Equal(LoginError.ExternNoGroupAssigned, error);
        }
    }
}
