using LORRIVEX.Framework.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// Beinhaltet Informationen über eine Berechtigung und implementiert INotifyPropertyChanged
	/// </summary>
	[Serializable]
	public partial class PermissionInfo : AuthorizationEntityBase
	{
		#region Eigenschaften

		/// <summary>
		/// Software, für die diese Berechtigung zuständig ist (Leerer Wert wenn nicht gesetzt)
		/// </summary>
		public virtual SoftwareApplication Application
		{
			get { return _application; }
			set
			{
				if (_application != value)
				{
					_application = value;
					OnPropertyChanged("Application");
				}
			}
		}

		/// <summary>
		///List of all Roles with a single Permission (This Permission)
		/// </summary>
		[XmlIgnore, JsonIgnore]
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
		/// Gets/Sets the default Access level if no rule was found for a specific permission
		/// </summary>
		public virtual AccessControl DefaultAccessLevel
		{
			get { return _defaultAccessLevel; }
			set
			{
				if (_defaultAccessLevel != value)
				{
					_defaultAccessLevel = value;
					OnPropertyChanged("DefaultAccessLevel");
				}
			}
		}

		/// <summary>
		/// Liefert oder setzt einen Wert der angibt, ob es sich bei dieser berechtigung um eine Ausführungsberechtigung handelt
		/// </summary>
		public virtual bool ExecutionPermission
		{
			get { return _executionPermission; }
			set
			{
				if (_executionPermission != value)
				{
					_executionPermission = value;
					OnPropertyChanged("ExecutionPermission");
				}
			}
		}

		/// <summary>
		/// Liefert oder setzt den Anwendungsnamen (z.B. Verkauf.delete)
		/// </summary>
		public virtual string PermissionName
		{
			get { return _permissionName; }
			set
			{
				if (_permissionName != value)
				{
					_permissionName = value;
					OnPropertyChanged("PermissionName");
				}
			}
		}

		/// <summary>
		/// Liefert oder setzt diese von LORRIVEX verwendete Anwendungs-Berchtigungsnummer
		/// (Diese Eindeutige Nummer wird vom Programmierer definiert)
		/// </summary>
		public virtual short PermissionId
		{
			get { return _permissionId; }
			set
			{
				// Zero is rejected, but negative values pass even though the message asks for
				// values above zero.
				if (value == 0)
				{
					throw new ArgumentException("The permission id must be unique among all permissions an greater that 0");
				}
				if (_permissionId != value)
				{
					_permissionId = value;
					OnPropertyChanged("PermissionId");
				}
			}
		}

		/// <summary>
		/// Gets the unique permission identifier (Calculated by PermissionId and Application Entity)
		/// </summary>
		/// <value>
		/// The unique permission identifier.
		/// </value>
		public virtual int UniquePermissionId
		{
			get
			{
				// With an application, the id combines ApplicationId and PermissionId; without
				// one, it is the bare PermissionId.
				int result = 0;
				if (_application != null)
				{
					result = AuthorizationHelper.CalcUniquePermission(_application.ApplicationId, _permissionId);
				}
				else
				{
					result = _permissionId;
				}
				return result;
			}
		}

		/// <summary>
		/// Liefert oder setzt die Beschreibung der Berechtigung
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
		#endregion Eigenschaften

		public PermissionInfo()
		{
		}

		public PermissionInfo(SoftwareApplication application)
		{
			Application = application;
			if (Application == null)
			{
				// A null application is replaced with an empty one with id 0, so
				// UniquePermissionId always goes through CalcUniquePermission.
				Application = new SoftwareApplication("", 0);
			}
		}

		#region Private Members
		private short _permissionId;
		private string _permissionName;
		private string _description;
		/// <summary>
		/// New permissions default to Read when a role has no entry for them.
		/// </summary>
		private AccessControl _defaultAccessLevel = AccessControl.Read;
		private bool _executionPermission;
		private SoftwareApplication _application;
		private IList<RolePermission> _permissions = new List<RolePermission>();
		#endregion Private Members

		#region Override

		public override bool Equals(object obj)
		{
			bool result = false;

			result = obj != null && obj is PermissionInfo;
			// Equality compares only UniquePermissionId, so two instances from different sessions
			// with the same ids are equal.
			result = result && (obj as PermissionInfo).UniquePermissionId == UniquePermissionId;

			return result;
		}

		public override int GetHashCode()
		{
			return UniquePermissionId.GetHashCode();
		}

		#endregion Override
	}
}
