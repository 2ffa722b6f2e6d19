/*
 * Tests for the in-memory authorization service, built on two permissions of one application: a
 * data permission with id 5 and an execution permission with id 6. Most tests call Initialize
 * first, which creates the SYSTEM role and user. LogInWithRole then saves a clerk whose role
 * grants a chosen level on the data permission and logs it in, so that the Acquire calls check the
 * current user. Further tests cover logout events, next free ids, the password hash format, the
 * special permission ids and temporary access by challenge and response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIVEX.Framework.Authorization;
using LORRIVEX.Framework.Authorization.Entities;
using LORRIVEX.Framework.Extensions;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class AuthorizationServiceTests
    {
        /// <summary>
        /// Application id 2 is the first argument of every Acquire and RequiredPermission call
        /// below.
        /// </summary>
        private readonly SoftwareApplication _app = new SoftwareApplication("App", 2);
        private readonly PermissionInfo _data;
        private readonly PermissionInfo _run;
        private readonly InMemoryAuthorizationService _service;

        public AuthorizationServiceTests()
        {
            this._data = new PermissionInfo(this._app) { PermissionId = 5 };
            this._run = new PermissionInfo(this._app) { PermissionId = 6, ExecutionPermission = true };
            this._service = new InMemoryAuthorizationService(this._data, this._run);
        }

        private User LogInWithRole(AccessControl dataLevel)
        {
            // Initialize runs first so that the SYSTEM role and user exist before the clerk is
            // added.
            this._service.Initialize();
            var role = new Role { RoleId = 2, RoleName = "Clerk" };
            role.AddPermission(this._data, dataLevel);
            // The stored hash comes from the service's own CalculatePasswordHash, so the login
            // with "pw" below matches it.
            var user = new User { UserId = 2, UserName = "clerk", PasswordHash = this._service.CalculatePasswordHash("pw"), Role = role };
            this._service.SaveUser(user);
            LoginError error;
            this._service.Login("clerk", "pw", out error);
            return user;
        }

        [Fact]
        public void InitializeCreatesSystemRoleAndUser()
        {
            this._service.Initialize();

            Role system = this._service.GetSystemRole();
            Assert.Equal("SYSTEM", system.RoleName);
            // The role holds four permissions, two more than the service was given.
            Assert.Equal(4, system.Permissions.Count);
            // The execution permission gets Execute plus Grant, and the data permission gets
            // FullAccess plus Grant.
            Assert.Equal(AccessControl.Execute | AccessControl.Grant, system.GetPermission(this._run).AccessLevel);
            Assert.Equal(AccessControl.FullAccess | AccessControl.Grant, system.GetPermission(this._data).AccessLevel);

            User systemUser = this._service.GetUser("SYSTEM");
            Assert.Same(system, systemUser.Role);
            Assert.Equal(this._service.CalculatePasswordHash("LORRIVEX"), systemUser.PasswordHash);
        }

        [Fact]
        public void InitializeRefusesRepeatedPermissionIds()
        {
            var service = new InMemoryAuthorizationService(this._data, new PermissionInfo(this._app) { PermissionId = 5 });

            // Two permissions with the same application and id make Initialize throw.
            Assert.Throws<ArgumentException>(() => service.Initialize());
        }

        [Fact]
        public void AcquireFollowsRoleLevelsAndUserOverrides()
        {
            User user = this.LogInWithRole(AccessControl.Read | AccessControl.Modify);

            Assert.True(this._service.Acquire(2, 5, AccessControl.Read | AccessControl.Modify));
            // Create is not among the role's levels, so it is refused.
            Assert.False(this._service.Acquire(2, 5, AccessControl.Create));
            Assert.True(this._service.Acquire(new List<RequiredPermission> { new RequiredPermission(2, 5, AccessControl.Modify) }));
            // A required permission id the service does not know is refused.
            Assert.False(this._service.Acquire(new List<RequiredPermission> { new RequiredPermission(2, 99, AccessControl.Read) }));

            // The user's own entry adds Create on top of the role, while Delete stays refused.
            user.Permissions.Add(new UserPermission(this._data) { HasCreateAccess = true, HasDeleteAccess = false });
            Assert.True(this._service.Acquire(2, 5, AccessControl.Create));
            Assert.False(this._service.Acquire(2, 5, AccessControl.Delete));
            Assert.True(this._service.Acquire(new List<RequiredPermission> { new RequiredPermission(2, 5, AccessControl.Create) }));
            Assert.False(this._service.Acquire(new List<RequiredPermission> { new RequiredPermission(2, 5, AccessControl.Delete) }));
            Assert.True(this._service.Acquire(user, 2, 5, AccessControl.Create));
            // This user's role gives nothing on permission 6, so Execute is refused even though
            // the SYSTEM role holds it.
            Assert.False(this._service.Acquire(user, 2, 6, AccessControl.Execute));
            // A null user yields false rather than an exception.
            Assert.False(this._service.Acquire(null, 2, 5, AccessControl.Read));
        }

        [Fact]
        public void AcquireRefusesWithoutLoggedInUser()
        {
            this._service.Initialize();

            // After Initialize alone nobody is logged in, so each Acquire form returns false.
            Assert.False(this._service.Acquire(2, 5, AccessControl.Read));
            Assert.False(this._service.Acquire(new List<RequiredPermission> { new RequiredPermission(2, 5, AccessControl.Read) }));
        }

        [Fact]
        public void LogoutRaisesLoggedInUserChanged()
        {
            int changes = 0;
            this._service.LoggedInUserChanged += (s, e) => changes++;
            this.LogInWithRole(AccessControl.Read);

            Assert.True(this._service.Logout());

            Assert.Null(this._service.CurrentUser);
            // The two events are one for the login inside LogInWithRole and one for the logout.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void NextFreeIdsFollowTheHighestOrAreMinusOne()
        {
            // Before Initialize there are no users or roles, and both calls return -1. Afterwards
            // the highest id is 1, so both return 2.
            Assert.Equal(-1, this._service.GetNextFreeUserId());
            Assert.Equal(-1, this._service.GetNextFreeRoleId());

            this._service.Initialize();

            Assert.Equal(2, this._service.GetNextFreeUserId());
            Assert.Equal(2, this._service.GetNextFreeRoleId());
        }

        [Fact]
        public void PasswordHashIsSha512InHex()
        {
            // The hash is upper-case hex; the test checks only the start of the hash of the empty
            // string.
            Assert.StartsWith("CFE15511D2CFCFE76B6EA8A103D025BD", this._service.CalculatePasswordHash(""));
            // 128 hex characters make 64 bytes, and a change in letter case gives a different
            // hash.
            Assert.Equal(128, this._service.CalculatePasswordHash("pw").Length);
            Assert.NotEqual(this._service.CalculatePasswordHash("pw"), this._service.CalculatePasswordHash("pW"));
        }

        [Fact]
        public void SpecialPermissionIdsAreRoleThenUserManagement()
        {
            // The role-management id comes first and the user-management id second, both under
            // application id 32767 with permission ids 1 and 2.
            Assert.Equal(new[] { AuthorizationHelper.CalcUniquePermission(32767, 1), AuthorizationHelper.CalcUniquePermission(32767, 2) }, this._service.GetSpecialPermissionIds());
        }

        [Fact]
        public void TemporaryAccessReferenceDefaultsToTheHardwareCode()
        {
            this._service.SetTemporaryAccess(true, "REF-1");
            Assert.True(this._service.AllowTemporaryAccess);
            Assert.Equal("REF-1", this._service.TemporaryAccessApplicationReference);

            // Turning temporary access off with a blank reference falls back to a 20-character
            // upper-case hex code.
            this._service.SetTemporaryAccess(false, " ");
            Assert.Matches("^[0-9A-F]{20}$", this._service.TemporaryAccessApplicationReference);
        }

        [Fact]
        public void TemporaryLoginNeedsTheResponseToTheChallenge()
        {
            this._service.Initialize();
            int challenge = this._service.GetTemporaryChallange();
            LoginError error;

            // The challenge is expected to be eight decimal digits.
            Assert.InRange(challenge, 10000000, 99999999);
            // A response of twelve zeros is refused, and the error is PasswordInvalid.
            Assert.Null(this._service.LoginTemporary("SYSTEM", "000000000000", out error));
            Assert.Equal(LoginError.PasswordInvalid, error);
            // The accepted response is the challenge's decimal text encrypted by
            // LORRIVEXEncryptToHex and cut to its first 12 hex characters.
            Assert.NotNull(this._service.LoginTemporary("SYSTEM", challenge.ToString().LORRIVEXEncryptToHex().Substring(0, 12), out error));
        }
    }
}
