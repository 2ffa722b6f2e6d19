using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Cryptography;

using LORRIVEX.Framework.Authorization.Entities;
using LORRIVEX.Framework.Authorization.Services;
using LORRIVEX.Framework.Extensions;
using LORRIVEX.Framework.Helpers;
using LORRIVEX.Framework.Resources;

using LORRIVEX.Logging;

namespace LORRIVEX.Framework.Authorization.Services
{
    public abstract class AuthorizationServiceBase : IAuthorizationService
    {
        #region fields
        /// <summary>
        /// Subclasses fill this list through Permissions in ProvidePermissions.
        /// _availablePermissions is the checked copy, including the special permissions, that all
        /// lookups use.
        /// </summary>
        private readonly List<PermissionInfo> _permissions = new List<PermissionInfo>();
        private readonly List<PermissionInfo> _availablePermissions = new List<PermissionInfo>();
        private User _loggedInUser;
        private ExternAuthSettings _externAuthSettings;
        #endregion

        #region .ctor
        public AuthorizationServiceBase()
        {
            this.SystemUserPassword = "LORRIVEX";
        }
        #endregion

        #region permission-specific methods

        /// <summary>
        /// Provides special permissions (and there dependet functionality) that are managed by this service
        /// </summary>
        protected virtual PermissionInfo[] GetSpecialPermissions()
        {
            // The special permissions belong to their own application id,
            // AuthorizationApplicationId, which is short.MaxValue.
            SoftwareApplication app = new SoftwareApplication() { ApplicationId = this.AuthorizationApplicationId, ApplicationName = LocalizableStrings.authorization_applicationgeneral, Version = new Version(1, 0, 0) };
            PermissionInfo rolePermission = new PermissionInfo(app);
            rolePermission.DefaultAccessLevel = AccessControl.None;
            rolePermission.PermissionId = this.RoleManagementPermissionId;
            rolePermission.PermissionName = LocalizableStrings.authorization_specialpermissionrolemanagementtitle;
            rolePermission.Description = LocalizableStrings.authorization_specialpermissionrolemanagementdescription;
            app.Permissions.Add(rolePermission);
            PermissionInfo userPermission = new PermissionInfo(app);
            userPermission.DefaultAccessLevel = AccessControl.None;
            userPermission.PermissionId = this.UserManagementPermissionId;
            userPermission.PermissionName = LocalizableStrings.authorization_specialpermissionusermanagementtitle;
            userPermission.Description = LocalizableStrings.authorization_specialpermissionusermanagementdescription;
            userPermission.Application = app;
            app.Permissions.Add(userPermission);
            return app.Permissions.ToArray();
        }

