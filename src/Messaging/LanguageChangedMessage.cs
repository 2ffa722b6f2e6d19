using System.Globalization;

namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Message announcing a new language.
    /// </summary>
    public class LanguageChangedMessage
    {
        /// <summary>
        /// Gets or sets the new language.
        /// </summary>
        /// <value>The new language.</value>
        public CultureInfo NewLanguage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageChangedMessage"/> class.
        /// </summary>
        /// <param name="newLanguage">The new language.</param>
        public LanguageChangedMessage(CultureInfo newLanguage)
        {
            // Null is accepted and passed to subscribers unchanged.
            NewLanguage = newLanguage;
        }
    }
}
