/*
 * Exercises the static generic MessageBroker and the ErrorMessageBroker: each test subscribes
 * handlers, sends one message, waits for it where delivery is asynchronous, then unsubscribes
 * before asserting. The async tests register a throwing subscriber ahead of a recording one and
 * expect the recorder still to receive the message. A last test checks that NotificationItem drops
 * a whitespace-only description.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using LORRIVEX.Framework.Messaging;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    public class MessagingTests
    {
        /// <summary>
        /// Each test uses its own message type because every closed MessageBroker&lt;T&gt; has its
        /// own static event, so subscribers of one test never see messages sent by another.
        /// </summary>
        private class SyncMessage { }

        private class AsyncMessage { }

        [Fact]
        public void SendMessageDeliversSynchronously()
        {
            MessageEventArgs<SyncMessage> received = null;
            MessageBroker<SyncMessage>.MessageFiredEventHandler handler = (s, e) => received = e;
            MessageBroker<SyncMessage>.MessageFired += handler;
            var args = new MessageEventArgs<SyncMessage>(new SyncMessage(), "info");

            MessageBroker<SyncMessage>.SendMessage(args);
            // Static events outlive the test, so handlers are removed before the assertion, which
            // could otherwise throw and skip the removal.
            MessageBroker<SyncMessage>.MessageFired -= handler;

            Assert.Same(args, received);
        }

        [Fact]
        public void SendAsyncMessageReachesTheOthersPastAThrowingSubscriber()
        {
            var delivered = new BlockingCollection<bool>();
            MessageBroker<AsyncMessage>.MessageFiredEventHandler throwing = (s, e) => { throw new InvalidOperationException(); };
            // Records whether delivery ran on a thread-pool thread; the blocking collection lets
            // the test thread wait until the handler has run.
            MessageBroker<AsyncMessage>.MessageFiredEventHandler handler = (s, e) => delivered.Add(Thread.CurrentThread.IsThreadPoolThread);
            MessageBroker<AsyncMessage>.MessageFired += throwing;
            MessageBroker<AsyncMessage>.MessageFired += handler;

            MessageBroker<AsyncMessage>.SendAsyncMessage(new MessageEventArgs<AsyncMessage>(new AsyncMessage()));
            bool onPool;
            // Waits up to 5000 ms; a timeout leaves arrived false and fails the assertion.
            bool arrived = delivered.TryTake(out onPool, 5000);
            MessageBroker<AsyncMessage>.MessageFired -= throwing;
            MessageBroker<AsyncMessage>.MessageFired -= handler;

            Assert.True(arrived && onPool);
        }

        [Fact]
        public void SendAsyncErrorMessageReachesTheOthersPastAThrowingSubscriber()
        {
            var delivered = new BlockingCollection<ErrorMessageEventArgs>();
            ErrorMessageBroker.ErrorMessageFiredEventHandler throwing = e => { throw new InvalidOperationException(); };
            ErrorMessageBroker.ErrorMessageFiredEventHandler handler = e => delivered.Add(e);
            ErrorMessageBroker.ErrorMessageFired += throwing;
            ErrorMessageBroker.ErrorMessageFired += handler;
            var args = new ErrorMessageEventArgs("failed", new Exception());

            ErrorMessageBroker.SendAsyncErrorMessage(args);
            ErrorMessageEventArgs received;
            // If nothing arrives within 5000 ms, received stays null and Assert.Same fails.
            delivered.TryTake(out received, 5000);
            ErrorMessageBroker.ErrorMessageFired -= throwing;
            ErrorMessageBroker.ErrorMessageFired -= handler;

            Assert.Same(args, received);
        }

        [Fact]
        public void NotificationItemKeepsNoBlankDescription()
        {
            Assert.Null(new NotificationItem(NotificationItemType.Info, "title", " \t").Description);
            Assert.Equal("text", new NotificationItem(NotificationItemType.Info, "title", "text").Description);
        }
    }
}
