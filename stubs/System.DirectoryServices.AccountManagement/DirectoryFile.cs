// Stand-in for the directory behind System.DirectoryServices.AccountManagement (Active Directory
// or the machine's accounts): a plain text file whose path the environment variable
// ACCOUNTMANAGEMENT_DIRECTORY_FILE names. One account a line, "name:password:group,group";
// empty lines and lines that start with '#' are skipped.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    internal sealed class DirectoryAccount
    {
        public string Name;
        public string Password;
        public string[] Groups;
    }

    internal static class DirectoryFile
    {
        public const string Variable = "ACCOUNTMANAGEMENT_DIRECTORY_FILE";

        /// <summary>
        /// Reads the accounts anew on every call, so changes to the file count at once.
        /// </summary>
        public static List<DirectoryAccount> ReadAccounts()
        {
            string path = Environment.GetEnvironmentVariable(Variable);
            if (string.IsNullOrEmpty(path))
                throw new InvalidOperationException("The environment variable " + Variable + " names no directory file.");

            var accounts = new List<DirectoryAccount>();
            foreach (string line in File.ReadAllLines(path).Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith("#")))
            {
                int first = line.IndexOf(':');
                int last = line.LastIndexOf(':');
                if (first < 0 || last == first)
                    throw new FormatException("A directory line must read name:password:groups, not: " + line);
                accounts.Add(new DirectoryAccount
                {
                    Name = line.Substring(0, first),
                    Password = line.Substring(first + 1, last - first - 1),
                    Groups = line.Substring(last + 1).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray()
                });
            }
            return accounts;
        }

        /// <summary>
        /// Every group that an account names, each once.
        /// </summary>
        public static IEnumerable<string> ReadGroups()
        {
            return ReadAccounts().SelectMany(x => x.Groups).Distinct(StringComparer.OrdinalIgnoreCase);
        }
    }
}
