/*
 * An ObservableCollection that runs each CollectionChanged handler on a shared Dispatcher and can
 * hold back notifications during batch changes. BeginUpdate and EndUpdate nest through a counter.
 * While the counter is above zero, changes raise nothing; when the outermost EndUpdate returns it
 * to zero, one Reset notification is raised instead. DispatcherHelper.Dispatcher has to be set
 * before any change is made while handlers are attached.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;

namespace LORRIVEX.Framework.Collections
{
    public static class DispatcherHelper
    {
        public static Dispatcher Dispatcher { get; set; }
    }

    public class SyncObservableCollection<T> : ObservableCollection<T>
    {
        int _updateCounter = 0;

        public SyncObservableCollection()
        {
        }

        public SyncObservableCollection(IEnumerable<T> collection):base(collection)
        {
        }


        public SyncObservableCollection(List<T> collection):base(collection)
        {
        }

        
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            using (BlockReentrancy())
            {
                var eventHandler = this.CollectionChanged;

                if (eventHandler != null && _updateCounter == 0)
                {
                    Delegate[] delegates = eventHandler.GetInvocationList();
                    // Walk thru invocation list
                    foreach (NotifyCollectionChangedEventHandler handler in delegates)
                    {
                           // Invoke is synchronous: the modifying thread waits while each handler
                           // runs on the dispatcher thread at DataBind priority.
                           DispatcherHelper.Dispatcher.Invoke(
                                        DispatcherPriority.DataBind,
                                        handler, this, new object[] { e });
                        }
                }
            }
        }

        public void BeginUpdate()
        {
            _updateCounter++;
        }

        public void EndUpdate()
        {
            // Unmatched EndUpdate calls are ignored; the sequence Begin, Begin, End, End raises
            // one Reset, on the second End.
            if (_updateCounter > 0)
            {
                _updateCounter--;

                if (_updateCounter == 0)
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
