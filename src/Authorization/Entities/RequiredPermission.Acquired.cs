/*
 * Adds a settable IsAcquired flag to the RequiredPermission class.
 */
using LORRIVEX.Framework.Entities;

namespace LORRIVEX.Framework.Authorization.Entities
{
    public partial class RequiredPermission
    {
        public bool IsAcquired { get; set; }
    }
}
