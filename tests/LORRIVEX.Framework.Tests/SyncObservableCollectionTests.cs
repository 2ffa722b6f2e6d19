using System;
using LORRIVEX.Framework.Collections;
using Xunit;

namespace LORRIVEX.Framework.Tests
{
    /// <summary>
    /// The dispatch itself needs a running WPF dispatcher, which Mono does not offer: with none
    /// set (DispatcherHelper.Dispatcher stays null here), an event that is let through fails, one
    /// that is held back does not.
    /// </summary>
    public class SyncObservableCollectionTests
    {
        [Fact]
        public void ChangeEventsAreHeldBackUntilTheLastEndUpdate()
        {
            var collection = new SyncObservableCollection<int>();
            collection.CollectionChanged += (s, e) => { };

            collection.BeginUpdate();
            collection.BeginUpdate();
            collection.Add(1);
            collection.EndUpdate();
            collection.Add(2);

            Assert.Equal(new[] { 1, 2 }, collection);
            Assert.Throws<NullReferenceException>(() => collection.EndUpdate());
            Assert.Throws<NullReferenceException>(() => collection.Add(3));
        }
    }
}
