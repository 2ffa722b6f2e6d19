// Stand-in for the principals of System.DirectoryServices.AccountManagement (Principal,
// GroupPrincipal, UserPrincipal), read from the directory file (see DirectoryFile).
using System.Collections.Generic;
using System.Linq;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// A user or group of the directory; two principals of the same kind and name are equal.
    /// </summary>
    public abstract class Principal
    {
        protected Principal(PrincipalContext context)
        {
            this.Context = context;
        }

        public PrincipalContext Context { get; private set; }

        public string Name { get; set; }

        /// <summary>
        /// "CN=name", then the context's container, else the parts of its domain name as DC.
        /// </summary>
        public string DistinguishedName
        {
            get
            {
                string location = !string.IsNullOrEmpty(this.Context.Container) ? "," + this.Context.Container
                    : string.Concat((this.Context.Name ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(x => ",DC=" + x));
                return "CN=" + this.Name + location;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as Principal;
            return other != null && other.GetType() == this.GetType() && string.Equals(other.Name, this.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return (this.Name ?? "").ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// The principals of this kind whose names match this one as an example, where "*" stands for any text.
        /// </summary>
        internal abstract IEnumerable<Principal> FindMatches();

        internal static bool Matches(string pattern, string name)
        {
            return pattern == null || System.Text.RegularExpressions.Regex.IsMatch(name,
                "^" + System.Text.RegularExpressions.Regex.Escape(pattern).Replace(@"\*", ".*") + "$",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
    }

    /// <summary>
    /// A group of the directory.
    /// </summary>
    public class GroupPrincipal : Principal
    {
        public GroupPrincipal(PrincipalContext context, string samAccountName)
            : base(context)
        {
            this.Name = samAccountName;
        }

        internal override IEnumerable<Principal> FindMatches()
        {
            return DirectoryFile.ReadGroups().Where(x => Matches(this.Name, x)).Select(x => new GroupPrincipal(this.Context, x)).ToList();
        }
    }

    /// <summary>
    /// A user account of the directory.
    /// </summary>
    public class UserPrincipal : Principal
    {
        public UserPrincipal(PrincipalContext context)
            : base(context)
        {
        }

        public string SamAccountName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        /// <summary>
        /// The groups this user belongs to.
        /// </summary>
        public PrincipalSearchResult<Principal> GetGroups()
        {
            return new PrincipalSearchResult<Principal>(DirectoryFile.ReadAccounts()
                .Where(x => string.Equals(x.Name, this.Name, StringComparison.OrdinalIgnoreCase))
                .SelectMany(x => x.Groups)
                .Select(x => (Principal)new GroupPrincipal(this.Context, x)));
        }

        internal override IEnumerable<Principal> FindMatches()
        {
            return DirectoryFile.ReadAccounts().Where(x => Matches(this.Name, x.Name)).Select(x => new UserPrincipal(this.Context) { Name = x.Name }).ToList();
        }
    }
}
