namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// A Notification item is displayed to the user
    /// </summary>
    public class NotificationItem
    {
        /// <summary>
        /// The type of item (i.e. Warning, Critical,...)
        /// </summary>
        public NotificationItemType ItemType { get; set; }
        
        /// <summary>
        /// The title of the item
        /// </summary>
        public string Title { get; set; }
        
        /// <summary>
        /// An optional description of the item
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// An optional link to another item to navigate to
        /// </summary>
        public NotificationLink Link { get; set; }

        /// <summary>
        /// Initialize the title, description and the priority. Set a link if the user should be able to navigate
        /// to another item.
        /// </summary>
        /// <param name="itemType">The <see cref="NotificationItemType"/> that specifys the style of notification</param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        /// <param name="link"></param>
        public NotificationItem(NotificationItemType itemType, string title, string description, NotificationLink link = null)
        {
            ItemType = itemType;
            Title = title;
            // Whitespace-only descriptions are stored as null so consumers need a single null
            // check to decide whether to show one.
            Description = description;
            //If the description empty or contains only white space there shouldn't be any description given
            if (string.IsNullOrWhiteSpace(Description))
                Description = null;
            // The link stays null when omitted, meaning the item offers no navigation.
            Link = link;
        }
    }
}