        protected virtual PermissionInfo GetPermissionInfo(string permissionInfoName)
        {
            PermissionInfo ret = null;
            // Null is returned both when no permission has this name and when several do. Name
            // matching is case-sensitive.
            if (this._availablePermissions.Where(x => x.PermissionName.Equals(permissionInfoName)).Count() == 1)
                ret = this._availablePermissions.Where(x => x.PermissionName.Equals(permissionInfoName)).ElementAt(0);
            return ret;
        }
        /// <summary>
        /// Should return the role that is used for a system wide "everything allowed" role. If the role 
        /// does not exist it will be created.
        /// </summary>
        /// <returns>System role for everything</returns>
        protected virtual Role CreateSystemRole()
        {
            IList<PermissionInfo> permissions = this.GetAvailablePermissions();

            Role systemRole = this.GetSystemRole();



            if (systemRole == null)
            {
                systemRole = this.CreateRole();

                systemRole.Description = "SYSTEM";
                systemRole.RoleName = "SYSTEM";
                systemRole.RoleId = this.SystemRoleId;
                // Level 0 sorts first in LoginExternal, which treats lower levels as higher
                // rights.
                systemRole.Level = 0;
            }

            RolePermission rolePermission = null;
            foreach (PermissionInfo permissionInfo in permissions)
            {
                // An existing entry is reused so that the role never holds two entries for one
                // permission. Both the role-level and the user-level checks in Acquire treat
                // duplicates as a denial.
                if (systemRole.HasPermission(permissionInfo.UniquePermissionId))
                    rolePermission = systemRole.GetPermission(permissionInfo);
                else
                    rolePermission = systemRole.AddPermission(permissionInfo, AccessControl.None);

                // On every start the SYSTEM role is forced to full access on every available
                // permission, overwriting any stored levels. Execution permissions get
                // Execute|Grant, and all others get every flag except Execute.
                if (permissionInfo.ExecutionPermission)
                    rolePermission.AccessLevel = AccessControl.Execute | AccessControl.Grant;
                else
                    rolePermission.AccessLevel = AccessControl.Read | AccessControl.Modify | AccessControl.Create | AccessControl.Grant | AccessControl.Delete;
            }
            this.SaveRole(systemRole);
            return systemRole;
        }
        /// <summary>
        /// Creates and saves the SYSTEM user that has access to everything (Admin) if it does not exist yet.
        /// </summary>
        protected virtual void CreateSystemUser(Role role)
        {
            // The lookup is by name. An existing SYSTEM user is left untouched, so its stored
            // password and role are not reset here.
            User u = this.GetUser("SYSTEM");
            if (u == null)
            {
                u = this.CreateUser();
                u.UserId = SystemUserId;
                u.UserName = "SYSTEM";
                u.PasswordHash = this.CalculatePasswordHash(this.SystemUserPassword);
                u.DisplayName = "SYSTEM User";
                u.Role = role;
                // If another user already holds the SYSTEM user id, startup stops with an
                // exception instead of saving a second user with that id.
                if(!IsUserIdFree(this.SystemUserId, u))
                {
                    ApplicationLogger.LogError("Could not create the Service user. The user id is not free any more.");
                    throw new ArgumentException("Cannot create the Service user. The user id is not free any more.");
                }
                this.SaveUser(u);
            }
        }
        /// <param name="permissionInfoId">Permission Id in the unique format</param>
        protected virtual PermissionInfo GetPermissionInfo(int permissionInfoId)
        {
            PermissionInfo ret = null;
            // After InitializePermissionSystem the ids are unique, so null here means the id is
            // unknown.
            if (this._availablePermissions.Where(x => x.UniquePermissionId == permissionInfoId).Count() == 1)
                ret = this._availablePermissions.Where(x => x.UniquePermissionId == permissionInfoId).ElementAt(0);
            return ret;

        }

         /// <summary>
        /// Checks the all available permissions for uniqueness
        /// </summary>
        protected virtual void InitializePermissionSystem()
        {
            // The list is rebuilt from scratch, so calling this again does not accumulate entries.
            this._availablePermissions.Clear();
            this._availablePermissions.AddRange(GetAvailablePermissions());

            // test for unique permissions
            IList<int> duplicates = (from x in _availablePermissions.Select(x => x.UniquePermissionId)
                                     group x by x into g
                                     where g.Count() > 1
                                     select g.Key).ToList();
            if (duplicates.Count > 0)
            {
                // On duplicates the list is emptied, so every lookup returns null and
                // Acquire(IList) denies everything.
                this._availablePermissions.Clear();
                string ids = string.Join(",", duplicates.Select(x => x.ToString()).ToArray());
                throw new ArgumentException("The following permission ids are not unique: " + ids);
            }
        }
        #endregion

        #region events
        public event EventHandler LoggedInUserChanged;
        public event EventHandler LoggedInUserDetailsChanged;
        #endregion

        #region methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnLoggedInUserChanged()
        {
            if (this.LoggedInUserChanged != null)
                this.LoggedInUserChanged(this, EventArgs.Empty);
        }
        protected virtual void OnLoggedInUserDetailsChanged()
        {
            if (this.LoggedInUserDetailsChanged != null)
                this.LoggedInUserDetailsChanged(this, EventArgs.Empty);
        }
        #endregion

