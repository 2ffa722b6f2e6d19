#region Using Directives

using System;
using System.Collections.Generic;
using LORRIVEX.Framework.Authorization.Entities;

#endregion

namespace LORRIVEX.Framework.Authorization.Services
{
    /// <summary>
    /// The authorization service can be used to query and set permissions for the authorization module
    /// </summary>
    public interface IAuthorizationService
    {
        /// <summary>
        /// LoggedInUserChanged marks a switch of identity; LoggedInUserDetailsChanged marks edits
        /// to the same user's properties.
        /// </summary>
        event EventHandler LoggedInUserChanged; // Fired when a different user is logged in / logged out
        event EventHandler LoggedInUserDetailsChanged; // Fired when the properties of the current user change (displayname, password...)

        User CurrentUser { get; }
        List<string> AvailableUserNames { get; }

        bool SecurePasswordRequired { get; set; }
        bool ShutdownRequired { get; }

        int AutoLogoutTimeout { get; set; }
        bool UseAutoLogout { get; set; }
        
        bool AllowAutoLogout { get; set; }
        bool AllowUsersModifyAutologout { get; set; }
        bool AllowCardReaderLogin { get; set; }

        int SystemUserId { get; }
        int SystemRoleId { get; }
        string SystemUserPassword { get; set; }
        short AuthorizationApplicationId { get; }
        short RoleManagementPermissionId { get; }
        short UserManagementPermissionId { get; }
        int MaximumRoleHierarchyDepth { get; }

        string CardReaderType { get; }
        string CardReaderPort { get; }
        string CardReaderSerial { get; }
        string CardReaderMasterKey { get; }
        ExternAuthSettings ExternalAuthSettings { get; }

        bool AllowTemporaryAccess { get; }

        string TemporaryAccessApplicationReference { get; }

        bool CheckForSystemDefaultPassword { get; set; }

        /// <summary>
        /// Set a temporary access for the given process reference
        /// </summary>
        /// <param name="active"></param>
        /// <param name="applicationReference"></param>
        void SetTemporaryAccess(bool active, string applicationReference);
        /// <summary>
        /// Issues the challenge that LoginTemporary expects a response to.
        /// </summary>
        int GetTemporaryChallange();
        void Initialize();

        /// <summary>
        /// The passed role is given alongside the name, so a check on an existing role can leave
        /// out that role's own entry.
        /// </summary>
        bool IsRolenameFree(string rolename, Entities.Role role);
        /// <summary>
        /// The passed user is given alongside the name, so a check on an existing user can leave
        /// out that user's own entry.
        /// </summary>
        bool IsUsernameFree(string username, User user);
        bool IsCardUIDFree(string cardUID, User user);

        bool IsUserIdFree(int userId, User user);
        bool IsRoleIdFree(int roleId, Role role);
        /// <summary>
        /// Login a user
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        User Login(string username, string password, out LoginError error);

        /// <summary>
        /// Login a user with a temporary response
        /// </summary>
        /// <param name="username"></param>
        /// <param name="response"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        User LoginTemporary(string username, string response, out LoginError error);

        /// <summary>
        /// Login a user using his cardUID
        /// </summary>
        /// <param name="cardUID"></param>
        /// <returns></returns>
        User LoginWithCard(string cardUID);

        /// <summary>
        /// Logout the current user
        /// </summary>
        /// <returns></returns>
        bool Logout();


        #region USER OPERATIONS
        bool SaveUser(User user);
        User GetUser(string username);
        Entities.Role GetRole(string rolename);

        IList<User> GetUsers();

        bool DeleteUser(int userId);

        /// <summary>
        /// ChangePassword takes hashes, so callers hash both passwords with this method first.
        /// </summary>
        string CalculatePasswordHash(string password);
        #endregion

        #region ROLE OPERATIONS
        IList<Entities.PermissionInfo> GetAvailablePermissions();

        IList<Entities.Role> GetRoles();

        bool SaveRole(Entities.Role role);

        /// <summary>
        /// newRoleId is nullable, so a role can be deleted without naming a replacement role.
        /// </summary>
        bool DeleteRole(int roleId, int? newRoleId);

        int GetNextFreeUserId();

        int GetNextFreeRoleId();
        #endregion

        #region CREATORS
       
        /// <summary>
        /// Create a complete New User, ready to be used without any restrictions to be saved
        /// </summary>
        /// <returns></returns>
        User CreateUser();

        /// <summary>
        /// Create a complete New Role, ready to be used without any restrictions to be saved
        /// </summary>
        /// <returns></returns>
        Entities.Role CreateRole();
        #endregion

        Entities.Role GetSystemRole();


        #region PERMISSIONS

        /// <summary>
        /// The list form takes RequiredPermission entries, each carrying an IsAcquired flag next to
        /// its ids and level.
        /// </summary>
        bool Acquire(IList<RequiredPermission> permissions);
        bool Acquire(short applicationId, short permissionId, AccessControl accessLevel);
        /// <summary>
        /// User.CanBeHandledByCurrentUser reads index 1 of this array, so it must hold at least two
        /// ids.
        /// </summary>
        int[] GetSpecialPermissionIds();
        #endregion

        #region EXTERNAL SYSTEMS

        bool SaveExternalAuthSettings();
        #endregion

        ///<summary>
        ///This method checks whether a given user has Acquire-permission for the given application and permission id-
        /// 
        ///This method can be used to check if a user has admin-rights without actually aquiring them using the cureent user.
        ///</summary>
        bool CheckUserPermission(string userName, string password, short applicationId, short permissionId, AccessControl accessLevel, out LoginError error);

        /// <summary>
        /// The card variant reports the matched user name through userName.
        /// </summary>
        bool CheckUserPermission(string cardUID, short applicationId, short permissionId, AccessControl accessLevel, out string userName, out LoginError error);

        /// <summary>
        /// This method allows to change the password of a user.
        /// </summary>
        /// <param name="username"></param>
        /// <param name="oldPasswordHash"></param>
        /// <param name="newPasswordHash"></param>
        /// <returns></returns>
        bool ChangePassword(string username, string oldPasswordHash, string newPasswordHash);

    }
}
