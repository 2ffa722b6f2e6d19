using LORRIVEX.Framework.Extensions;
using System;
using System.Xml.Serialization;

namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// A role based permission
	/// </summary>
	[Serializable]
	public class RolePermission : AuthorizationEntityBase
	{
		#region Eigenschaften

		/// <summary>
		/// Liefert die Eindeutige Nummer der Berechtigung
		/// </summary>
		public virtual int ReferredPermissionId
		{
			// Holds the unique permission id (see PermissionInfo.UniquePermissionId), not the
			// short PermissionId.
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
		/// Liefert oder setzt die dazugehörige Rolle
		/// </summary>
		[XmlIgnore]
		public virtual Role Role
		{
			get { return _role; }
			set
			{
				// Raises the change event even when the same role is assigned again.
				_role = value;
				OnPropertyChanged("Role");
			}
		}

		/// <summary>
		/// Liefert oder setzt die Zugriffsstufe auf die Berechtigung
		/// </summary>
		public virtual AccessControl AccessLevel
		{
			get { return _accessLevel; }
			set
			{
				if (_accessLevel != value)
				{
					_accessLevel = value;
					OnPropertyChanged("AccessLevel");
				}
			}
		}
		#endregion Eigenschaften

		public RolePermission()
		{
		}

		public RolePermission(PermissionInfo permissionInfo, AccessControl accessLevel)
		{
			// Takes the id once; later changes to the PermissionInfo's application or id do not
			// reach this entry.
			_permissionInfo = permissionInfo.UniquePermissionId;
			_accessLevel = accessLevel;
		}

		#region Private Members
		private int _permissionInfo;
		private Role _role;
		private AccessControl _accessLevel;
		#endregion Private Members
	}
}
