/*
 * Tests how a Role stores and resolves access levels for permissions taken from a list of
 * available ones: granting and revoking cascade over Read, Modify, Create and Delete, a missing
 * entry falls back to the permission's default, and a parent or maximum-permission role caps the
 * result. It also covers UpdateData, the parent chain and who may handle a role. xUnit builds a
 * new instance per test, so additions to _available stay within one test.
 */
using System.Collections.Generic;
using LORRIVEX.Framework.Authorization.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class RoleTests
    {
        private readonly PermissionInfo _permission = new PermissionInfo(new SoftwareApplication("App", 2)) { PermissionId = 5 };
        private readonly PermissionInfo _special = new PermissionInfo(new SoftwareApplication("Auth", 32767)) { PermissionId = 1, DefaultAccessLevel = AccessControl.None };
        private readonly List<PermissionInfo> _available;

        public RoleTests()
        {
            this._available = new List<PermissionInfo> { this._permission, this._special };
        }

        /// <summary>
        /// Uses the overload that returns the effective AccessControl flags; the three-argument
        /// overload instead answers whether a given level is granted.
        /// </summary>
        private AccessControl Level(Role role)
        {
            return role.GetPermissionLevel(this._available, this._permission.UniquePermissionId);
        }

        [Fact]
        public void GrantingAndRevokingCascadeOverTheDataLevels()
        {
            var role = new Role();
            int id = this._permission.UniquePermissionId;

            // Granting Create also grants the lower Read and Modify levels.
            role.SetPermissionLevel(this._available, id, AccessControl.Create, true);
            Assert.Equal(AccessControl.Read | AccessControl.Modify | AccessControl.Create, this.Level(role));
            Assert.True(role.GetPermissionLevel(this._available, id, AccessControl.Read | AccessControl.Create));

            role.SetPermissionLevel(this._available, id, AccessControl.Delete, true);
            role.SetPermissionLevel(this._available, id, AccessControl.Execute, true);
            // Revoking Modify also removes the higher Create and Delete, while Execute is kept
            // because it is outside that chain.
            role.SetPermissionLevel(this._available, id, AccessControl.Modify, false);
            Assert.Equal(AccessControl.Read | AccessControl.Execute, this.Level(role));

            role.SetPermissionLevel(this._available, id, AccessControl.Read, false);
            Assert.Equal(AccessControl.Execute, this.Level(role));
            // Revoking every data level leaves Execute in the same entry, so the role still holds
            // exactly one permission.
            Assert.Single(role.Permissions);
        }

        [Fact]
        public void UnknownPermissionIsRefusedAndLeftAlone()
        {
            var role = new Role();

            role.SetPermissionLevel(this._available, 12345, AccessControl.Read, true);

            Assert.Empty(role.Permissions);
            // Even a check for None fails for an id missing from the available list.
            Assert.False(role.GetPermissionLevel(this._available, 12345, AccessControl.None));
        }

        [Fact]
        public void PermissionTheRoleLacksHasItsDefaultLevel()
        {
            var role = new Role();

            // With no entry the role gets the permission's DefaultAccessLevel, which _permission
            // leaves unset and the test expects to be Read.
            Assert.Equal(AccessControl.Read, this.Level(role));
            Assert.True(role.GetPermissionLevel(this._available, this._permission.UniquePermissionId, AccessControl.Read));
        }

        [Fact]
        public void AddingAPermissionAgainOnlyChangesItsLevel()
        {
            var role = new Role();

            role.AddPermission(this._permission, AccessControl.Read);
            // The second call replaces the level on the existing entry instead of adding another.
            role.AddPermission(this._permission, AccessControl.FullAccess);

            Assert.Single(role.Permissions);
            Assert.Equal(AccessControl.FullAccess, this.Level(role));
            Assert.True(role.RemovePermission(this._permission));
            Assert.False(role.HasPermission(this._permission));
        }

        [Fact]
        public void ParentRoleCapsTheLevels()
        {
            var parent = new Role { RoleId = 1 };
            parent.AddPermission(this._permission, AccessControl.Read | AccessControl.Execute);
            var role = new Role { RoleId = 2 };
            role.AddPermission(this._permission, AccessControl.Read | AccessControl.Modify);

            role.ParentRole = parent;
            // The effective level is the intersection with the parent's: Read|Modify against
            // Read|Execute leaves Read.
            Assert.Equal(AccessControl.Read, this.Level(role));

            var capping = new Role();
            capping.AddPermission(this._permission, AccessControl.None);
            role.SetMaximumPermissions(capping);
            // A maximum role holding None for the permission removes everything that remained.
            Assert.Equal(AccessControl.None, this.Level(role));
        }

        [Fact]
        public void ChildRolesFollowTheParentChain()
        {
            var root = new Role { RoleId = 1 };
            var middle = new Role { RoleId = 2, ParentRole = root };
            var leaf = new Role { RoleId = 3, ParentRole = middle };

            Assert.True(leaf.IsChildOf(root));
            Assert.False(root.IsChildOf(leaf));
            // IsChildOf is strict, so a role is not its own child; IsChildOfOrSelt adds the role
            // itself.
            Assert.False(leaf.IsChildOf(leaf));
            Assert.True(leaf.IsChildOfOrSelt(leaf));
            Assert.False(middle.IsChildOfOrSelt(leaf));
        }

        [Fact]
        public void UpdateDataCopiesFieldsAndSynchronizesPermissions()
        {
            var other = new PermissionInfo(new SoftwareApplication("App", 2)) { PermissionId = 6 };
            this._available.Add(other);
            var target = new Role { RoleId = 1, RoleName = "old" };
            target.AddPermission(this._permission, AccessControl.Read);
            target.AddPermission(this._special, AccessControl.Read);
            var source = new Role { RoleId = 7, RoleName = "new", Level = 3, ExternalUserGroup = "Sales" };
            source.AddPermission(this._permission, AccessControl.FullAccess);
            source.AddPermission(other, AccessControl.Execute);

            // Copies id, name, level and external group, updates the shared entry to FullAccess,
            // drops the _special entry the source lacks and adds an entry for other whose Role
            // points at the target, not the source.
            target.UpdateData(source);

            Assert.Equal(new object[] { 7, "new", 3, "Sales" }, new object[] { target.RoleId, target.RoleName, target.Level, target.ExternalUserGroup });
            Assert.Equal(AccessControl.FullAccess, this.Level(target));
            Assert.False(target.HasPermission(this._special));
            Assert.Same(target, target.GetPermission(other).Role);
        }

        [Fact]
        public void RoleCanBeHandledBelowTheUsersRoleOrWithRoleManagement()
        {
            // The first entry is the _special permission's id; holding Read and Modify on it lets
            // a user handle roles outside their own branch, as the last assertion shows.
            int[] special = { this._special.UniquePermissionId, 0 };
            var admin = new Role { RoleId = 1 };
            var clerk = new Role { RoleId = 2, ParentRole = admin };
            var other = new Role { RoleId = 3 };
            var user = new User { Role = clerk };

            // Without a current user nobody may handle the role; a user whose role is the parent
            // of clerk may.
            Assert.False(clerk.CanBeHandledByCurrentUser(this._available, null, special));
            Assert.True(clerk.CanBeHandledByCurrentUser(this._available, new User { Role = admin }, special));
            // clerk is not above other in the parent chain and holds no level on _special yet.
            Assert.False(other.CanBeHandledByCurrentUser(this._available, user, special));

            clerk.AddPermission(this._special, AccessControl.Read | AccessControl.Modify);
            Assert.True(other.CanBeHandledByCurrentUser(this._available, user, special));
        }
    }
}
