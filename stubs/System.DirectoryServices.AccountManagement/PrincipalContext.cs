// Stand-in for System.DirectoryServices.AccountManagement.PrincipalContext: the store that the
// principals are read from, here always the directory file (see DirectoryFile).
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The kind of store a <see cref="PrincipalContext"/> reads.
    /// </summary>
    public enum ContextType
    {
        Machine,
        Domain
    }

    /// <summary>
    /// A connection to the directory.
    /// </summary>
    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType)
            : this(contextType, null, null)
        {
        }

        public PrincipalContext(ContextType contextType, string name)
            : this(contextType, name, null)
        {
        }

        public PrincipalContext(ContextType contextType, string name, string container)
        {
            this.ContextType = contextType;
            this.Name = name;
            this.Container = container;
        }

        public ContextType ContextType { get; private set; }

        public string Name { get; private set; }

        public string Container { get; private set; }

        /// <summary>
        /// True when the directory holds the account (name in any case) with exactly this password.
        /// </summary>
        public bool ValidateCredentials(string userName, string password)
        {
            return DirectoryFile.ReadAccounts().Any(x => string.Equals(x.Name, userName, StringComparison.OrdinalIgnoreCase) && x.Password == password);
        }

        public void Dispose()
        {
        }
    }
}
