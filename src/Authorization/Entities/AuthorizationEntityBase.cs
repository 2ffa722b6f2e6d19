using LORRIVEX.Framework.Entities;
using System;

namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// Basis Klasse für alle Authorization-Entities
	/// </summary>
	[Serializable]
	public class AuthorizationEntityBase: EntityBase<int>
	{
		/// <summary>
		/// Concrete base for authorization entities; adds nothing beyond EntityBase with an int
		/// key.
		/// </summary>
		public AuthorizationEntityBase()
		{
		}
	}
}
