using System;
using System.Threading;

namespace LORRIVEX.Framework.Messaging
{
    /// <summary>
    /// Implements a message broker to distribute messages (contained by a <see cref="MessageEventArgs{T}"/>)
    /// to interested subscribers.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MessageBroker<T>
    {
        /// <summary>
        /// This is the delegate type of the event handler which is fired when a message is sent.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e"></param>
        public delegate void MessageFiredEventHandler(object sender, MessageEventArgs<T> e);

        /// <summary>
        /// This event is fired as soon a message of this type is sent.
        /// </summary>
        public static event MessageFiredEventHandler MessageFired;

        /// <summary>
        /// Sends a message to all subscribers in the order in which they subscribed
        /// to the MessageFired event, asynchronously and concurrently on the thread pool.
        /// Returns without waiting for the subscribers.
        /// </summary>
        /// <param name="e"></param>
        public static void SendAsyncMessage(MessageEventArgs<T> e)
        {
            // MessageFired is static per closed generic type, so MessageBroker<A> and
            // MessageBroker<B> have separate subscriber lists.
            MessageFiredEventHandler eventFiredHandler;

            lock (_messageLock)
            {
                // Snapshot under the lock so the dispatched list is not affected by concurrent
                // subscribe or unsubscribe calls.
                eventFiredHandler = MessageFired;
            }

            if (eventFiredHandler != null)
            {
                Delegate[] delegates = eventFiredHandler.GetInvocationList();

                foreach (MessageFiredEventHandler del in delegates)
                {
                    try
                    {
                        var notifier = new MessageEventNotifier(del);
                        // Each handler runs on its own pool thread, with no ordering guarantee
                        // between them and no waiting for completion.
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

        /// <summary>
        /// Old method that sends the message to all subscribers in the order in which they subscribed to the
        /// MessageFired event, but synchronously. Is not thread/code breeder save and should not to be used anymore.
        /// </summary>
        /// <param name="e"></param>
        public static void SendMessage(MessageEventArgs<T> e)
        {
            // Handlers run synchronously with no exception isolation, so the first one that throws
            // stops the others.
            if (MessageFired != null)
                MessageFired(null, e);
        }

        private static object _messageLock = new object();

        /// <summary>
        /// Used as helper class used to start a new thread that notifies the subscriber.
        /// </summary>
        private class MessageEventNotifier
        {
            private MessageFiredEventHandler _eventHandler;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="eventHandler"></param>
            public MessageEventNotifier(MessageFiredEventHandler eventHandler)
            {
                this._eventHandler = eventHandler;
            }

            /// <summary>
            /// Start method (called by ThreadPool.QueueUsterWorkItem or some other thread manager method)
            /// </summary>
            /// <param name="args"></param>
            public void Start(object args)
            {
                // An argument of the wrong type becomes null, and handlers always receive a null
                // sender.
                var arguments = args as MessageEventArgs<T>;

                try
                {
                    // Catching prevents handler exceptions from crashing the process on the pool
                    // thread.
                    this._eventHandler(null, arguments);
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
