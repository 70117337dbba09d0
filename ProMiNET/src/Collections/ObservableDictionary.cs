namespace ProMiNET.Collections
{
    #region Using Directives
    
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    
    #endregion
    
    /// <summary>
    ///     An observable dictionary.
    /// </summary>
    /// <typeparam name="K"> TKey is the dictionaries key. </typeparam>
    /// <typeparam name="V"> TValue is the dictionaries value. </typeparam>
    public class ObservableDictionary<K, V> : IDictionary<K, V>, INotifyCollectionChanged
    {
        #region Members
        
        /// <summary>
        ///     Gets the implementation.
        /// </summary>
        private readonly Dictionary<K, V> mImpl = new Dictionary<K, V>();

        #endregion
        
        #region Public Methods
        
        /// <summary>
        ///     Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value.
        /// </summary>
        /// <returns>
        ///     true if <paramref name="pItem" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.
        /// </returns>
        /// <param name="pItem">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
        public bool Contains(KeyValuePair<K, V> pItem)
        {
            // The key must be present, and the stored value must equal pItem.Value by the stored
            // value's own Equals.
            if (this.mImpl.ContainsKey(pItem.Key))
            {
                return this.mImpl[pItem.Key].Equals(pItem.Value);
            }

            return false;
        }
        
        /// <summary>
        ///     Copies the elements to an array, starting at the given index.
        /// </summary>
        /// <param name="pArray"> The array. </param>
        /// <param name="pArrayIndex"> Index of the array. </param>
        public void CopyTo(KeyValuePair<K, V>[] pArray, int pArrayIndex)
        {
            ((ICollection<KeyValuePair<K, V>>)this.mImpl).CopyTo(pArray, pArrayIndex);
        }
        
        /// <summary>
        ///     Removes the item.
        /// </summary>
        /// <param name="pItem"> The item. </param>
        /// <returns> </returns>
        public bool Remove(KeyValuePair<K, V> pItem)
        {
            // Dictionary has no positions, so the index is the key's place in the current key
            // enumeration, found by copying all keys (O(n)). It must be taken before removal.
            int index = this.mImpl.Keys.ToList().IndexOf(pItem.Key);
            bool result = this.mImpl.Remove(pItem.Key);
            if (result)
            {
                this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, pItem, index));
            }
            return result;
        }
        
        /// <summary>
        ///     Determines whether the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains a key.
        /// </summary>
        /// <returns>
        ///     true if the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains a key; otherwise, false.
        /// </returns>
        /// <param name="pKey"> The key to locate in the <see cref="T:System.Collections.Generic.IDictionary`2" />. </param>
        /// <exception cref="System.ArgumentNullException">
        ///     Key is null.
        /// </exception>
        public bool ContainsKey(K pKey)
        {
            return this.mImpl.ContainsKey(pKey);
        }
        
        /// <summary>
        ///     Adds an element with the provided key and value to the <see cref="T:System.Collections.Generic.IDictionary`2" />.
        /// </summary>
        /// <param name="pKey"> The object to use as the key of the element to add. </param>
        /// <param name="pValue"> The object to use as the value of the element to add. </param>
        public void Add(K pKey, V pValue)
        {
            // Dictionary.Add throws on a duplicate or null key before the notification line, so a
            // failed add raises no event.
            this.mImpl.Add(pKey, pValue);
            this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<K, V>(pKey, pValue)));
        }
        
        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="pKey"> The key. </param>
        /// <returns> </returns>
        public bool Remove(K pKey)
        {
            // The key's enumeration position is captured before removal for the Remove event.
            V removedValue;
            if (!this.mImpl.TryGetValue(pKey, out removedValue))
            {
                return false;
            }
            int index = this.mImpl.Keys.ToList().IndexOf(pKey);
            bool result = this.mImpl.Remove(pKey);
            this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<K, V>(pKey, removedValue), index));
            return result;
        }
        
        /// <summary>
        /// Gets the value of a specified key.
        /// </summary>
        /// <param name="pKey">The key.</param>
        /// <param name="pValue">The value.</param>
        /// <returns>True, if the key was found, false otherwise.</returns>
        public bool TryGetValue(K pKey, out V pValue)
        {
            return this.mImpl.TryGetValue(pKey, out pValue);
        }
        
        /// <summary>
        ///     Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="pItem"> The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />. </param>
        public void Add(KeyValuePair<K, V> pItem)
        {
            // A duplicate or null key throws here, so no Add event follows a failed insertion.
            this.mImpl.Add(pItem.Key, pItem.Value);
            this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<K, V>(pItem.Key, pItem.Value)));
        }
        
        /// <summary>
        ///     Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        public void Clear()
        {
            this.mImpl.Clear();
            // Reset tells listeners to discard any cached entries, since no removed items are
            // listed.
            this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        
        /// <summary>
        ///     Gets the <see cref="IEnumerator" /> enumerator.
        /// </summary>
        /// <returns> The enumerator. </returns>
        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            // Entries come in the dictionary's enumeration order, which is what the indices in
            // Remove events refer to.
            return this.mImpl.GetEnumerator();
        }
        
        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        /// <summary>
        ///     Gets the notify collection changed event handler.
        /// </summary>
        /// <value> The notify collection changed event handler. </value>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #region Methods

        /// <summary>
        /// The notify.
        /// </summary>
        /// <param name="pArgs">
        /// The args.
        /// </param>
        private void Notify(NotifyCollectionChangedEventArgs pArgs)
        {
            // The event is null when no handler is attached.
            if (this.CollectionChanged != null)
            {
                this.CollectionChanged(this, pArgs);
            }
        }

        #endregion

        #region Interface Properties
        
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
        ///     This one is always false.
        /// </returns>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        ///     Gets the <typeparamref name="V" /> with the specified key.
        /// </summary>
        /// <value> The <typeparamref name="V" />. </value>
        /// <param name="pKey"> The key. </param>
        /// <returns> </returns>
        public V this[K pKey]
        {
            get
            {
                return this.mImpl[pKey];
            }
            set
            {
                // Assigning adds the key when absent or overwrites its value when present.
                V oldValue;
                bool existed = this.mImpl.TryGetValue(pKey, out oldValue);
                this.mImpl[pKey] = value;   
                if (existed)
                {
                    this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, new KeyValuePair<K, V>(pKey, value), new KeyValuePair<K, V>(pKey, oldValue)));
                }
                else
                {
                    this.Notify(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<K, V>(pKey, value)));
                }
            }
        }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        public ICollection<K> Keys
        {
            get
            {
                // This returns the dictionary's live key collection, which reflects later changes.
                return this.mImpl.Keys;
            }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public ICollection<V> Values
        {
            get
            {
                return this.mImpl.Values;
            }
        }

        #endregion
    }
}
