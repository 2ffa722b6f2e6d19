namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// Class for a configuration setting. This works like a Key=Value pair where a setting can be grouped together.
	/// </summary>
	public class PermissionSetting : AuthorizationEntityBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PermissionSetting"/> class.
		/// </summary>
		public PermissionSetting()
		{
		}

		#region Properties

		/// <summary>
		/// The value of the entry. Here you can save json object or a simple value.
		/// </summary>
		/// <value>
		/// The value of the entry.
		/// </value>
		public string EntryValue { get; set; }

		/// <summary>
		/// The name of the entry.
		/// </summary>
		/// <value>
		/// The name of the entry.
		/// </value>
		public string EntryKey { get; set; }

		/// <summary>
		/// The name of the group the entry belongs to.
		/// </summary>
		/// <value>
		/// The group.
		/// </value>
		public string EntryGroup { get; set; }

		#endregion Properties
	}

}