        #region abstract methods

        /// <summary>
        /// Called internally to provide all permissions for initialization
        /// </summary>
        protected abstract void ProvidePermissions();

        /// <summary>
        /// Provides a list of all permissions that are currently registered in the software.
        /// </summary>
        public virtual IList<PermissionInfo> GetAvailablePermissions()
        {
            // The special permissions are appended after the registered ones.
            // GetSpecialPermissions builds new objects on each call, so they are never the same
            // instances twice.
            IList<PermissionInfo> availablePermissions = new List<PermissionInfo>(this.Permissions);
            availablePermissions = availablePermissions.Concat(this.GetSpecialPermissions()).ToList();
            return availablePermissions;
        }

        /// <summary>
        /// <para>Checks if the given credentials are valid and returns an error code if not. The error
        /// code can be used to identify external authentication failure.</para>
        /// </summary>
        public abstract User Login(string username, string password, out LoginError error);
        /// <summary>
        /// Checks a card and returns the user that is assinged to it
        /// </summary>
        /// <param name="cardUID">The card's UID</param>
        /// <returns>The user that is assinged to the card or if not the SYSTEM user</returns>
        public abstract User LoginWithCard(string cardUID);
        /// <summary>
        /// Creates a new user object
        /// </summary>
        /// <returns>The new user that can be stored</returns>
        public virtual User CreateUser()
        {
            return new User();
        }

        /// <summary>
        /// Should save the given user persitently in the system.
        /// </summary>
        /// <param name="user">The user that should be saved</param>
        /// <returns>True if save was successful else false</returns>
        public abstract bool SaveUser(User user);
        /// <summary>
        /// Finds a user with the given username in the systems
        /// </summary>
        /// <param name="username">The username</param>
        /// <returns>The user or NULL if not matching user was found</returns>
        public abstract User GetUser(string username);
        /// <summary>
        /// Returns the role for the given rolename.
        /// </summary>
        public abstract Role GetRole(string rolename);
        /// <summary>
        /// Returns a list of all users in the system.
        /// </summary>
        public abstract IList<User> GetUsers();
        /// <summary>
        /// Removes the user with the given user id.
        /// </summary>
        /// <param name="userId">The id of the user that should be deleted</param>
        /// <returns>True if deletion succeeded else false</returns>
        public abstract bool DeleteUser(int userId);



        /// <summary>
        /// Creates a role that can be stored.
        /// </summary>
        /// <returns>The empty role</returns>
        public virtual Role CreateRole()
        {
            return new Role();
        }
        /// <summary>
        /// Gets a list of all roles stored
        /// </summary>
        /// <returns>A list of roles</returns>
        public abstract IList<Role> GetRoles();
        /// <summary>
        /// Stores the given role in the system. If the RoleId was not created it is created to the role
        /// Before you save a new role with all permissions you should probably ensure/create roles or
        /// delete the role if it already exists and the permissions are changed.
        /// </summary>
        /// <param name="role">The role that should be saved</param>
        /// <returns>True if save was successful else false</returns>
        public abstract bool SaveRole(Role role);
        /// <summary>
        /// Deletes the role with the given id and replaces the assignment of the users with the new roles.
        /// If the id is not provided the users will be unassigned to any role.
        /// </summary>
        /// <param name="roleId">The id of role that could not be assigned to any user</param>
        /// <param name="newRoleId">The new role id that should be assigned to all previous users</param>
        /// <returns>True if deletion succeeded else false</returns>
        public abstract bool DeleteRole(int roleId, int? newRoleId);

        /// <summary>
        /// Saves the currently assigned external access user groups in their persistent storage.
        /// </summary>
        /// <returns>True if saving succeeded else false</returns>
        public abstract bool SaveExternalAuthSettings();

        /// <summary>
        /// Reads the external access user group information from the persistent storage and puts it into the external settings object.
        /// </summary>
        public abstract void LoadExternAuthSettings();



        public abstract Role GetSystemRole();


