using System;

namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Event argument wrapper.
    /// </summary>
    /// <typeparam name="T">The type of the contained message object.</typeparam>
    public class MessageEventArgs<T> : EventArgs
    {
        /// <summary>
        /// The object that sends the message.
        /// </summary>
        public object Sender { get; set; }

        /// <summary>
        /// The optional message object that is contained inside this <see cref="MessageEventArgs{T}"/>.
        /// </summary>
        public T MessageObject { get; set; }

        /// <summary>
        /// Optional additional string information that explains the context of the event.
        /// </summary>
        public string AdditionalInformation { get; set; }

        /// <summary>
        /// Constructor to create <see cref="MessageEventArgs{T}"/> objects.
        /// </summary>
        /// <param name="messageObject"></param>
        /// <param name="additionalInformation"></param>
        public MessageEventArgs(T messageObject, string additionalInformation = "")
            : this(null, messageObject, additionalInformation)
        {

        }
            
        /// <summary>
        /// Constructor to create <see cref="MessageEventArgs{T}"/> objects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="messageObject"></param>
        /// <param name="additionalInformation"></param>
        public MessageEventArgs(object sender, T messageObject, string additionalInformation = "")
        {
            this.Sender = sender;
            this.MessageObject = messageObject;
            // All values are stored as given, with no null checks.
            this.AdditionalInformation = additionalInformation;
        }
    }
}
