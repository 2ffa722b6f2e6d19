using System.Collections.Generic;
using LORRIVEX.Framework.Authorization.Entities;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class RoleTests
    {
        [Fact]
        public void GrantedLevelIsReadBack()
        {
            var app = new SoftwareApplication("App", 2);
            var permission = new PermissionInfo(app) { PermissionId = 5 };
            var available = new List<PermissionInfo> { permission };
            var role = new Role();

            role.SetPermissionLevel(available, permission.UniquePermissionId, AccessControl.Modify, true);

            Assert.True(role.GetPermissionLevel(available, permission.UniquePermissionId, AccessControl.Read | AccessControl.Modify));
        }
    }
}
