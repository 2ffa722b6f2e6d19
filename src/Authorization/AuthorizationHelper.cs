/*
 * Packs application and permission ids into one int: ids 2 and 5 give 65539.
 */
namespace LORRIVEX.Framework.Authorization
{
    public class AuthorizationHelper
    {
        public static int CalcUniquePermission(short applicationId, short permissionId)
        {
            return (applicationId * 32767) + permissionId;
        }
    }
}
