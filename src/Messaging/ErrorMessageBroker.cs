using System;
using System.Threading;

namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Implements a broker to distribute error messages to interested subscribers. Code breeder aware.
    /// </summary>
    public class ErrorMessageBroker
    {
        /// <summary>
        /// This is the delegate type of the event handler which is fired when a message is sent.
        /// </summary>
        public delegate void ErrorMessageFiredEventHandler(ErrorMessageEventArgs e);

        /// <summary>
        /// This event is fired as soon a message of this type is sent.
        /// </summary>
        public static event ErrorMessageFiredEventHandler ErrorMessageFired;

        /// <summary>
        /// Sends a message to all subscribers in the order in which they subscribed
        /// to the MessageFired event, asynchronously and concurrently on the thread pool.
        /// Returns without waiting for the subscribers.
        /// </summary>
        /// <param name="e"></param>
        public static void SendAsyncErrorMessage(ErrorMessageEventArgs e)
        {
            ErrorMessageFiredEventHandler eventFiredHandler;

            lock (_errorLock)
            {
                // Copy the delegate under the lock so later subscribe or unsubscribe calls cannot
                // change the list being dispatched.
                eventFiredHandler = ErrorMessageFired;
            }

            if (eventFiredHandler != null)
            {
                // Each subscriber gets its own work item, so one slow or throwing handler cannot
                // delay or break the others.
                Delegate[] delegates = eventFiredHandler.GetInvocationList();

                foreach (ErrorMessageFiredEventHandler del in delegates)
                {
                    try
                    {
                        var notifier = new ErrorMessageEventNotifier(del);
                        // The same args instance is shared by every subscriber thread, so handlers
                        // should treat it as read-only.
                        ThreadPool.QueueUserWorkItem(notifier.Start, e);

                    }
                    catch (Exception ex)
                    {
                        //We catch all exceptions here to ensure that no subscriber effects another subscriber in his notification
                        Logging.ApplicationLogger.LogError("", ex);
                    }
                }
            }
        }

        private static object _errorLock = new object();

        /// <summary>
        /// Used as helper class used to start a new thread that notifies the subscriber.
        /// </summary>
        private class ErrorMessageEventNotifier
        {
            private ErrorMessageFiredEventHandler _eventHandler;

            /// <summary>
            /// Construtor.
            /// </summary>
            /// <param name="eventHandler"></param>
            public ErrorMessageEventNotifier(ErrorMessageFiredEventHandler eventHandler)
            {
                this._eventHandler = eventHandler;
            }

            /// <summary>
            /// Start method (called by ThreadPool.QueueUsterWorkItem or some other thread manager method)
            /// </summary>
            /// <param name="args"></param>
            public void Start(object args)
            {
                // A non-ErrorMessageEventArgs argument becomes null here rather than throwing, and
                // the handler receives null.
                var arguments = args as ErrorMessageEventArgs;

                try
                {
                    // Exceptions end here because an unhandled exception on a thread pool thread
                    // would terminate the process.
                    this._eventHandler(arguments);
                }
                catch (Exception ex)
                {
                    //We catch all exceptions here to ensure that no subscriber effect another subscriber in his notification
                    Logging.ApplicationLogger.LogError("", ex);
                }
            }
        }
    }
}
