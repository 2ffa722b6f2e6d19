using System;

namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Event argument object.
    /// </summary>
    public class ErrorMessageEventArgs : EventArgs
    {
        /// <summary>
        /// The object that sends the message.
        /// </summary>
        public object Sender { get; set; }
        /// <summary>
        /// The exception object.
        /// </summary>
        public Exception Exception { get; set; }
        /// <summary>
        /// The error message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ErrorMessageEventArgs()
        { }

        /// <summary>
        /// Constructor to create <see cref="ErrorMessageEventArgs"/> objects.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public ErrorMessageEventArgs(string message, Exception exception)
            : this(null, message, exception)
        { }

        /// <summary>
        /// Constructor to create <see cref="ErrorMessageEventArgs"/> objects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        public ErrorMessageEventArgs(object sender, string message, Exception exception)
        {
            this.Sender = sender;
            this.Message = message;
            // All three values are stored as given; Message and Exception may each be null.
            this.Exception = exception;         
        }

    }
}
