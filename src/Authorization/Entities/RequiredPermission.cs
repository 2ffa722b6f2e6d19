using System;
using System.ComponentModel;

namespace LORRIVEX.Framework.Authorization.Entities
{
    /// <summary>
    /// Used in combination with <see cref="AuthorizationHelper.Authorize"/> function to define what permissions are required to use a certain
    /// function, and what the access level of that permission must be.
    /// </summary>
    [Serializable]
    public partial class RequiredPermission : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is left out of serialization, so listeners are not pulled into
        /// the serialized graph. After deserialization the event has no subscribers until they
        /// attach again.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
        private AccessControl _accessLevel;
        /// <summary>
        /// Both ids are set only by the constructor and have no setters, so UniquePermissionId
        /// stays the same for the object's lifetime and only AccessLevel raises change
        /// notifications.
        /// </summary>
        private short _permissionId;
        private short _applicationId;

        /// <summary>
        /// Gets or sets the required level of access.
        /// </summary>
        /// <value>The access level.</value>
        public AccessControl AccessLevel
        {
            get
            {
                return _accessLevel;
            } 
            set
            {
                // Assigning the current value again raises no PropertyChanged event.
                if (_accessLevel != value)
                {
                    _accessLevel = value;
                    OnPropertyChanged("AccessLevel");
                }
            }
        }

        /// <summary>
        /// Gets the application id.
        /// </summary>
        public short ApplicationId
        {
            get { return _applicationId; }
        }

        /// <summary>
        /// Gets the id of the permission required.
        /// </summary>
        /// <value>The permission id.</value>
        public short PermissionId
        {
            get
            {
                return _permissionId;
            }
        }

        /// <summary>
        /// Gets the unique value of this permission.
        /// </summary>
        /// <value>The unique value of this permission.</value>
        public int UniquePermissionId
        {
            get
            {
                // Recomputed from both ids on every read rather than stored.
                return AuthorizationHelper.CalcUniquePermission(_applicationId, _permissionId);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredPermission"/> class.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="permissionId">The id of the permission required.</param>
        /// <param name="accessLevel">The required permission level.</param>
        public RequiredPermission(short applicationId, short permissionId, AccessControl accessLevel)
        {
            _permissionId = permissionId;
            _accessLevel = accessLevel;
            _applicationId = applicationId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredPermission"/> class.
        /// </summary>
        /// <param name="applicationId">The unique id of the application.</param>
        /// <param name="permissionName">Name of the required permission.</param>
        /// <param name="accessLevel">The access level that is required to pass this permission check.</param>
        public RequiredPermission(short applicationId, Enum permissionName, AccessControl accessLevel) 
            :this(applicationId, Convert.ToInt16(permissionName), accessLevel)
        {
        }

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        
    }
}
