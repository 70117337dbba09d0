namespace ProMiNET.Collections
{
    #region Using Directives
    
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    
    #endregion
    
    /// <summary>
    ///     An observable list with a concrete type parameter. This class is necessary because WPF cannot do arbitrary
    ///     type information binding.
    /// </summary>
    public class InformationSet : IList<IInformation>, INotifyCollectionChanged
    {
        #region Members
        
        /// <summary>
        ///     The member implementation.
        /// </summary>
        private readonly List<IInformation> mImpl;
        
        #endregion
        
        #region Constructors
        
        /// <summary>
        ///     Initializes a new instance of the <see cref="InformationSet" /> class.
        /// </summary>
        public InformationSet()
        {
            this.mImpl = new List<IInformation>();
        }
        
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Adds a range of information.
        /// </summary>
        /// <param name="pRange">The range total append.</param>
        public void AddRange(IEnumerable<IInformation> pRange)
        {
            // One single-item Add event is raised per element instead of one batched event, since
            // WPF collection views accept only single-item Add notifications. A null range throws
            // at the foreach before anything is added.
            foreach (var item in pRange)
            {
                this.mImpl.Add(item);
                this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
            }
        }
        
        /// <summary>
        ///     Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns> A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection. </returns>
        public IEnumerator<IInformation> GetEnumerator()
        {
            return this.mImpl.GetEnumerator();
        }
        
        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns> An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection. </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        
        /// <summary>
        ///     Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="pItem"> The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />. </param>
        public void Add(IInformation pItem)
        {
            this.mImpl.Add(pItem);
            // The event is raised after the list changes, so handlers already see the new item and
            // count.
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pItem));
        }
        
        /// <summary>
        ///     Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        public void Clear()
        {
            this.mImpl.Clear();
            // Reset carries no items, and listeners must re-read the whole list.
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        
        /// <summary>
        ///     Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value.
        /// </summary>
        /// <returns>
        ///     true if <paramref name="pItem" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.
        /// </returns>
        /// <param name="pItem">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
        public bool Contains(IInformation pItem)
        {
            return this.mImpl.Contains(pItem);
        }
        
        /// <summary>
        ///     Copies to.
        /// </summary>
        /// <param name="pArray"> The array. </param>
        /// <param name="pArrayIndex"> Index of the array. </param>
        public void CopyTo(IInformation[] pArray, int pArrayIndex)
        {
            this.mImpl.CopyTo(pArray, pArrayIndex);
        }
        
        /// <summary>
        ///     Removes the item.
        /// </summary>
        /// <param name="pItem"> The item. </param>
        /// <returns> </returns>
        public bool Remove(IInformation pItem)
        {
            // The position is taken before removal because the Remove event must report where the
            // item was.
            int index = this.mImpl.IndexOf(pItem);
            bool result = this.mImpl.Remove(pItem);
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, pItem, index));
            return result;
        }
        
        /// <summary>
        ///     Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <returns> The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />. </returns>
        public int Count
        {
            get
            {
                return this.mImpl.Count;
            }
        }
        
        /// <summary>
        ///     Gets a value indicating whether this instance is read-only.
        /// </summary>
        /// <returns>
        ///     This is always false.
        /// </returns>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        ///     Indexes the of.
        /// </summary>
        /// <param name="pItem"> The item. </param>
        /// <returns> </returns>
        public int IndexOf(IInformation pItem)
        {
            return this.mImpl.IndexOf(pItem);
        }
        
        /// <summary>
        ///     Inserts the specified index.
        /// </summary>
        /// <param name="pIndex"> Index of the i. </param>
        /// <param name="pItem"> The item. </param>
        public void Insert(int pIndex, IInformation pItem)
        {
            // Inserting at Count appends. An index outside 0..Count throws here, before any event
            // is raised.
            this.mImpl.Insert(pIndex, pItem);
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, pItem, pIndex));
        }
        
        /// <summary>
        ///     Removes at.
        /// </summary>
        /// <param name="pIndex"> The index. </param>
        public void RemoveAt(int pIndex)
        {
            // The item is read first so that the event can name it. An out-of-range index throws
            // at this read, leaving the list and listeners untouched.
            IInformation item = this.mImpl[pIndex];
            this.mImpl.RemoveAt(pIndex);
            this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, pIndex));
        }
        
        /// <summary>
        /// Publishes the collection changed event.
        /// </summary>
        /// <param name="pNotifyCollectionChangedEventArgs">
        /// The notify collection changed event args.
        /// </param>
        private void PublishCollectionChanged(NotifyCollectionChangedEventArgs pNotifyCollectionChangedEventArgs)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, pNotifyCollectionChangedEventArgs);
            }
        }
        
        #endregion
        
        /// <summary>
        /// Gets or sets the <see cref="IInformation"/> at the specified index.
        /// </summary>
        /// <param name="pIndex">The index.</param>
        /// <returns></returns>
        public IInformation this[int pIndex]
        {
            get
            {
                return this.mImpl[pIndex];
            }
            set
            {
                // The old item is kept because a Replace event carries both the new and the old
                // value at the same index.
                IInformation item = this.mImpl[pIndex];
                this.mImpl[pIndex] = value;
                this.PublishCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, item, pIndex));
            }
        }

        /// <summary>
        ///     Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
