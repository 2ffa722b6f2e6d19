/*
 * Groups shared enumerations for feedback categories, business areas, release milestones and
 * dialog results. All use default numbering from zero, so Milestones.Unreleased is 6.
 */
#region Using Directives


#endregion

namespace LORRIVEX.Framework
{
    public enum FeedbackType
    {
        General,
        Bug,
        Suggestion,
        NewFeature
    }

    public enum PelnorexBusinessAreas
    {
        Generic,
        Access,
        Leisure
    }

    public enum Milestones
    {
        PreAlpha,
        Alpha,
        Beta,
        ReleaseCandidate,
        ReleaseToMarketing,
        Release,
        Unreleased
    }

    public enum ViewResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No
    }
}
