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
    public partial class PermissionInfo
    {
        #region PROPERTIES

        /// <summary>
        /// optional parameter to add permissions
        /// </summary>
        public Int32? UniqueParentPermissionId { get; set; }

        /// <summary>
        /// Related process id
        /// </summary>
        public Int16? ProcessId { get; set; }

        public string Caption { get; set; }

        public List<PermissionInfo> SubPermissions { get; set; }

        /// <summary>
        /// Bitwise set of levels that may be handed out for this permission. By default every
        /// level except Grant can be granted.
        /// </summary>
        public AccessControl GrantableAccessControl { get; set; } = AccessControl.Read | AccessControl.Modify | AccessControl.Create | AccessControl.Execute | AccessControl.Delete;

        [XmlIgnore]
        public string Icon { get; set; }
        #endregion
    }
}
