/*
 * A flag set of access levels, one bit each, combined with bitwise OR and tested with AND;
 * FullAccess is Read, Modify, Create and Delete (0x27), leaving out Execute and Grant.
 */
#region Using Directives

using System;
using LORRIVEX.Framework.Entities;
using Newtonsoft.Json;

#endregion

namespace LORRIVEX.Framework.Authorization.Entities
{
    /// <summary>
    /// Description of AccessControl.
    /// </summary>
    [Serializable, Flags]
    public enum AccessControl : byte
    {
        None      = 0x00,
        Read      = 0x01,
        Modify    = 0x02,
        Create    = 0x04,
        FullAccess = Read | Modify | Create | Delete,
        Execute   = 0x08,
        Grant     = 0x10,
        Delete    = 0x20
    }
}
