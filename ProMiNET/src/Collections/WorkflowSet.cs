/*
 * Keeps an ordered list of Workflow objects in a private List and raises CollectionChanged after
 * each change, so bound views can follow it. Reads pass straight through to the inner list. Add,
 * Insert, Remove, RemoveAt, the indexer setter and Clear change the list first and then publish,
 * so handlers already see the new contents. A Remove or RemoveAt event carries the item's old
 * index, so that index is taken before the item leaves the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace ProMiNET.Collections
{
    public class WorkflowSet : IList<Workflow>, INotifyCollectionChanged
    {
        /// <summary>
        /// Never reassigned after construction; every mutation goes through it before an event is
        /// raised.
        /// </summary>
        readonly List<Workflow> mImpl;

        public WorkflowSet()
        {
            mImpl = new List<Workflow>();
        }

        #region IList<Workflow> Members

        public IEnumerator<Workflow> GetEnumerator()
        {
            return mImpl.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Add(Workflow pItem)
        {
            mImpl.Add(pItem);
            // The position is not passed to the event args, so they report index -1 even though
            // the item is at Count - 1.
            PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pItem));
        }

        public void Clear()
        {
            mImpl.Clear();
            // Reset carries no items, so listeners must re-read the whole set.
            PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(Workflow pItem)
        {
            return mImpl.Contains(pItem);
        }

        public void CopyTo(Workflow[] pArray, int pArrayIndex)
        {
            mImpl.CopyTo(pArray, pArrayIndex);
        }

        public bool Remove(Workflow pItem)
        {
            // IndexOf and List.Remove both act on the first equal item, so the reported index is
            // that item's position.
            var lIndex = mImpl.IndexOf(pItem);
            var lRemoved = mImpl.Remove(pItem);
            
            // An item that is not in the list raises no event and returns false.
            if (lRemoved)
                PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, pItem, lIndex));
            return lRemoved;
        }

        public int Count
        {
            get { return mImpl.Count; }
        }

        public Boolean IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(Workflow pItem)
        {
            return mImpl.IndexOf(pItem);
        }

        public void Insert(int pIndex, Workflow pItem)
        {
            mImpl.Insert(pIndex, pItem);
            PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pItem, pIndex));
        }

        public void RemoveAt(int pIndex)
        {
            // An invalid index throws here, before anything is removed or published.
            var lItem = mImpl[pIndex];
            mImpl.RemoveAt(pIndex);
            PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, lItem, pIndex));
        }

        public Workflow this[int pIndex]
        {
            get 
            {
                return mImpl[pIndex]; 
            }
            set
            {
                // Read before assignment so the Replace event can report both the new and the old
                // item.
                var lOld = mImpl[pIndex];
                mImpl[pIndex] = value;
                PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, lOld, pIndex));   
            }
        }

        #endregion

        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        private void PublishCollectionChanged(NotifyCollectionChangedEventArgs pNotifyCollectionChangedEventArgs)
        {
            // With no subscribers, the change happens silently.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, pNotifyCollectionChangedEventArgs);
            }
        }
    }
}
