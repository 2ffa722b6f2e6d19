/*
 * Tests how a User combines its own nullable permission flags with its role: an explicit user flag
 * decides first, then the role's level, then the permission's default, and a user without a role
 * is refused. Setting one flag cascades over the data levels, AddPermission overwrites an entry's
 * flags and UpdateData copies fields and synchronizes entries. It also covers the
 * special-permission check, the password rule and who may handle a user.
 */
using System.Collections.Generic;
using LORRIVEX.Framework.Authorization.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class UserTests
    {
        private readonly PermissionInfo _permission = new PermissionInfo(new SoftwareApplication("App", 2)) { PermissionId = 5 };
        private readonly PermissionInfo _userManagement = new PermissionInfo(new SoftwareApplication("Auth", 32767)) { PermissionId = 2, DefaultAccessLevel = AccessControl.None };
        private readonly List<PermissionInfo> _available;

        public UserTests()
        {
            this._available = new List<PermissionInfo> { this._permission, this._userManagement };
        }

        /// <summary>
        /// Returns whether the level is granted for _permission; fromRole tells whether the answer
        /// came from the role or its default rather than from a flag set on the user.
        /// </summary>
        private bool Get(User user, AccessControl level, out bool fromRole)
        {
            return user.GetPermissionLevel(this._available, this._permission.UniquePermissionId, level, out fromRole);
        }

        [Fact]
        public void AddingAPermissionAgainOverwritesItsFlags()
        {
            var user = new User();

            user.AddPermission(this._permission, AccessControl.Read | AccessControl.Modify);
            Assert.True(user.HasPermission(this._permission));
            // The flags are overwritten, not merged, so Modify ends up false.
            user.AddPermission(this._permission, AccessControl.Read);

            UserPermission entry = Assert.Single(user.Permissions);
            Assert.Same(entry, user.GetPermission(this._permission));
            Assert.Equal(new bool?[] { true, false, false, false, false },
                new[] { entry.HasReadAccess, entry.HasModifyAccess, entry.HasCreateAccess, entry.HasDeleteAccess, entry.HasExecuteAccess });
            Assert.True(user.RemovePermission(this._permission));
            Assert.Empty(user.Permissions);
        }

        [Fact]
        public void UserFlagWinsOverRoleWhichWinsOverDefault()
        {
            var user = new User { Role = new Role() };
            bool fromRole;

            // The empty role has no entry, so Read comes from the permission's default and counts
            // as coming from the role.
            Assert.True(this.Get(user, AccessControl.Read, out fromRole));
            Assert.True(fromRole);
            Assert.False(this.Get(user, AccessControl.Modify, out fromRole));

            user.Role.AddPermission(this._permission, AccessControl.Read | AccessControl.Modify);
            Assert.True(this.Get(user, AccessControl.Modify, out fromRole));

            // An explicit false on the user overrides the role's Modify, while Read is still
            // granted.
            user.SetPermissionLevel(this._available, this._permission.UniquePermissionId, AccessControl.Modify, false);
            Assert.False(this.Get(user, AccessControl.Modify, out fromRole));
            Assert.False(fromRole);
            Assert.True(this.Get(user, AccessControl.Read, out fromRole));

            // Granting Create on the user is answered from the user's own flag.
            user.SetPermissionLevel(this._available, this._permission.UniquePermissionId, AccessControl.Create, true);
            Assert.True(this.Get(user, AccessControl.Create, out fromRole));
            Assert.False(fromRole);

            // Clearing sets the flag back to undecided, so Modify is answered by the role again.
            user.ClearPermissionLevel(this._permission.UniquePermissionId, AccessControl.Modify);
            Assert.True(this.Get(user, AccessControl.Modify, out fromRole));
            Assert.True(fromRole);
        }

        [Fact]
        public void UserWithoutRoleOrUnknownPermissionIsRefused()
        {
            var user = new User();
            bool fromRole;
            user.AddPermission(this._permission, AccessControl.Read);

            // Without a role even the user's own Read flag does not grant access.
            Assert.False(this.Get(user, AccessControl.Read, out fromRole));
            Assert.False(user.GetPermissionLevel(this._available, 12345, AccessControl.Read, out fromRole));
            user.SetPermissionLevel(this._available, this._permission.UniquePermissionId, AccessControl.Modify, true);
            // Setting a level for a user without a role leaves the entry's Modify flag false.
            Assert.False(user.Permissions[0].HasModifyAccess);
        }

        [Fact]
        public void FlagsCascade()
        {
            var entry = new UserPermission(this._permission);

            // Create implies the lower Read and Modify.
            entry.HasCreateAccess = true;
            Assert.Equal(new bool?[] { true, true }, new[] { entry.HasReadAccess, entry.HasModifyAccess });

            entry.HasDeleteAccess = true;
            entry.HasExecuteAccess = true;
            // Clearing Read clears Modify, Create and Delete with it but leaves Execute.
            entry.HasReadAccess = false;
            Assert.Equal(new bool?[] { false, false, false, true }, new[] { entry.HasModifyAccess, entry.HasCreateAccess, entry.HasDeleteAccess, entry.HasExecuteAccess });

            // Setting Modify to null makes the higher Create and Delete null too and leaves the
            // lower Read as it was.
            entry.HasModifyAccess = null;
            Assert.Equal(new bool?[] { false, null, null }, new[] { entry.HasReadAccess, entry.HasCreateAccess, entry.HasDeleteAccess });
        }

        [Fact]
        public void UpdateDataCopiesFieldsAndSynchronizesPermissions()
        {
            var other = new PermissionInfo(new SoftwareApplication("App", 2)) { PermissionId = 6 };
            var target = new User { UserId = 1, UserName = "old", PasswordHash = "keep" };
            target.AddPermission(this._permission, AccessControl.Read);
            target.AddPermission(this._userManagement, AccessControl.Read);
            var source = new User { UserId = 7, UserName = "new", CardUID = "C1", Role = new Role() };
            source.AddPermission(this._permission, AccessControl.Read | AccessControl.Modify);
            source.AddPermission(other, AccessControl.Execute);

            target.UpdateData(source);

            // PasswordHash keeps the target's value, while the role is taken over from the source.
            Assert.Equal(new object[] { 7, "new", "C1", "keep", source.Role }, new object[] { target.UserId, target.UserName, target.CardUID, target.PasswordHash, target.Role });
            Assert.True(target.GetPermission(this._permission).HasModifyAccess);
            Assert.False(target.HasPermission(this._userManagement));
            // The new entry for other is attached to the target, not to the source it came from.
            Assert.Same(target, target.GetPermission(other).User);
        }

        [Fact]
        public void SpecialPermissionsNeedAnExplicitFlag()
        {
            var user = new User();
            user.Permissions.Add(new UserPermission(this._permission));
            // A fresh entry has no decided flag, so it does not count as special.
            Assert.False(user.HasSpecialPermissions);

            // An explicit false is enough to make the entry special.
            user.Permissions[0].HasExecuteAccess = false;
            Assert.True(user.HasSpecialPermissions);
        }

        [Fact]
        public void SecurePasswordNeedsSevenCharactersDigitUpperAndLower()
        {
            Assert.True(User.IsPasswordSecure("Abcdef1"));
            // Six characters are too few; the next three each lack a lowercase letter, an
            // uppercase letter or a digit, and null is refused.
            Assert.False(User.IsPasswordSecure("Abcde1"));
            Assert.False(User.IsPasswordSecure("abcdef1"));
            Assert.False(User.IsPasswordSecure("ABCDEF1"));
            Assert.False(User.IsPasswordSecure("Abcdefg"));
            Assert.False(User.IsPasswordSecure(null));
        }

        [Fact]
        public void UserCanBeHandledBySelfBelowOrWithUserManagement()
        {
            // Only the second entry refers to an available permission here; holding Read and
            // Modify on it through the role lets a user handle users outside their own branch.
            int[] special = { 0, this._userManagement.UniquePermissionId };
            var admin = new Role { RoleId = 1 };
            var clerkRole = new Role { RoleId = 2, ParentRole = admin };
            var clerk = new User { UserId = 2, Role = clerkRole };
            var colleague = new User { UserId = 3, Role = clerkRole };
            var administrator = new User { UserId = 4 };

            // Nobody may handle the user without a current user; a user whose role is the parent
            // of clerk's role may, and so may the clerk itself.
            Assert.False(clerk.CanBeHandledByCurrentUser(this._available, null, special));
            Assert.True(clerk.CanBeHandledByCurrentUser(this._available, new User { UserId = 1, Role = admin }, special));
            Assert.True(clerk.CanBeHandledByCurrentUser(this._available, clerk, special));
            // A colleague with the same role is not above it, and a user without a role can
            // neither handle a clerk nor be handled by one yet.
            Assert.False(clerk.CanBeHandledByCurrentUser(this._available, colleague, special));
            Assert.False(administrator.CanBeHandledByCurrentUser(this._available, colleague, special));
            Assert.False(clerk.CanBeHandledByCurrentUser(this._available, administrator, special));

            clerkRole.AddPermission(this._userManagement, AccessControl.Read | AccessControl.Modify);
            Assert.True(clerk.CanBeHandledByCurrentUser(this._available, colleague, special));
            Assert.True(administrator.CanBeHandledByCurrentUser(this._available, colleague, special));
        }
    }
}
