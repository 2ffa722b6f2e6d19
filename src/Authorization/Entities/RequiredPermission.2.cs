using LORRIVEX.Framework.Entities;

namespace LORRIVEX.Framework.Authorization.Entities
{
    public class RequiredPermission
    {
        public short ApplicationId { get; set; }
        public short PermissionId { get; set; }
        public AccessControl AccessLevel { get; set; }
        /// <summary>
        /// Records whether this requirement has been acquired.
        /// </summary>
        public bool IsAcquired { get; set; }
    }
}
