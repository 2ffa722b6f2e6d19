#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using LORRIVEX.Framework.Entities;

#endregion

namespace LORRIVEX.Framework.Authorization.Entities
{
    /// <summary>
    /// Description of PermissionInfo.
    /// </summary>
    public class PermissionInfo:BaseEntityBase
    {
        /// <summary>
        /// By default every level except Grant can be granted; DefaultAccessLevel starts at None.
        /// </summary>
        public PermissionInfo()
        {
            GrantableAccessControl = AccessControl.Read | AccessControl.Modify | AccessControl.Create | AccessControl.Execute | AccessControl.Delete;
        }

        #region PROPERTIES

        /// <summary>
        /// Permission lookups in User match on this id.
        /// </summary>
        public Int32 UniquePermissionId { get; set; }

        /// <summary>
        /// optional parameter to add permissions
        /// </summary>
        public Int32? UniqueParentPermissionId { get; set; }

        /// <summary>
        /// Related process id
        /// </summary>
        public Int16? ProcessId { get; set; }

        public string Caption { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Default permission level if permission is not defined explicitly for role or user. All combinations allowed.
        /// </summary>
        public AccessControl DefaultAccessLevel { get; set; }


        public List<PermissionInfo> SubPermissions { get; set; }

        /// <summary>
        /// Bitwise set of levels that may be handed out for this permission.
        /// </summary>
        public AccessControl GrantableAccessControl { get; set; }

        [XmlIgnore]
        public string Icon { get; set; }
        #endregion
    }
}