        public abstract bool IsRolenameFree(string rolename, Role role);



        public abstract bool IsUsernameFree(string username, User user);
        public abstract bool IsCardUIDFree(string cardUID, User user);
        public abstract bool IsUserIdFree(int userId, User user);
        public abstract bool IsRoleIdFree(int roleId, Role role);

        /// <summary>
        /// Changes the user's password to the new value. This requires
        /// that the given credentials for the user are valid and also that
        /// the user can modify himself.
        /// </summary>
        /// <param name="username">The user's name</param>
        /// <param name="oldPasswordHash">The user's old password hash</param>
        /// <param name="newPasswordHash">The user's new password</param>
        /// <returns>True if success else false</returns>
        public abstract bool ChangePassword(string username, string oldPasswordHash, string newPasswordHash);

        public abstract bool CheckUserPermission(string userName, string password, short applicationId, short permissionId, AccessControl accessLevel, out LoginError error);
        public abstract bool CheckUserPermission(string cardUID, short applicationId, short permissionId, AccessControl accessLevel, out string userName, out LoginError error);
        #endregion

        #region public methods

        /// <summary>
        /// Login as temporary user (low rights)
        /// </summary>
        public abstract User LoginTemporary(string username, string response, out LoginError error);


        /// <summary>
        /// Initialize the service and prepare it for work
        /// </summary>
        public virtual void Initialize()
        {
            try
            {
                // The order matters. Subclasses must fill Permissions before the uniqueness check,
                // the SYSTEM role needs the checked permissions, and the SYSTEM user needs that
                // role.
                this.ProvidePermissions();
                this.InitializePermissionSystem();

                Role systemRole = this.CreateSystemRole();
                this.CreateSystemUser(systemRole);
                this.LoadExternAuthSettings();
            }
            catch (System.Exception ex)
            {
                LORRIVEX.Logging.ApplicationLogger.LogError("", ex);
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
        }
        /// <summary>
        /// Sets the temporary access and allows or forbids temporary access to rewoke the grant
        /// </summary>
        public void SetTemporaryAccess(bool active, string applicationReference)
        {
            this.AllowTemporaryAccess = active;
            // A blank or whitespace-only reference is replaced by a hex string built from the
            // hardware identification code.
            if (!string.IsNullOrWhiteSpace(applicationReference))
                this.TemporaryAccessApplicationReference = applicationReference;
            else
                this.TemporaryAccessApplicationReference = Functions.GetHexStringFromByteArray(OSFunctions.GetHardwareIdentificationCode(10));
        }
        public virtual User LoginExternal(string username, string password, out LoginError error)
        {
            User user = null;
            bool success = false;
            error = LoginError.NoError;
            try
            {
                using (PrincipalContext dc = ExternAuthHelper.CreateContext(this.ExternalAuthSettings))
                {
                    List<string> groups;
                    success = ExternAuthHelper.Logon(dc, username, password, out groups);

                    if (success)
                    {
                        user = new User();
                        user.UserName = username;
                        // Every external user gets this same id. Switching between two external
                        // users therefore does not count as a user change in the CurrentUser
                        // setter.
                        user.UserId = 100000000; // Use well known user number, this cannot be saved
                        user.IsExternalUser = true;

                        IList<Role> allRoles = this.GetRoles();

                        // the the first matching role for the group from the list (lowest level, so highest rights)
                        Role r = allRoles.OrderBy(x => x.Level).FirstOrDefault(x => groups.Contains(x.ExternalUserGroup));

                        if (r != null)
                        {
                            user.Role = r;
                            // Each successful external login appends this user to the Users list
                            // of the role object that GetRoles returned.
                            user.Role.Users.Add(user);
                        }

                        // When no group matched, the login is refused even though the credentials
                        // were accepted. The caller can tell this case apart through
                        // ExternNoGroupAssigned.
                        if (user.Role == null)
                        {
                            ApplicationLogger.LogError("The AD user could be found but he is not assigned to a role.");
                            user = null;
                            error = LoginError.ExternNoGroupAssigned;
                        }
                    }
                    else
                        error = LoginError.ExternFailed;
                }
            }
            catch (Exception ex)
            {
                LORRIVEX.Logging.ApplicationLogger.LogError("", ex);
                error = LoginError.ExternFailed;
                user = null;
            }


            return user;
        }

        public virtual bool Logout()
        {
            // Clearing the user goes through the setter, so PropertyChanged and
            // LoggedInUserChanged are raised. The result is always true.
            this.CurrentUser = null;
            return true;
        }


        public virtual string CalculatePasswordHash(string password)
        {
            string ret;
            // Null and empty passwords both hash the empty byte array, so they produce the same
            // hash.
            if (string.IsNullOrEmpty(password))
                ret = Functions.GetHexStringFromByteArray(SHA512.Create().ComputeHash(new byte[] { }));
            else
                ret = Functions.GetHexStringFromByteArray(SHA512.Create().ComputeHash(LegacyFunctions.LegacyGetByteArrayFromString(password, false)));

            return ret;
        }

        /// <summary>
        /// Returns a array containing two integer. Indices correspond to:
        /// 0 = Role Management
        /// 1 = User Management
        /// </summary>
        public virtual int[] GetSpecialPermissionIds()
        {
            int[] retVal = new int[2];
            PermissionInfo[] specialPermissions = this.GetSpecialPermissions();
            // The indices rely on GetSpecialPermissions returning role management first and user
            // management second. If an override returns fewer than two entries, both slots stay 0.
            if (specialPermissions != null && specialPermissions.Count() > 1)
            {
                retVal[0] = specialPermissions[0].UniquePermissionId;
                retVal[1] = specialPermissions[1].UniquePermissionId;
            }

            return retVal;
        }
        /// <summary>
        /// Calculates the next free User Id
        /// </summary>
        /// <returns>Next free User Id or -1 if no id could be found</returns>

        public virtual int GetNextFreeUserId()
        {
            int retVal = -1;
            try
            {
                IList<User> allUsers = this.GetUsers();
                if (allUsers != null)
                {
                    // The next id is one above the highest existing id, and gaps are not reused.
                    // For example, ids 1, 5 and 7 give 8. An empty list makes Max throw, which is
                    // caught, so -1 is returned.
                    retVal = allUsers.Max(x => x.UserId) + 1;
                }
            }
            catch (Exception ex)
            {
                LORRIVEX.Logging.ApplicationLogger.LogError("", ex);
            }

            return retVal;
        }
        public virtual int GetNextFreeRoleId()
        {
            int retVal = -1;
            try
            {
                IList<Role> allRoles = this.GetRoles();
                if (allRoles != null)
                    retVal = allRoles.Max(x => x.RoleId) + 1;
            }
            catch (Exception ex)
            {
                LORRIVEX.Logging.ApplicationLogger.LogError("", ex);
            }

            return retVal;
        }

        public virtual bool Acquire(IList<RequiredPermission> permissions)
        {
            PermissionInfo matchingPermissionInfo;
            bool acquired = true;
            bool? neededAccessBit;
            RolePermission rolePermission;
            List<RolePermission> rolePermissions;
            List<UserPermission> userPermissions;
            bool rolePermissionGranted;

            // With no user or no role, access is denied. With an empty permission list, the loop
            // never runs and the result is true.
            if (_loggedInUser == null || _loggedInUser.Role == null)
                acquired = false;
            else
            {
                foreach (RequiredPermission permission in permissions)
                {
                    // This lookup only finds permissions after Initialize has filled
                    // _availablePermissions. An unknown id ends the check with a denial.
                    matchingPermissionInfo = this.GetPermissionInfo(permission.UniquePermissionId);
                    if (matchingPermissionInfo == null)
                    {
                        ApplicationLogger.LogWarning(string.Format("Could not find permission for ApplicationId:{0}; Permission Id:{1}", permission.ApplicationId, permission.PermissionId));
                        acquired = false;
                        break;
                    }
                    // The role must hold exactly one entry for the permission. Both zero entries
                    // and duplicate entries lead to a denial.
                    rolePermissions = this.CurrentUser.Role.Permissions.Where(x => x.ReferredPermissionId == matchingPermissionInfo.UniquePermissionId).ToList();

                    if (rolePermissions.Count == 1)
                    {
                        // Role has the permission
                        rolePermission = rolePermissions[0];

                        // check the bits
                        rolePermissionGranted= (permission.AccessLevel & rolePermission.AccessLevel) == permission.AccessLevel;
                        userPermissions = this.CurrentUser.Permissions.Where(x => x.ReferredPermissionId == matchingPermissionInfo.UniquePermissionId).ToList();
                        // A single user-specific entry overrides the role for a single-flag
                        // request. The user's flag alone decides, so it can grant what the role
                        // lacks or deny what the role allows.
                        if (userPermissions.Count == 1)
                        {
                            switch (permission.AccessLevel)
                            {
                                case AccessControl.Read:
                                    neededAccessBit = userPermissions[0].HasReadAccess;
                                    break;
                                case AccessControl.Modify:
                                    neededAccessBit = userPermissions[0].HasModifyAccess;
                                    break;
                                case AccessControl.Create:
                                    neededAccessBit = userPermissions[0].HasCreateAccess;
                                    break;
                                case AccessControl.Execute:
                                    neededAccessBit = userPermissions[0].HasExecuteAccess;
                                    break;
                                case AccessControl.Grant:
                                    // Grant, and any combination of flags, has no per-user flag,
                                    // so the role result decides.
                                    neededAccessBit = null;
                                    break;
                                case AccessControl.Delete:
                                    neededAccessBit = userPermissions[0].HasDeleteAccess;
                                    break;
                                default:
                                    neededAccessBit = null;
                                    break;
                            }

                            if (neededAccessBit == null)
                            {
                                if (!rolePermissionGranted)
                                {
                                    acquired = false;
                                    break;
                                }
                            }
                            else
                                if (neededAccessBit.Value == false)
                                {
                                    acquired = false;
                                    break;
                                }
                        }
                        else
                        {
                            // No user permission found, standard permission check
                            if (!rolePermissionGranted)
                            {
                                acquired = false;
                                break;
                            }
                            else
                                continue;
                        }
                    }
                    else
                    {
                        acquired = false;
                        break;
                    }
                }
            }
            return acquired;
        }
        public virtual bool Acquire(User user, short applicationId, short permissionId, AccessControl accessLevel)
        {
            // The check starts from false. Unlike the list overload, a user entry can grant access
            // even when the role has no entry for the permission.
            bool acquired = false;
            if (user != null)
            {
                if (user.Role != null)
                {
                    try
                    {
                        List<RolePermission> roleMatch;
                        List<UserPermission> userMatch;
                        bool? exactMatch = null;

                        roleMatch = user.Role.Permissions.Where(x => x.ReferredPermissionId == AuthorizationHelper.CalcUniquePermission(applicationId, permissionId)).ToList();
                        if (roleMatch.Count == 1)
                        {
                            // satify the access level for role
                            acquired = (accessLevel & roleMatch[0].AccessLevel) == accessLevel;
                        }
                        userMatch = user.Permissions.Where(x => x.ReferredPermissionId == AuthorizationHelper.CalcUniquePermission(applicationId, permissionId)).ToList();
                        if (userMatch.Count == 1)
                        {
                            // There is no default branch, so combined flags and Grant leave
                            // exactMatch null and keep the role result.
                            switch (accessLevel)
                            {
                                case AccessControl.Read:
                                    exactMatch = userMatch[0].HasReadAccess;
                                    break;
                                case AccessControl.Modify:
                                    exactMatch = userMatch[0].HasModifyAccess;
                                    break;
                                case AccessControl.Create:
                                    exactMatch = userMatch[0].HasCreateAccess;
                                    break;
                                case AccessControl.Execute:
                                    exactMatch = userMatch[0].HasExecuteAccess;
                                    break;
                                case AccessControl.Grant:
                                    exactMatch = null;
                                    break;
                                case AccessControl.Delete:
                                    exactMatch = userMatch[0].HasDeleteAccess;
                                    break;
                            }

                            if (exactMatch.HasValue)
                                acquired = exactMatch.Value;
                        }
                    }
                    catch
                    {
                        ApplicationLogger.LogWarning("Failed to get permission in users role: " + permissionId);
                    }
                }
            }
            return acquired;
        }

        /// <summary>
        /// Checks if the currently logged in user has the specified right for the
        /// application / permission pair. If he doesn't have the permission rights in his rolePermission
        /// you still can grant him these rights when saving the rolePermission individually.
        /// </summary>
        /// <param name="applicationId">The application defining the permission</param>
        /// <param name="permissionId">The permission in the application as defined by the application itself</param>
        /// <param name="accessLevel">One or more bits set of the permissions that you are asking for e.g. Read|Write or Execute</param>
        /// <returns>True if the current logged in user has the required access else false</returns>
        public virtual bool Acquire(short applicationId, short permissionId, AccessControl accessLevel)
        {

            bool acquired = false;
            // _loggedInUser and CurrentUser read the same field, so the null checks here cover the
            // CurrentUser accesses below.
            if (_loggedInUser != null)
            {
                if (_loggedInUser.Role != null)
                {
                    try
                    {
                        List<RolePermission> roleMatch;
                        List<UserPermission> userMatch;
                        bool? exactMatch = null;

                        roleMatch = this.CurrentUser.Role.Permissions.Where(x => x.ReferredPermissionId == AuthorizationHelper.CalcUniquePermission(applicationId, permissionId)).ToList();
                        if (roleMatch.Count == 1)
                        {
                            // satify the access level for role
                            acquired = (accessLevel & roleMatch[0].AccessLevel) == accessLevel;
                        }
                        userMatch = this.CurrentUser.Permissions.Where(x => x.ReferredPermissionId == AuthorizationHelper.CalcUniquePermission(applicationId, permissionId)).ToList();
                        if (userMatch.Count == 1)
                        {
                            // Same rule as the user overload. A single user entry decides
                            // single-flag requests, and combined flags or Grant fall back to the
                            // role bits.
                            switch (accessLevel)
                            {
                                case AccessControl.Read:
                                    exactMatch = userMatch[0].HasReadAccess;
                                    break;
                                case AccessControl.Modify:
                                    exactMatch = userMatch[0].HasModifyAccess;
                                    break;
                                case AccessControl.Create:
                                    exactMatch = userMatch[0].HasCreateAccess;
                                    break;
                                case AccessControl.Execute:
                                    exactMatch = userMatch[0].HasExecuteAccess;
                                    break;
                                case AccessControl.Grant:
                                    exactMatch = null;
                                    break;
                                case AccessControl.Delete:
                                    exactMatch = userMatch[0].HasDeleteAccess;
                                    break;
                            }

                            if (exactMatch.HasValue)
                                acquired = exactMatch.Value;
                        }
                    }
                    catch
                    {
                        ApplicationLogger.LogWarning("Failed to get permission in users role: " + permissionId);
                    }
                }
            }
            return acquired;
        }
        #endregion

        #region properties
        /// <summary>
        /// Provides the permissions for the current application
        /// </summary>
        protected List<PermissionInfo> Permissions
        {
            get { return _permissions; }
        }
        /// <summary>
        /// Gives access to the currently logged in user.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                return _loggedInUser;
            }
            protected set
            {
                var oldUser = _loggedInUser;
                _loggedInUser = value;

                this.OnPropertyChanged("CurrentUser");

                // LoggedInUserChanged is raised whenever either side is null, even when both are
                // null, for example on a second Logout. Otherwise it is raised only when the
                // UserId differs, so replacing the user with another object that has the same id
                // raises only PropertyChanged.
                if (oldUser == null || value == null || oldUser.UserId != value.UserId)
                {
                    this.OnLoggedInUserChanged();
                }
            }
        }
        /// <summary>
        /// Provides a list of all available user names that are currently stored in the database
        /// </summary>
        public List<string> AvailableUserNames
        {
            get
            {
                List<string> retVal = new List<string>();

                IList<User> users = this.GetUsers();
                foreach (User user in users)
                    retVal.Add(user.UserName);
                return retVal;
            }
        }

