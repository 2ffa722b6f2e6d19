namespace LORRIVEX.Framework.Licencing
{
    /// <summary>
    /// A licence entry with its code, expiry and status description.
    /// </summary>
    public class LicenceEntry
    {
        /// <summary>
        /// The base license (first part code of licence before the first "-" symbol) e.g. 1100 or 1010.
        /// </summary>
        public string BaseLicence { get; private set; }
        /// <summary>
        /// String in format JJJJMMDD representing the expiry date of licence.
        /// </summary>
        public string ValidUntil { get; set; }
        /// <summary>
        /// The licence code.
        /// </summary>
        public string LicenceCode { get; private set; }
        /// <summary>
        /// String that represents the remaining time, licenses, functions, attributes, etc.
        /// </summary>
        public string DetailDescription { get; private set; }

        /// <summary>
        /// Creates a new Licence instance.
        /// </summary>
        public LicenceEntry(string baseLicence, string validUntil, string licenceCode,
            string detailDescription)
        {
            // Values are stored unparsed; ValidUntil is a text date of the form year, month, day,
            // such as 20251231.
            BaseLicence = baseLicence;
            ValidUntil = validUntil;
            // Only ValidUntil can be changed after construction.
            LicenceCode = licenceCode;
            DetailDescription = detailDescription;
        }
    }
}
