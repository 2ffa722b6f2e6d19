/*
 * Names three strategies for applying a custom timeout, with fixed numeric values 0, 1 and 2.
 */
#region Using Directives


#endregion

namespace LORRIVEX.Framework.CommunicationInterfaces
{
    /// <summary>
    /// Description of CommunicationTimeoutStrategyEnum.
    /// </summary>
    public enum CustomTimeoutStrategy
    {
        UseExactCustomTimeout=0,
        UseLongerTimeout=1,
        UseShorterTimeout=2
    }
}
