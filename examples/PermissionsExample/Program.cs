/*
 * Builds an in-memory permission setup and prints, for each of the application's permissions,
 * which access levels the user ends up with. The permissions are registered with the application
 * first. Roles then grant levels on them, and the clerk role is placed under the manager role. The
 * user's own flags are set last. The print loop asks the user about each of five levels and labels
 * every level that did not come from the role.
 */
using System;
using System.Collections.Generic;
using LORRIVEX.Framework.Authorization.Entities;

namespace PermissionsExample
{
    /// <summary>
    /// Sets up an application with a few permissions, a role under a parent role and a user with
    /// overrides, then prints what the user may do.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var application = new SoftwareApplication("Sales", 1);
            var orders = new PermissionInfo(application) { PermissionId = 1, PermissionName = "Orders" };
            var invoices = new PermissionInfo(application) { PermissionId = 2, PermissionName = "Invoices", DefaultAccessLevel = AccessControl.None };
            // Export is an execution permission and starts with no default access.
            var export = new PermissionInfo(application) { PermissionId = 3, PermissionName = "Export", ExecutionPermission = true, DefaultAccessLevel = AccessControl.None };
            application.AddPermission(orders);
            application.AddPermission(invoices);
            application.AddPermission(export);
            // This one list is passed, together with a unique permission id, to every
            // SetPermissionLevel and GetPermissionLevel call below.
            IList<PermissionInfo> available = application.Permissions;

            var manager = new Role { RoleId = 2, RoleName = "Manager" };
            manager.AddPermission(orders, AccessControl.FullAccess);
            manager.AddPermission(invoices, AccessControl.Read | AccessControl.Modify);
            manager.AddPermission(export, AccessControl.Execute);

            // The clerk's role sits under the manager's, which caps its levels.
            var clerk = new Role { RoleId = 3, RoleName = "Clerk" };
            clerk.AddPermission(orders, AccessControl.FullAccess);
            clerk.AddPermission(invoices, AccessControl.FullAccess);
            clerk.ParentRole = manager;

            // The user's own flags override the role: export granted, deleting orders revoked.
            var user = new User { UserId = 10, UserName = "jdoe", Role = clerk };
            user.SetPermissionLevel(available, export.UniquePermissionId, AccessControl.Execute, true);
            user.SetPermissionLevel(available, orders.UniquePermissionId, AccessControl.Delete, false);

            Console.WriteLine("{0} ({1}, under {2}) may:", user.DisplayName, clerk.RoleName, clerk.ParentRole.RoleName);
            foreach (PermissionInfo permission in available)
            {
                var allowed = new List<string>();
                // Only these five single levels are asked about, one at a time; combined values
                // such as FullAccess are never passed.
                foreach (AccessControl level in new[] { AccessControl.Read, AccessControl.Modify, AccessControl.Create, AccessControl.Delete, AccessControl.Execute })
                {
                    bool fromRole;
                    // The out flag decides the label: when it is false, the level's name gets
                    // "(user)" appended.
                    if (user.GetPermissionLevel(available, permission.UniquePermissionId, level, out fromRole))
                        allowed.Add(fromRole ? level.ToString() : level + " (user)");
                }
                // A permission with no granted level prints "nothing" instead of an empty list.
                Console.WriteLine("  {0}: {1}", permission.PermissionName, allowed.Count > 0 ? string.Join(", ", allowed) : "nothing");
            }
        }
    }
}
