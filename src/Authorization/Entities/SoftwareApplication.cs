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
	/// Anwendungsklasse
	/// </summary>
	[Serializable]
	public class SoftwareApplication : AuthorizationEntityBase, IComparable
	{
		#region Eigenschaften

		/// <summary>
		/// Die Anwendungsnummer muss Eindeutig sein!
		/// (Ist Null wenn nicht gesetzt)
		/// </summary>
		public virtual short ApplicationId
		{
			get { return _applicationId; }
			set
			{
				_applicationId = value;
				OnPropertyChanged("ApplicationId");
			}
		}

		/// <summary>
		/// Alle möglichen mit dieser Anwendung verbundenen Berechtigungen
		/// </summary>
		[XmlIgnore, JsonIgnore]
		public virtual IList<PermissionInfo> Permissions
		{
			get { return _permissionInfos; }
			set
			{
				if (_permissionInfos != value)
				{
					_permissionInfos = value;
					// Reassigns every permission's Application so back-references point to this
					// instance. Null throws here, after the field has already been replaced.
					_permissionInfos.ToList().ForEach(x => x.Application = this);
					OnPropertyChanged("Permissions");
				}
			}
		}

		/// <summary>
		/// Liefert oder setzt den Namen der Anwendung
		/// </summary>
		public virtual string ApplicationName
		{
			get { return _applicationName; }
			set
			{
				if (_applicationName != value)
				{
					_applicationName = value;
					OnPropertyChanged("ApplicationName");
				}
			}
		}

		/// <summary>
		/// Liefert oder setzt die Version der Anwendung
		/// </summary>
		public virtual Version Version
		{
			get { return _version; }
			set
			{
				if (_version != value)
				{
					_version = value;
					OnPropertyChanged("Version");
				}
			}
		}
		#endregion Eigenschaften

		public SoftwareApplication()
		{
			_permissionInfos = new List<PermissionInfo>();
		}

		public SoftwareApplication(string name, short applicationId): this()
		{
			_applicationName = name;
			_applicationId = applicationId;
		}

		#region Private Members

		private short _applicationId;
		private string _applicationName;
		private Version _version;
		private IList<PermissionInfo> _permissionInfos;
		#endregion Private Members

		#region Override
        /// <summary>Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.</summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>A value that indicates the relative order of the objects being compared. The return value has these meanings: 
        /// Value 
        /// Meaning 
        /// Less than zero
        /// This instance precedes <paramref name="obj" /> in the sort order.
        /// Zero 
        /// This instance occurs in the same position in the sort order as <paramref name="obj" />.
        /// Greater than zero 
        /// This instance follows <paramref name="obj" /> in the sort order.
        /// </returns>
        public virtual int CompareTo(object obj)
		{
			int result = 0;

			if (obj is SoftwareApplication)
			{
				// Applications are ordered only by ApplicationId.
				result = ApplicationId.CompareTo((obj as SoftwareApplication).ApplicationId);
			}
			else
			{
				// Any application follows null; an object of another type cannot be ordered
				// against an application.
				if (obj != null)
					throw new ArgumentException("Object is not a SoftwareApplication.", "obj");
				result = 1;
			}
			return result;
		}

		#endregion Override

		/// <summary>
		/// Fügt der Anwendung ein Berechtigung hinzu
		/// </summary>
		/// <param name="permission">Die neue Berechtigung</param>
		/// <returns>
		///   <c>true</c> falls die Berechtigungsnummer noch nicht verwendet wurde; ansonsten <c>false</c>
		/// </returns>
		public virtual bool AddPermission(PermissionInfo permission)
		{
			bool result = true;

			// A duplicate PermissionId is logged and false is returned; the permission is not
			// added.
			if (_permissionInfos.Any(p => p.PermissionId == permission.PermissionId))
			{
                ApplicationLogger.LogWarning("Could not add permission to application because the permission id is already used: " + permission.PermissionId);
                result = false;
			}
			else
				_permissionInfos.Add(permission);
			return result;
		}
	}
}
