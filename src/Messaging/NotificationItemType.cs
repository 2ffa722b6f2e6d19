using System;
namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Defines the notification severity
    /// </summary>
    [Serializable]
    public enum NotificationItemType
    {
        /// <summary>
        /// Declared from lowest to highest severity, so the implicit values 0 to 4 allow
        /// comparisons such as &gt;= Warning.
        /// </summary>
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }
}
