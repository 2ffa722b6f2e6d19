using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;

using LORRIVEX.Framework.Messaging;

namespace LORRIVEX.Framework.Helpers
{
    /// <summary>
    /// Classe che gestisce la localization
    /// </summary>
    public class LocalizationHelper
    {
        #region --- Private ---

        private static LocalizationHelper _instance;

        /// <summary>
        /// Percorso di dove si trovano i file di localizzazione
        /// </summary>
        private static string _resourcesLocation;

        /// <summary>
        /// Nome del file di contenente le risorse.
        /// Utilizzato per filtrare la ricerca della lingue disponibili
        /// </summary>
        private static string _resourcesFileName;

        /// <summary>
        /// Lista delle lingue disponibili per l'applicazione
        /// </summary>
        private static List<Language> _availableLanguages;

        /// <summary>
        /// Lingua selezionata
        /// </summary>
        private static Language _selectedLanguage;

        /// <summary>
        /// Da utilizzare per le risorse che sono esterne all'applicativo.
        /// Per esempio i messaggi di errore della classe FrameworkException o di eccezioni
        /// personalizzate
        /// </summary>
        private ResourceManager _resourceManager;

        #endregion

        #region --- Public ---

        /// <summary>
        /// Singleton della classe
        /// </summary>
        public static LocalizationHelper Instance
        {
            get
            {
                // Created on first access.
                if (_instance == null)
                {
                    _instance = new LocalizationHelper();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Percorso di dove si trovano i file di localizzazione
        /// </summary>
        public string ResourcesLocation
        {
            get { return _resourcesLocation; }
            set
            {
                if (_resourcesLocation != value)
                {
                    _resourcesLocation = value;
                }
            }
        }

        /// <summary>
        /// Nome del file di contenente le risorse.
        /// Utilizzato per filtrare la ricerca della lingue disponibili
        /// </summary>
        public string ResourcesFileName
        {
            get { return _resourcesFileName; }
            set
            {
                if (_resourcesFileName != value)
                {
                    _resourcesFileName = value;
                }
            }
        }

        /// <summary>
        /// Lista delle lingue disponibili per l'applicazione
        /// </summary>
        public List<Language> AvailableLanguages
        {
            // The list is built once on first read and cached, so ResourcesLocation and
            // ResourcesFileName must be set before then. Later changes to them are ignored.
            get 
            {
                string path = string.Empty;
                string resourceFileName = string.Empty;

                if (_availableLanguages == null)
                {
                    _availableLanguages = new List<Language>();
                    //Imposto la lingua di default
                    _availableLanguages.Add(new Language(new CultureInfo("en-GB")));
                    if (ResourcesLocation != null)
                    {
                        path = ResourcesLocation;
                    }
                    else
                    {
                        path = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                    }

                    if (ResourcesFileName != null)
                    {
                        resourceFileName = ResourcesFileName;
                    }
                    else
                    {
                        // For example, "C:\App\App.exe" gives "App.resources.dll".
                        resourceFileName = System.IO.Path.GetFileNameWithoutExtension(path) + ".resources.dll";
                    }

                    // Only the directory part of path is used, so ResourcesLocation is read as a
                    // file path. A folder path without a trailing separator resolves to its
                    // parent.
                    var directory = new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(path));

                    // A subfolder counts only if its name equals a culture name exactly (such as
                    // "it-IT") and it holds a file matching resourceFileName.
                    var cultures = (from c in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures)
                                    join d in directory.GetDirectories() on c.Name equals d.Name
                                    select new { c, d })
                                    .Where(c => c.d.GetFiles(resourceFileName).Any())
                                    .Select(c => c.c)
                                    .ToList();

                    foreach (CultureInfo culture in cultures)
                    {
                        _availableLanguages.Add(new Language(culture));
                    }
                }
                return _availableLanguages;
            }
        }

        /// <summary>
        /// Lingua attualmente selezionata
        /// </summary>
        public Language SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
				// Null is ignored, and setting the same language again raises no message.
				if (_selectedLanguage != value && value != null)
				{
					_selectedLanguage = value;
					Thread.CurrentThread.CurrentCulture = value.CultureInfo;
					Thread.CurrentThread.CurrentUICulture = value.CultureInfo;
					// The process defaults are set too, so threads started later use the new
					// culture, not just the calling thread.
					CultureInfo.DefaultThreadCurrentCulture = value.CultureInfo;
					CultureInfo.DefaultThreadCurrentUICulture = value.CultureInfo;
                    // The message is sent after the cultures are set, so listeners already read
                    // the new culture.
                    MessageBroker<LanguageChangedMessage>.SendMessage(new MessageEventArgs<LanguageChangedMessage>(new LanguageChangedMessage(value.CultureInfo), ""));
				}
            }
        }

        #endregion

        #region --- Constructors ---

        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <remarks>La classe è un singleton</remarks>
        private LocalizationHelper()
        {

        }

        #endregion 

        #region --- Public Methods ---

        /// <summary>
        /// Restituisce un messaggio di errore localizzato per l'errroCode passato.
        /// Viene cercata una risorsa con chiave error_code_errorCode, nel caso di errore
        /// viene restituito il defaultMessage passato
        /// </summary>
        /// <param name="errorCode">Codice di errore, utilizzato nella chiave della risorsa</param>
        /// <param name="defaultMessage">Messaggio di default da restituire in caso di errore</param>
        /// <returns></returns>
        public string GetLocalizedMessageForErrorCode(int errorCode, string defaultMessage)
        {
            string localizedMessage = defaultMessage;
            // For example, code 42 gives the key "error_code_42".
            string key = "error_code_" + errorCode;

            // Codes of zero or less return defaultMessage without a lookup.
            if (errorCode > 0)
            {
                try
                {
                    if (_resourceManager == null)
                    {
                        // This resource manager always reads the framework assembly's
                        // LocalizableStrings, whatever assembly calls it.
                        _resourceManager = new ResourceManager("LORRIVEX.Framework.Resources.LocalizableStrings", Assembly.GetExecutingAssembly()); // Utilizzo come default la classe del framework
                    }
                    // DefaultThreadCurrentUICulture stays null until SelectedLanguage is set. A
                    // null culture makes GetString use the calling thread's CurrentUICulture.
                    localizedMessage = _resourceManager.GetString(key, CultureInfo.DefaultThreadCurrentUICulture);
                    // A missing key returns null, and any lookup error is swallowed below. Both
                    // yield defaultMessage.
                    if (localizedMessage == null)
                    {
                        localizedMessage = defaultMessage;
                    }
                }
                catch { }
            }
            return localizedMessage;
        }

        #endregion
    }
}
