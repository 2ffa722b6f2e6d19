using System;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Principal;

namespace LORRIVEX.Framework.Helpers
{
    /// <summary>
    /// Contains the events arguments for the item click event.
    /// </summary>
    [Serializable]
    public partial class ItemNameClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ItemNameClickedEventArgs(string itemName)
        {
            ItemName = itemName;
        }
    }
    #region Language
    /// <summary>
    /// Represents one language in the sense of a culture information.
    /// Is an encapsulation of <see cref="System.Globalization.CultureInfo"/>.
    /// </summary>
    public class Language
    {
        #region Fields
        private System.Globalization.CultureInfo _cultureInfo;
        private string _displayName;
        #endregion Fields
        #region Properties
        /// <summary>
        /// Gets or sets the culture info of the language.
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return _cultureInfo;
            }
            set
            {
                _cultureInfo = value;
            }
        }
        /// <summary>
        /// Gets or sets the display name of the language in its own culture.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The native culture name is the fallback, used only while no explicit display
                // name has been set; a null CultureInfo throws here.
                string name = CultureInfo.NativeName;
                if (_displayName != null)
                {
                    name = _displayName;
                }
                return name;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                }
            }
        }
        /// <summary>
        /// Gets the image for the language (flag).
        /// </summary>
        public System.Drawing.Bitmap Image
        {
            get
            {
                // A new Bitmap is loaded on every read, and null is returned when no flag resource
                // exists.
                return GetCultureIcon();
            }
        }
        #endregion Propertise
        #region Construtcor
        /// <summary>
        /// Initializes a new instance of the <see cref="Language"/> class with
        /// the given culture info.
        /// </summary>
        /// <param name="cultureInfo"></param>
        public Language(System.Globalization.CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
        }
        #endregion Construtor
        #region Methods
        /// <summary>
        /// Gets the icon representing the culture in flag style and colours.
        /// </summary>
        /// <returns></returns>
        private System.Drawing.Bitmap GetCultureIcon()
        {
            System.Drawing.Bitmap image = null;
            // Example: "de-AT" becomes "de_AT_16x16.png", which matches the embedded resource
            // naming.
            string resourceName = CultureInfo.Name + "_16x16.png";

            resourceName = resourceName.Replace('-', '_');

            // Embedded resource names are the default namespace plus folder path plus file name,
            // joined with dots.
            System.IO.Stream stream = GetType().Assembly.GetManifestResourceStream("LORRIVEX.Framework.Resources.Flags." + resourceName);
            if (stream == null)
            {
                //use the two-letter culture name as an alternative (like fr for fr-CA)
                resourceName = CultureInfo.Name.Substring(0, 2) + "_16x16.png";
                stream = GetType().Assembly.GetManifestResourceStream("LORRIVEX.Framework.Resources.Flags." + resourceName);
            }
            if (stream != null)
            {
                // The image is copied, so it no longer needs the stream that is closed here.
                using (System.Drawing.Bitmap loaded = new System.Drawing.Bitmap(stream))
                    image = new System.Drawing.Bitmap(loaded);
                stream.Close();
            }
            return image;
        }
        #endregion Methods
    }
    #endregion Language
    #region LegacyFunctions
    /// <summary>
    /// This static class collects legacy functions. They might not be what you are looking for...
    /// </summary>
    public static class LegacyFunctions
    {

        /// <summary>
        /// Converts a string into a byte array.
        /// </summary>
        /// <remarks>In contrary to the binary framework this class is not in an
        /// internal namespace, but is exported.
        /// Use this function exclusively for dealing with legacy interfaces which
        /// wish to use byte arrays or strings.
        /// This function offers a fast as well as lightweight conversion which
        /// uses no funtions of the == and BitConverter class in order to avoid
        /// overhead and to support UNICODE input.
        /// The original intention of this function was to provide a converter for
        /// the cases when string content should be send to the communication
        /// adapter.
        /// We deliberately dont use UTF8 here, because in 99,9% of all cases used
        /// for dongle communication only values within ASCII range will be used.
        /// If someone wishes to deal with values outside of ASCII, he as to use
        /// the UTF8 conversion functions very carefully and should prefer to use
        /// binary values.
        /// Because we need to use this function so often within our API, this
        /// function is highly optimized.
        /// The routine assumes a posssibly present trailing '\0' if nullterminated
        /// is specified. No other check (except for zero sized strings) is being done.</remarks>
        /// <param name="message"></param>			<!--Pointer to a string, which has to
        ///                 be converted-->
        /// <param name="nullTerminated"></param>	<!--Specifies whether a trailing \0
        ///                 should be added (true) or not
        ///                 (false).-->
        /// <returns></returns>						<!--Byte array-->
        public static byte[] LegacyGetByteArrayFromString(string message,
                                                bool nullTerminated)
        {
            byte[] ba = null;
            int i;
            char[] ch = null;

            // Null or empty input returns null, not an empty array.
            if (message != null && message.Length > 0)
            {
                if (nullTerminated == true)
                {
                    // One extra slot holds the trailing zero byte.
                    ba = new byte[message.Length + 1];
                }
                else
                {
                    ba = new byte[message.Length];
                }
                ch = message.ToCharArray();
                for (i = 0; i < ch.Length; i++)
                {
                    // Casting keeps only the low 8 bits of each UTF-16 char, so characters above
                    // U+00FF lose data; for example U+0141 becomes 0x41.
                    ba[i] = (byte)ch[i];
                }
                if (nullTerminated == true)
                {
                    // After the loop, i equals message.Length, which indexes the extra slot.
                    ba[i] = 0;
                }
            }
            return ba;
        }

    }
    #endregion LegacyFunctions

    #region Functions

    /// <summary>
    /// General conversion functions.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// Returns the bytes as a hex string, two upper case digits a byte (e.g. { 0x0A, 0xFF } gives "0AFF").
        /// </summary>
        public static string GetHexStringFromByteArray(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }
    }

    #endregion Functions

    #region OSFunctions

    /// <summary>
    /// Functions that read the operating system.
    /// </summary>
    public static class OSFunctions
    {
        /// <summary>
        /// Returns the given number of bytes (at most 64) that identify this machine; they come from a hash of its name.
        /// </summary>
        public static byte[] GetHardwareIdentificationCode(int length)
        {
            byte[] code = new byte[length];
            using (SHA512 sha = SHA512.Create())
            {
                Array.Copy(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)), code, Math.Min(length, 64));
            }
            return code;
        }
    }

    #endregion OSFunctions

    #region StartupHelper

    /// <summary>
    /// Helps during the startup process.
    /// </summary>
    public class StartupHelper
    {
        /// <summary>
        /// Checks if the current user is a windows administrator.
        /// </summary>
        /// <returns></returns>
        public static bool IsAdministrator()
        {
            //check if user is administrator
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
        /// <summary>
        /// Restarts the application as administrator.
        /// </summary>
        public static void TryStartApplicationAsAdministrator(string[] parameters)
        {
            var parameterString = string.Empty;

            // Each argument is quoted, with its quotes and the backslashes before them escaped, so
            // an argument that contains spaces arrives whole on restart.
            if (parameters != null && parameters.Length > 0)
                parameterString = string.Join(" ", parameters.Select(p => "\"" + Regex.Replace(Regex.Replace(p, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\""));

            string exeName = Process.GetCurrentProcess().MainModule.FileName;
            ProcessStartInfo startInfo = new ProcessStartInfo(exeName);
            // The "runas" verb asks Windows for elevation through UAC; if the user declines,
            // Process.Start throws.
            startInfo.Verb = "runas";
            // The marker lets the new process detect through IsRestartingAsAdministrator that it
            // was relaunched.
            startInfo.Arguments = parameterString + " /runas";
            // The current process keeps running; the caller decides whether to exit.
            Process.Start(startInfo);
        }

        /// <summary>
        /// Check if the application is restarting as administrator. This might be important to keep global parameters.
        /// </summary>
        /// <param name="parameters">Startup parameters</param>
        /// <returns></returns>
        public static bool IsRestartingAsAdministrator(string[] parameters)
        {
            bool administrator = false;
            if (parameters != null && parameters.Length > 0)
                if (parameters.Contains("/runas"))
                    administrator = true;

            return administrator;
        }

    }
    #endregion

    #region WindowsLog

    /// <summary>
    /// Writes entries into the Windows event log.
    /// </summary>
    public static class WindowsLog
    {
        /// <summary>
        /// Adds an entry to the Windows "Application" log. The event source is created if it doesn't exist.
        /// </summary>
        /// <param name="applicationName">The event source name.</param>
        /// <param name="message">The message to write.</param>
        /// <param name="entryType">The type of the entry.</param>
        /// <param name="eventId">Optional event id (-1 for none).</param>
        /// <param name="category">Optional category (-1 for none).</param>
        public static void AddEntryToWindowsLog(string applicationName, string message, EventLogEntryType entryType, int eventId = -1, short category = -1)
        {
            try
            {
                string logName = "Application";
                // Checking and creating the event source needs administrator rights, and a newly
                // created source may not be usable immediately.
                if (!EventLog.SourceExists(applicationName))
                    EventLog.CreateEventSource(applicationName, logName);

                // -1 works as a "not given" marker for both the event id and the category, so they
                // choose which WriteEntry overload is called.
                if (eventId == -1)
                    EventLog.WriteEntry(applicationName, message, entryType);
                else if (category == -1)
                    EventLog.WriteEntry(applicationName, message, entryType, eventId);
                else
                    EventLog.WriteEntry(applicationName, message, entryType, eventId, category);
            }
            catch (Exception ex)
            {
                // Failures, including missing permissions, are logged and swallowed so event
                // logging never breaks the caller.
                LORRIVEX.Logging.ApplicationLogger.LogError("", ex);
            }
        }
    }

    #endregion
}
