/*
 * Declares the application-wide context: a settable current culture plus read-only identity and
 * release data, namely name, numeric id, version string, milestone, business area, release date
 * and version expiration.
 */
#region Using Directives

using System;
using System.Windows.Threading;
using System.Globalization;

#endregion

namespace LORRIVEX.Framework.ApplicationContext
{
    public interface IApplicationContext
    {
        CultureInfo CurrentCulture { get; set; }
        Milestones  CurrentMilestone { get; }
        DateTime    VersionExpiration { get; }
        string      CurrentVersion { get; }
        string      ApplicationName { get; }
        Int32       ApplicationId { get; }
        PelnorexBusinessAreas BusinessArea {get;}
        DateTime ReleaseDate { get; }
    }

}
