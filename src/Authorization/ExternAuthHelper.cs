/*
 * Connects to a Windows domain or the local machine through
 * System.DirectoryServices.AccountManagement, lists the groups a context can see and checks a
 * user's credentials. CreateContext turns ExternAuthSettings into the PrincipalContext that the
 * other three methods take. Each of those methods treats a null context as nothing to do and
 * returns an empty list or false. Failures inside the listing and logon methods are logged through
 * ApplicationLogger rather than thrown, so callers get a possibly empty result instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using LORRIVEX.Framework.Authorization.Entities;
using LORRIVEX.Logging;

namespace LORRIVEX.Framework.Authorization
{
    public static class ExternAuthHelper
    {
        /// <summary>
        /// Returns null when configuration is null or its SelectedAuthenticationType is neither
        /// Domain nor Machine, so callers must be ready for a null context.
        /// </summary>
        public static PrincipalContext CreateContext(ExternAuthSettings configuration)
        {
            PrincipalContext context = null;

            if (configuration != null)
            {
                switch (configuration.SelectedAuthenticationType)
                {
                    case ExternAuthSettings.AuthenticationType.Domain:

                        // A non-blank Container becomes the root of all searches made through the
                        // context; otherwise the domain's default root is used.
                        if (!String.IsNullOrWhiteSpace(configuration.Container))
                            context = new PrincipalContext(ContextType.Domain, configuration.Domain, configuration.Container);
                        else
                            context = new PrincipalContext(ContextType.Domain, configuration.Domain);
                        break;
                    case ExternAuthSettings.AuthenticationType.Machine:
                        context = new PrincipalContext(ContextType.Machine);
                        break;
                }
            }

            return context;
        }

        /// <summary>
        /// Group names come from a query-by-example search over the context and are sorted with the
        /// default string comparer. If the search throws, the error is logged and whatever names
        /// were already added are returned unsorted.
        /// </summary>
        public static List<string> GetAllGroups(PrincipalContext context)
        {

            List<string> groupList = new List<string>();

            try
            {
                if (context != null)
                {
                    // The name "*" acts as a wildcard in the example principal, so every group in
                    // the context's scope matches.
                    GroupPrincipal testGroup = new GroupPrincipal(context, "*");

                    // create your principal searcher passing in the QBE principal   
                    using (var srch = new PrincipalSearcher(testGroup))
                    using (var results = srch.FindAll())
                    {
                        foreach (var found in results)
                        {
                            groupList.Add(found.Name);
                        }
                    }

                }

                groupList.Sort();
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogError("", ex);
            }


            return groupList;
        }

        public static List<ExternalGroupItem> GetAllGroupItems(PrincipalContext context)
        {

            List<ExternalGroupItem> groupList = new List<ExternalGroupItem>();

            try
            {
                if (context != null)
                {
                    GroupPrincipal testGroup = new GroupPrincipal(context, "*");

                    // create your principal searcher passing in the QBE principal   
                    using (var srch = new PrincipalSearcher(testGroup))
                    using (var results = srch.FindAll())
                    {
                        foreach (var found in results)
                        {
                            groupList.Add(new ExternalGroupItem { Name = found.Name, DistinguishedName = found.DistinguishedName });
                        }
                    }

                }

                // OrderBy is stable, so groups with equal names keep their search order; an
                // exception before this line returns the unsorted partial list.
                groupList = groupList.OrderBy(x => x.Name).ToList();
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogError("", ex);
            }


            return groupList;
        }

        /// <summary>
        /// Returns true only when ValidateCredentials accepts the pair. groups then holds the
        /// user's group names that also appear in a search of all groups in the context. A null
        /// context logs an error and returns false with an empty list.
        /// </summary>
        public static bool Logon(PrincipalContext context, string userName, string password, out List<string> groups)
        {
            bool result = false;

            List<GroupPrincipal> allGroups = new List<GroupPrincipal>();
            groups = new List<string>();

            try
            {
                if (context != null)
                {
                    // Wrong credentials stop here, with groups left empty and the searches
                    // skipped.
                    result = context.ValidateCredentials(userName, password);

                    if (result)
                    {
                        // Get all groups first
                        GroupPrincipal testGroup = new GroupPrincipal(context, "*");
                        using (PrincipalSearcher groupSearcher = new PrincipalSearcher(testGroup))
                        using (PrincipalSearchResult<Principal> groupPrincipals = groupSearcher.FindAll())
                        {
                            foreach (Principal principal in groupPrincipals)
                            {
                                if (principal is GroupPrincipal)
                                {
                                    allGroups.Add(principal as GroupPrincipal);
                                }
                            }

                            // The user lookup runs in a new context built from the same type and
                            // name, disposed when the lookup ends; the original context's
                            // container is not passed on.
                            using (PrincipalContext tempContext = new PrincipalContext(context.ContextType, context.Name))
                            {
                                UserPrincipal user = new UserPrincipal(tempContext);
                                user.SamAccountName = userName;

                                using (PrincipalSearcher userSearcher = new PrincipalSearcher(user))
                                {
                                    // If no account matches the SAM account name, groups stays
                                    // empty but the method still returns true.
                                    Principal up = userSearcher.FindOne();

                                    if (up != null && up is UserPrincipal)
                                    {
                                        using (PrincipalSearchResult<Principal> currentUserGroups = (up as UserPrincipal).GetGroups())
                                        {
                                            foreach (GroupPrincipal currentUserGroup in currentUserGroups)
                                            {
                                                // Keeps only groups also found by the context-wide
                                                // search, as judged by Principal equality, so with a
                                                // Container set, groups outside it are left out.
                                                if (allGroups.Contains(currentUserGroup))
                                                {
                                                    groups.Add(currentUserGroup.Name);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        result = true;
                    }
                }
                else
                {
                    ApplicationLogger.LogError("PrincipalContext not provided.");
                }
            }
            catch (Exception ex)
            {
                // Clearing ensures a failure never hands back a partial group list.
                groups.Clear();
                ApplicationLogger.LogError("", ex);
            }

            return result;
        }
    }
}
