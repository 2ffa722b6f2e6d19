namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Contains the information to which item an item shall navigate
    /// </summary>
    public class NotificationLink
    {
        /// <summary>
        /// The type of link (i.e. Link to a webpage or directory in the file system)
        /// </summary>
        public LinkType NotificationLinkType { get; set; }

        /// <summary>
        /// The target
        /// </summary>
        public string LinkTarget { get; set; }

        /// <summary>
        /// The display text
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Initialize the contents
        /// </summary>
        /// <param name="notificationLinkType"></param>
        /// <param name="linkTarget"></param>
        /// <param name="displayName"></param>
        public NotificationLink(LinkType notificationLinkType, string linkTarget, string displayName)
        {
            // The three values are stored exactly as given; nothing checks that the target matches
            // the link type or that the strings are non-null.
            NotificationLinkType = notificationLinkType;
            LinkTarget = linkTarget;
            DisplayName = displayName;
        }

        /// <summary>
        /// Determines how to interpret the link target string
        /// </summary>
        public enum LinkType
        {
            /// <summary>
            /// The link target is a path to a directory
            /// </summary>
            Directory,

            /// <summary>
            /// The link target is a URL to a web page
            /// </summary>
            Web,

            /// <summary>
            /// The link target is a path to an application
            /// </summary>
            Application,

            /// <summary>
            /// The link target is a path to a file (the action to open the file will be triggered)
            /// </summary>
            File
        }
    }
}