        /// <summary>
        /// Indicates that a shutdown is required after login if the program is using security
        /// </summary>
        public bool ShutdownRequired { get; protected set; }
        public bool SecurePasswordRequired { get; set; }
        public int AutoLogoutTimeout { get; set; }
        public bool UseAutoLogout { get; set; }
        public bool AllowAutoLogout { get; set; }
        public bool AllowUsersModifyAutologout { get; set; }

        public bool AllowCardReaderLogin { get; set; }

        /// <summary>
        /// The SYSTEM user and SYSTEM role always use id 1, and CreateSystemUser refuses to run
        /// when that id is taken.
        /// </summary>
        public int SystemUserId { get { return 1; } }
        public int SystemRoleId { get { return 1; } }
        public string SystemUserPassword { get; set; }
        public short AuthorizationApplicationId { get { return 32767; } }
        public short RoleManagementPermissionId { get { return 1; } }
        public short UserManagementPermissionId { get { return 2; } }
        public int MaximumRoleHierarchyDepth { get { return 4; } }

        #region security related properties
        /// <summary>
        /// Gets the valid card reader type for this service.
        /// </summary>
        public string CardReaderType { get; protected set; }
        /// <summary>
        /// Gets the port name to connect to
        /// </summary>
        public string CardReaderPort { get; protected set; }
        /// <summary>
        /// Gets the serial number of the device
        /// </summary>
        public string CardReaderSerial { get; protected set; }
        /// <summary>
        /// Gets the Master key for the device
        /// </summary>
        public string CardReaderMasterKey { get; protected set; }
        public ExternAuthSettings ExternalAuthSettings
        {
            get
            {
                // The settings object is created on first read, so the getter never returns null,
                // even after the setter has assigned null.
                if (_externAuthSettings == null)
                    _externAuthSettings = new ExternAuthSettings();
                return _externAuthSettings;
            }
            protected set
            {
                _externAuthSettings = value;
            }
        }
        public bool AllowTemporaryAccess { get; private set; }
        public string TemporaryAccessApplicationReference { get; private set; }
        protected int LastCreatedChallenge { get; set; }
        #endregion
        #endregion


        public bool CheckForSystemDefaultPassword { get; set; }

        public virtual int GetTemporaryChallange()
        {

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                rng.GetBytes(buffer);
                // The challenge always has eight digits. The remainder is 0 to 89999998, so the
                // result runs from 10000000 to 99999998. For example, a random value of 90000000
                // leaves a remainder of 1 and gives 10000001. The top of the range stays well
                // below int.MaxValue, so the cast cannot overflow.
                LastCreatedChallenge = 10000000 + (int)(BitConverter.ToUInt32(buffer, 0) % 89999999u);
            }
            return LastCreatedChallenge;


        }

        protected bool CheckTemporaryAccess(string response)
        {
            // Only the challenge most recently stored by GetTemporaryChallange is checked, and
            // each new challenge replaces the previous one.
            string s = LastCreatedChallenge.ToString().LORRIVEXEncryptToHex();

            // Only the first 12 characters of the encrypted challenge are expected as the
            // response. A shorter result is compared in full.
            if (!string.IsNullOrWhiteSpace(s) && s.Length > 12)
                s = s.Substring(0, 12);


            // The comparison is an exact, case-sensitive string match. A null response returns
            // false.
            return s.Equals(response);
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
