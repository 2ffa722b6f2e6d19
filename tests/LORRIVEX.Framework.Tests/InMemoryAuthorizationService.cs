/*
 * Gives AuthorizationServiceBase list-backed storage for tests. Tests fill the public Users and
 * Roles lists directly. Constructor permissions are handed to the base when it calls
 * ProvidePermissions. Login compares the stored hash with CalculatePasswordHash of the given
 * password and sets CurrentUser on success. Members no test needs throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIVEX.Framework.Authorization.Entities;
using LORRIVEX.Framework.Authorization.Services;

namespace LORRIVEX.Framework.Tests
{
    /// <summary>
    /// Storage in memory, as a caller of the library provides it by subclassing AuthorizationServiceBase.
    /// Entities are told apart by reference, since unsaved entities share RecordId 0.
    /// </summary>
    internal class InMemoryAuthorizationService : AuthorizationServiceBase
    {
        public readonly List<User> Users = new List<User>();
        public readonly List<Role> Roles = new List<Role>();
        /// <summary>
        /// Held so ProvidePermissions can add them whenever the base asks.
        /// </summary>
        private readonly PermissionInfo[] _provided;

        public InMemoryAuthorizationService(params PermissionInfo[] permissions)
        {
            // With no arguments, params gives an empty array, so no permissions are added.
            this._provided = permissions;
        }

        protected override void ProvidePermissions()
        {
            this.Permissions.AddRange(this._provided);
        }

        public override User Login(string username, string password, out LoginError error)
        {
            User user = this.GetUser(username);
            // An unknown name gives UserNotFound and a hash mismatch gives PasswordInvalid. Only a
            // match gives NoError.
            error = user == null ? LoginError.UserNotFound : user.PasswordHash == this.CalculatePasswordHash(password) ? LoginError.NoError : LoginError.PasswordInvalid;
            if (error == LoginError.NoError)
                this.CurrentUser = user;
            // CurrentUser is returned rather than the local user. On failure, the caller gets
            // whoever was logged in before, or null if nobody was.
            return this.CurrentUser;
        }

        public override User LoginTemporary(string username, string response, out LoginError error)
        {
            // Only the response is checked. The username is looked up afterwards, so a valid
            // response for an unknown name gives NoError with a null user.
            error = this.CheckTemporaryAccess(response) ? LoginError.NoError : LoginError.PasswordInvalid;
            return error == LoginError.NoError ? this.GetUser(username) : null;
        }

        public override bool SaveUser(User user)
        {
            // Saving the same object again adds nothing, while two distinct new objects are both
            // kept.
            if (!this.Users.Any(x => ReferenceEquals(x, user)))
                this.Users.Add(user);
            return true;
        }

        public override bool SaveRole(Role role)
        {
            if (!this.Roles.Any(x => ReferenceEquals(x, role)))
                this.Roles.Add(role);
            return true;
        }

        /// <summary>
        /// Returns the first user with that name, or null when none matches.
        /// </summary>
        public override User GetUser(string username) => this.Users.FirstOrDefault(x => x.UserName == username);
        public override Role GetRole(string rolename) => this.Roles.FirstOrDefault(x => x.RoleName == rolename);
        public override IList<User> GetUsers() => this.Users;
        public override IList<Role> GetRoles() => this.Roles;
        /// <summary>
        /// Null when no role carries the base's SystemRoleId.
        /// </summary>
        public override Role GetSystemRole() => this.Roles.FirstOrDefault(x => x.RoleId == this.SystemRoleId);
        /// <summary>
        /// The given user is left out of the check, so a user keeping its own id still counts as
        /// free.
        /// </summary>
        public override bool IsUserIdFree(int userId, User user) => !this.Users.Any(x => x.UserId == userId && x != user);
        /// <summary>
        /// Does nothing, so the base keeps whatever external settings it already holds.
        /// </summary>
        public override void LoadExternAuthSettings() { }

        public override User LoginWithCard(string cardUID) => throw new NotSupportedException();
        public override bool DeleteUser(int userId) => throw new NotSupportedException();
        public override bool DeleteRole(int roleId, int? newRoleId) => throw new NotSupportedException();
        public override bool SaveExternalAuthSettings() => throw new NotSupportedException();
        public override bool IsRolenameFree(string rolename, Role role) => throw new NotSupportedException();
        public override bool IsUsernameFree(string username, User user) => throw new NotSupportedException();
        public override bool IsCardUIDFree(string cardUID, User user) => throw new NotSupportedException();
        public override bool IsRoleIdFree(int roleId, Role role) => throw new NotSupportedException();
        public override bool ChangePassword(string username, string oldPasswordHash, string newPasswordHash) => throw new NotSupportedException();
        public override bool CheckUserPermission(string userName, string password, short applicationId, short permissionId, AccessControl accessLevel, out LoginError error) => throw new NotSupportedException();
        public override bool CheckUserPermission(string cardUID, short applicationId, short permissionId, AccessControl accessLevel, out string userName, out LoginError error) => throw new NotSupportedException();
    }
}
