using LORRIVEX.Framework.Extensions;
using LORRIVEX.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// A class for handling roles where a role has permissions and users
	/// </summary>
	[Serializable]
	public class Role : AuthorizationEntityBase
	{
		#region Properties

		/// <summary>
		/// Gets or sets the level wher a readonly role is 0 and a read/write role is greater equal 1
		/// </summary>
		/// <value>
		/// The level.
		/// </value>
		public virtual int Level
		{
			get { return _level; }
			set
			{
				if (_level != value)
				{
					_level = value;
					OnPropertyChanged("Level");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the parent role (e.g. Supervisor for Secretary) which role do not get role and user permissions
		/// </summary>
		public virtual Role ParentRole
		{
			get { return _parentRole; }
			set
			{
				if (_parentRole != value)
				{
					_parentRole = value;
					GetMaximumPermissionsFromParent();
					OnPropertyChanged("ParentRole");
				}
			}
		}

		/// <summary>
		///List of all Users with this role
		/// </summary>
		[XmlIgnore, JsonIgnore]
		public virtual IList<User> Users
		{
			get { return _users; }
			set
			{
				if (_users != value)
				{
					_users = value;
					OnPropertyChanged("Users");
				}
			}
		}

		/// <summary>
		///List of permissions
		/// </summary>
		[JsonProperty(TypeNameHandling = TypeNameHandling.None)] // Important
		public virtual IList<RolePermission> Permissions
		{
			get { return _permissions; }
			set
			{
				if (_permissions != value)
				{
					_permissions = value;
					OnPropertyChanged("Permissions");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the Role ID
		/// </summary>
		public virtual int RoleId
		{
			get { return _roleId; }
			set
			{
				if (_roleId != value)
				{
					_roleId = value;
					OnPropertyChanged("RoleId");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the role name
		/// </summary>
		public virtual string RoleName
		{
			get { return _roleName; }
			set
			{
				if (_roleName != value)
				{
					_roleName = value;
					OnPropertyChanged("RoleName");
				}
			}
		}

		/// <summary>
		/// Gets/Sets thie role description
		/// </summary>
		public virtual string Description
		{
			get { return _description; }
			set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// Liefert oder setzt den zugehörigen Berechtigungsgruppeneintrag aus Active Directory
		/// </summary>
		public virtual string ExternalUserGroup
		{
			get
			{
				return _externalUserGroup;
			}
			set
			{
				if (_externalUserGroup != value)
				{
					_externalUserGroup = value;
					OnPropertyChanged("ExternalUserGroup");
				}
			}
		}
		#endregion Properties

		#region Public and Private Members

		public Role()
		{
			_permissions = new List<RolePermission>();
			_users = new List<User>();
		}

		/// <summary>
		/// Setzt alle fehlenden Rechte auf die maximal erlaubten des gesetzten Vorgesetzten
		/// </summary>
        /// <param name="role">The permission info from parent role which was cloned and not attached
        /// to a context.
        /// </param>
		public virtual void SetMaximumPermissions(Role role)
		{
			// Each access level is ANDed with the parent's level for the same permission, so it
			// can only lose flags. For example, Read|Modify capped by Read gives Read. Permissions
			// the parent lacks, or holds more than once, stay unchanged.
			foreach (RolePermission permission in Permissions)
			{
				var found = role.Permissions.Where(x => x.ReferredPermissionId == permission.ReferredPermissionId).ToList();
				if (found.Count == 1)
				{
					permission.AccessLevel = permission.AccessLevel & found[0].AccessLevel;
				}
			}
		}

		/// <summary>
		/// Returns true if this role has the given permission
		/// </summary>
		/// <param name="permissionInfo">The permission</param>
		/// <returns><c>true</c> if role has the given permission; otherwise <c>false</c></returns>
		public virtual bool HasPermission(PermissionInfo permissionInfo)
		{
			var result = false;

			if (permissionInfo != null)
			{
				result = HasPermission(permissionInfo.UniquePermissionId);
			}
			return result;
		}

		/// <summary>
		/// Returns true if this role has the given permission.
		/// </summary>
		/// <param name="permissionId">The unique permission id.</param>
		/// <returns></returns>
		public virtual bool HasPermission(int permissionId)
		{
			// Compares against UniquePermissionId values, because RolePermission stores the unique
			// id.
			return _permissions.Any(p => p.ReferredPermissionId == permissionId);
		}

		/// <summary>
		/// Fügt dieser Rolle eine Berechtigung hinzu
		/// </summary>
		/// <param name="permissionInfo">Die gewüschte berechtigung</param>
		/// <param name="accessLevel">Die Zugriffsstufe</param>
		public virtual RolePermission AddPermission(PermissionInfo permissionInfo, AccessControl accessLevel)
		{
			RolePermission permission;

			// For an existing entry only the level is overwritten; a new entry is appended.
			if (HasPermission(permissionInfo))
			{
				permission = GetPermission(permissionInfo);
				permission.AccessLevel = accessLevel;
			}
			else
			{
				permission = new RolePermission(permissionInfo, accessLevel);
				_permissions.Add(permission);
			}

			if (!permissionInfo.Permissions.Contains(permission))
				permissionInfo.Permissions.Add(permission);
			return permission;
		}

		/// <summary>
		/// Gets the permission level for the given permission and the current user
		/// </summary>
        /// <param name="availablePermissions">List of all possible permissions</param>
		/// <param name="permissionId">The unique permission id.</param>
		/// <returns>The access control for the permission/user</returns>
		public virtual AccessControl GetPermissionLevel(IList<PermissionInfo> availablePermissions, int permissionId)
		{
			AccessControl result = AccessControl.None;
			// Role entries and the fallback default are both matched by unique id. If neither
			// gives exactly one match, the result is None.
			if (Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList().Count == 1)
			{
				result = Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList()[0].AccessLevel;
			}
			else if (availablePermissions.Where(x => x.UniquePermissionId == permissionId).ToList().Count == 1)
			{
				result = availablePermissions.Where(x => x.UniquePermissionId == permissionId).ToList()[0].DefaultAccessLevel;
			}
			return result;
		}

		/// <summary>
		/// Liefert die gewünschte Berechtigung falls vorhanden
		/// </summary>
		/// <param name="permissionInfo">Die gewünschte Berechtigung</param>
		/// <returns>Die Berechtigung falls vorhanden; ansonsten NULL</returns>
		public virtual RolePermission GetPermission(PermissionInfo permissionInfo)
		{
			RolePermission result = null;

			if (HasPermission(permissionInfo))
			{
				result = _permissions.First(p => p.ReferredPermissionId == permissionInfo.UniquePermissionId);
			}
			return result;
		}

		/// <summary>
		/// Liefert die gewünschte Berechtigung falls vorhanden
		/// </summary>
        /// <param name="permissionId">Die gewünschte Berechtigungs-ID</param>
		/// <returns>Die Berechtigung falls vorhanden; ansonsten NULL</returns>
		public virtual RolePermission GetPermission(int permissionId)
		{
			RolePermission result = null;

			if (HasPermission(permissionId))
			{
				result = _permissions.First(p => p.ReferredPermissionId == permissionId);
			}
			return result;
		}

		/// <summary>
		/// Erntfernt die gewünschte Berechtigung der Rolle
		/// </summary>
		/// <param name="permissionInfo">Die gewünschte Berechtigung</param>
		/// <returns>                     
		///   <c>true</c> falls die Berechtigung erfolgreich entfernt wurde; ansonsten <c>false</c>
		/// </returns>
		public virtual bool RemovePermission(PermissionInfo permissionInfo)
		{
			bool result = false;

			if (HasPermission(permissionInfo))
			{
				RolePermission permission = GetPermission(permissionInfo);

				permissionInfo.Permissions.Remove(permission);
				_permissions.Remove(permission);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Kopiert alle Daten aus der übergebenen Rolle in diese
		/// </summary>
		/// <param name="source">The source role</param>
		public virtual void UpdateData(Role source)
		{
			// Copying a role onto itself would change nothing.
			if (this == source)
				return;

			if (Description != source.Description)
			{
				Description = source.Description;
			}

			if (RoleName != source.RoleName)
			{
				RoleName = source.RoleName;
			}

			if (RoleId != source.RoleId)
			{
				RoleId = source.RoleId;
			}

			// Assigning the parent runs GetMaximumPermissionsFromParent on the current
			// permissions, before the permissions are synchronized below.
			if (ParentRole != source.ParentRole)
			{
				ParentRole = source.ParentRole;
			}

			if (Level != source.Level)
			{
				Level = source.Level;
			}

			if (ExternalUserGroup != source.ExternalUserGroup)
			{
				ExternalUserGroup = source.ExternalUserGroup;
			}

			// Walks backwards so RemoveAt does not shift entries that are still to be visited.
			// Entries with no single match in the source are dropped.
			for (int index = Permissions.Count - 1; index >= 0; --index)
			{
				var found = source.Permissions.Where(x => x.ReferredPermissionId == Permissions[index].ReferredPermissionId).ToList();

				if (found.Count() == 1)
				{
					Permissions[index].AccessLevel = found[0].AccessLevel;
				}
				else
				{
					Permissions.RemoveAt(index);
				}
			}

			for (int index = 0; index < source.Permissions.Count; index++)
			{
				var found = Permissions.Where(x => x.ReferredPermissionId == source.Permissions[index].ReferredPermissionId).ToList();
				if (found.Count == 0)
				{
					// Source entries are moved over by reference rather than copied, and their
					// Role is changed to this role, so the source role and this role share the
					// objects afterwards.
					Permissions.Add(source.Permissions[index]);
					source.Permissions[index].Role = this;
				}
			}
		}

		/// <summary>
		/// Walks up the parent chain; a role is not its own child, nor a child of a null role
		/// (administrator). A cycle in the parents would loop forever.
		/// </summary>
		public virtual bool IsChildOf(Role role)
		{
			bool result = false;

			Role par = ParentRole;

			while (par != null && role != null)
			{
				if (par.RoleId == role.RoleId)
				{
					result = true;
					break;
				}
				else
				{
					if (par.ParentRole != null)
					{
						par = par.ParentRole;
					}
					else
					{
						result = false;
						break;
					}
				}
			}

			return result;
		}

		public virtual bool IsChildOfOrSelt(Role role)
		{
			bool result = false;

			if (role.RoleId == RoleId)
			{
				result = true;
			}
			else
			{
				result = IsChildOf(role);
			}
			return result;
		}

		/// <summary>
		/// Liefert die angefragte Berechtigungszugriffsrecht dieses Users/Rolle
		/// </summary>
        /// <param name="availablePermissions">List of all possible permissions.</param>
		/// <param name="permissionId">Die gewünschte Berechtigung</param>
		/// <param name="accessLevel">Die gewünschte Zugriffsstufe</param>
		/// <returns>
		///   <c>true</c> falls der Zugriff gewährt werden kann; ansonsten <c>false</c>
		/// </returns>
		public virtual bool GetPermissionLevel(IList<PermissionInfo> availablePermissions, int permissionId, AccessControl accessLevel)
		{           
			bool result = false;

			// Exactly one matching definition is required; none or duplicates log a warning and
			// deny access.
			IList<PermissionInfo> availableInfos = availablePermissions.Where(x => x.UniquePermissionId == permissionId).ToList();

			if (availableInfos.Count != 1)
			{
				ApplicationLogger.LogWarning("No permission found with id: " + permissionId);
				result = false;
			}
			else
			{
				IList<RolePermission> rolePerms = Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();

				RolePermission perm;
				AccessControl level;

				if (rolePerms.Count == 1)
				{
					perm = rolePerms[0];
					level = perm.AccessLevel;
				}
				else
				{
					perm = null;
					level = availableInfos[0].DefaultAccessLevel;
				}

				// All requested flags must be present. For example, holding Read|Modify satisfies
				// a request for Modify but not one for Modify|Create.
				result = (level & accessLevel) == accessLevel;
			}

			return result;
		}

		/// <summary>
		/// Liefert die angefragte Berechtigungszugriffsrecht dieses Users/Rolle
		/// </summary>
        /// <param name="availablePermissions">List of all possible permissions.</param>
		/// <param name="permissionId">Die gewünschte Berechtigung</param>
		/// <param name="accessLevel">Die gewünschte Zugriffsstufe</param>
		/// <param name="permissionGranted">if set to <c>true</c> permission will be granted; otherwise permission will be revoked.</param>
		public virtual void SetPermissionLevel(IList<PermissionInfo> availablePermissions, int permissionId, AccessControl accessLevel, bool permissionGranted)
		{
			IList<PermissionInfo> availableInfos = availablePermissions.Where(x => x.UniquePermissionId == permissionId).ToList();
			RolePermission perm;
			AccessControl level;

			if (availableInfos.Count != 1)
			{
				ApplicationLogger.LogWarning("No permission found with id: " + permissionId);
				return;
			}

			IList<RolePermission> rolePerms = Permissions.Where(x => x.ReferredPermissionId == permissionId).ToList();

			if (rolePerms.Count == 1)
			{
				perm = rolePerms[0];
				level = perm.AccessLevel;
			}
			else
			{
				perm = null;
				level = availableInfos[0].DefaultAccessLevel;
			}

			if (permissionGranted)
			{
				// Granting a data level also grants the levels below it; for example, Delete adds
				// Read and Modify but not Create. Execute and Grant are independent. Combined flag
				// values match no case and change nothing.
				switch (accessLevel)
				{
					case AccessControl.Read:
						level |= AccessControl.Read;
						break;

					case AccessControl.Modify:
						level |= AccessControl.Read | AccessControl.Modify;
						break;

					case AccessControl.Create:
						level |= AccessControl.Read | AccessControl.Modify | AccessControl.Create;
						break;

					case AccessControl.Delete:
						level |= AccessControl.Read | AccessControl.Modify | AccessControl.Delete;
						break;

					case AccessControl.Execute:
						level |= AccessControl.Execute;
						break;

					case AccessControl.Grant:
						level |= AccessControl.Grant;
						break;
				}
			}
			else
			{
				// Revoking a data level also removes the levels that depend on it; for example,
				// revoking Read removes all four data levels.
				switch (accessLevel)
				{
					case AccessControl.Read:
						level &= ~(AccessControl.Read | AccessControl.Modify | AccessControl.Create | AccessControl.Delete);
						break;

					case AccessControl.Modify:
						level &= ~(AccessControl.Modify | AccessControl.Create | AccessControl.Delete);
						break;

					case AccessControl.Create:
						level &= ~AccessControl.Create;
						break;

					case AccessControl.Delete:
						level &= ~AccessControl.Delete;
						break;

					case AccessControl.Execute:
						level &= ~AccessControl.Execute;
						break;

					case AccessControl.Grant:
						level &= ~AccessControl.Grant;
						break;
				}
			}

			if (perm == null)
			{
				// Only when no entry existed is one created from the default level; the computed
				// level is assigned just below.
				perm = new RolePermission(availableInfos[0], availableInfos[0].DefaultAccessLevel);
				Permissions.Add(perm);
			}

			perm.AccessLevel = level;
		}

		/// <summary>
		/// Determines whether the given user can change this role or not.
		/// </summary>
        /// <param name="availablePermissions">List of all possible permissions.</param>
		/// <param name="currentUser">The current user, which tries to change this role. (Null means 'Anonymous')</param>
        /// <param name="specialPermissionIds">The unique special role permission identifier list</param>
		/// <returns>
		///   <c>True</c> if [can change role] [the specified role]; otherwise, <c>False</c>.
		/// </returns>
		public virtual bool CanBeHandledByCurrentUser(IList<PermissionInfo> availablePermissions, User currentUser, int[] specialPermissionIds)
		{
			bool result = true;

			// Roles below the user's own role can always be handled. Other roles need Modify on
			// the first special permission. An anonymous user is refused without touching the
			// array, which otherwise must not be empty.
			if (currentUser == null || !IsChildOf(currentUser.Role))
			{
				bool control;
				if (currentUser == null || !currentUser.GetPermissionLevel(availablePermissions, specialPermissionIds[0], AccessControl.Modify, out control))
				{
					result = false;
				}
			}

			return result;
		}

		private void GetMaximumPermissionsFromParent()
		{
			if (ParentRole != null)
			{
				foreach (RolePermission permission in _permissions)
				{
					// The byte cast assumes AccessControl fits in eight bits; higher flags would
					// be lost.
					byte level = (byte)permission.AccessLevel;
					RolePermission parentPermission = ParentRole.GetPermission(permission.ReferredPermissionId);
					if (parentPermission != null)
					{
						byte parentLevel = (byte)parentPermission.AccessLevel;
						level &= parentLevel;
						permission.AccessLevel = (AccessControl)level;
					}
				}
			}
		}
        #endregion Public and Private Members

        #region Private Members
        private int _roleId;

		private string _roleName;

		private string _description;

		private IList<RolePermission> _permissions;

		private IList<User> _users;

		private Role _parentRole;

		private int _level;

		private string _externalUserGroup;
		#endregion Private Members
	}
}
