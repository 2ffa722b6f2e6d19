/*
 * Lists the outcomes of a login attempt, with NoError first at value zero, followed by unknown
 * user, bad password, external failures and logins not supported server-side.
 */
#region Using Directives

#endregion

namespace LORRIVEX.Framework.Authorization.Entities
{
    /// <summary>
    /// Description of LoginError.
    /// </summary>
    public enum LoginError
    {
        NoError,
        UserNotFound,
        PasswordInvalid,
        UserOrPasswordInvalid,
        ExternFailed,
        ExternNoGroupAssigned,
        NotSupportedServerSide,
    }
}
