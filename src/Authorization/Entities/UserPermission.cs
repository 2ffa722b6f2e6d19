/*
 * Represents one user's override for a single permission id, with nullable flags where null means
 * "not set, defer to the role". The setters chain the implications between flags: Create or Delete
 * true forces Modify true, and Modify true forces Read true; Read false or null pushes the same
 * value to Modify, and Modify false or null pushes it to Create and Delete. Execute stands alone.
 * The chains always end because each setter acts only when its value actually changes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Xml.Serialization;
using LORRIVEX.Framework.Entities;
using LORRIVEX.Framework.Extensions;
using Newtonsoft.Json;
using NHibernate.Proxy;

#endregion

namespace LORRIVEX.Framework.Authorization.Entities
{
    /// <summary>
    /// Description of UserPermission.
    /// </summary>
    [Serializable]
    public class UserPermission:AuthorizationEntityBase
    {

        /// <summary>
        /// Creates an empty user permission
        /// </summary>
        public UserPermission():base()
        {
        }

        /// <summary>
        /// Default constructor for a user permission
        /// </summary>
        public UserPermission(PermissionInfo permissionInfo):base()
        {
            // Dereferences permissionInfo, so a null argument throws; only its UniquePermissionId
            // is kept, which becomes ReferredPermissionId.
            _permissionInfo = permissionInfo.UniquePermissionId;
        }

        #region PROPERTIES
        public virtual bool? HasReadAccess
        {
            get{ return _hasReadAccess; }
            set
            {
                if (_hasReadAccess != value)
                {
                    _hasReadAccess = value;
                    // Clearing Read cascades down the chain. With all flags true, setting false
                    // leaves Modify, Create and Delete false and Execute true, and the
                    // HasModifyAccess notification fires before the HasReadAccess one.
                    if(_hasReadAccess == false || !_hasReadAccess.HasValue)
                    {
                        //Remove all read access rights
                        HasModifyAccess = _hasReadAccess;
                    }
                    
                    OnPropertyChanged("HasReadAccess");
                }
            }
        }

        public virtual bool? HasModifyAccess
        {
            get{ return _hasModifyAccess; }
            set
            {
                if (_hasModifyAccess != value)
                {
                    _hasModifyAccess= value;
                    // Modify false does not touch Read, so Read can stay true while Modify, Create
                    // and Delete become false or null.
                    if(_hasModifyAccess == true)
                    {
                        //If modify, then read
                        HasReadAccess=true;
                    }
                    else
                    {
                        HasCreateAccess = value;
                        HasDeleteAccess = value;
                    }
                    OnPropertyChanged("HasModifyAccess");
                }
            }
        }

        public virtual bool? HasCreateAccess
        {
            get{ return _hasCreateAccess; }
            set
            {
                if (_hasCreateAccess != value)
                {
                    _hasCreateAccess = value;
                    // For example, from all null, setting Create true also sets Modify and Read
                    // true, and their notifications fire before HasCreateAccess.
                    if(_hasCreateAccess == true)
                    {
                        //Create implies modify
                        HasModifyAccess = true;
                    }
                    OnPropertyChanged("HasCreateAccess");
                }
            }
        }

        public virtual bool? HasDeleteAccess
        {
            get{ return _hasDeleteAccess; }
            set
            {
                if (_hasDeleteAccess != value)
                {
                    _hasDeleteAccess = value;
                    if(_hasDeleteAccess == true)
                    {
                        //Delete implies modify
                        HasModifyAccess = true;
                    }
                    OnPropertyChanged("HasDeleteAccess");
                }
            }
        }

        /// <summary>
        /// Has no cascade in either direction, so Execute is independent of Read and Modify.
        /// </summary>
        public virtual bool? HasExecuteAccess
        {
            get{ return _hasExecutionAccess; }
            set
            {
                if (_hasExecutionAccess != value)
                {
                    _hasExecutionAccess = value;
                    OnPropertyChanged("HasExecuteAccess");
                }
            }
        }

        public virtual int ReferredPermissionId
        {
            get { return _permissionInfo; }
            set
            {
                if (_permissionInfo != value)
                {
                    _permissionInfo = value;
                    OnPropertyChanged("ReferredPermissionId");
                }
            }
        }

        /// <summary>
        /// The owner back-reference is excluded from XML and JSON, so a serialized permission does
        /// not carry its user along.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public virtual User User
        {
            get{ return _user; }
            set
            {
                if (_user != value)
                {
                    _user = value;
                    OnPropertyChanged("User");
                }
            }
        }
        
        #endregion
        
        #region FIELDS
        
        /// <summary>
        /// Holds the referred permission id as a plain int, not a PermissionInfo object.
        /// </summary>
        private int _permissionInfo;
        private User _user;
        private bool? _hasReadAccess;
        private bool? _hasCreateAccess;
        private bool? _hasDeleteAccess;
        private bool? _hasModifyAccess;
        private bool? _hasExecutionAccess;

        #endregion

    }
}
