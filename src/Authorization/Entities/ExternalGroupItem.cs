namespace LORRIVEX.Framework.Authorization.Entities
{
	/// <summary>
	/// Eintrag einer externen Gruppe für die Abbildung in einer Listbox (dient nur zur Anzeige)
	/// </summary>
	public class ExternalGroupItem
    {
		/// <summary>
		/// Display-only pair with no change notification; it is not persisted.
		/// </summary>
		public string Name { get; set; }
		public string DistinguishedName { get; set; }
		public ExternalGroupItem()
		{

		}
	}
}
