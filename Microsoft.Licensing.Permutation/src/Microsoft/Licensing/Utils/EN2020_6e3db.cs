/*
 * Two generic helpers. EN2020_6e3db snapshots a sequence into a read-only list, exposes
 * ICollection<T> with every mutating member throwing, and lets subclasses fetch items by index or
 * by a name taken from each item. Eb2020_6e3db is a string-keyed cache whose entries expire a
 * fixed span after being added; expired entries are purged lazily during Get, at most once per
 * span.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Microsoft.Licensing.Utils
{
    internal class EN2020_6e3db<T> : ICollection<T>
        where T : class
    {
        public EN2020_6e3db(IEnumerable<T> items)
        {
            // Copying into a new List means later changes to the source sequence are not seen.
            m_items = new List<T>(items).AsReadOnly();
        }

        protected T ItemAtIndex(int index)
        {
            return m_items[index];
        }

        protected T ItemForName(string name, LookupName lookupName)
        {
            foreach (T item in m_items)
            {
                // Returns the first item in list order whose looked-up name equals name under
                // ordinal case-insensitive comparison, or null when none does.
                if (String.Equals(name, lookupName(item), StringComparison.OrdinalIgnoreCase)) {
                    return item;
                }
            }
            return null;
        }

        protected delegate string LookupName(T item);

        #region ICollection<T> Members

        bool ICollection<T>.IsReadOnly
        {
            get {
                return true;
            }
        }

        void ICollection<T>.Add(T item)
        {
            throw new InvalidOperationException();
        }

        void ICollection<T>.Clear()
        {
            throw new InvalidOperationException();
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new InvalidOperationException();
        }

        bool ICollection<T>.Contains(T item)
        {
            return m_items.Contains(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            m_items.CopyTo(array, arrayIndex);
        }

        int ICollection<T>.Count
        {
            get
            {
                return m_items.Count;
            }
        }
        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return m_items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        // Private members
        private readonly ReadOnlyCollection<T> m_items;
    }
    internal class Eb2020_6e3db<T>
    {
        private readonly TimeSpan m_itemExpiredDelta;
        private DateTime m_lastCleanup;
        private readonly Dictionary<string, CacheEntry> m_cache = new Dictionary<string, CacheEntry>();

        public Eb2020_6e3db(TimeSpan itemExpired)
        {
            m_itemExpiredDelta = itemExpired;
        }

        public void Add(string uniqueId, T item)
        {
            // Re-adding an id replaces the entry and restarts its expiry, since Created is set
            // anew.
            m_cache[uniqueId] = new CacheEntry(uniqueId, item);
        }

        public T Get(string uniqueId)
        {
            // Expired entries are only removed by this periodic purge, so an entry that expired
            // since the last purge can still be returned until the next one.
            Cleanup();
            CacheEntry entry = _GetEntry(uniqueId);
            if (entry == null)
            {
                // A missing id yields default(T), so a stored default value cannot be told apart
                // from a miss.
                return default(T);
            }
            return entry.Item;
        }

        public void Remove(string uniqueId)
        {
            m_cache.Remove(uniqueId);
        }

        private CacheEntry _GetEntry(string uniqueId)
        {
            CacheEntry entry;
            m_cache.TryGetValue(uniqueId, out entry);
            return entry;
        }

        private void Cleanup()
        {
            // m_lastCleanup starts as DateTime.MinValue, so the first Get normally purges.
            if (m_lastCleanup + m_itemExpiredDelta <= DateTime.Now)
            {
                _Cleanup();
            }
        }

        private void _Cleanup()
        {
            DateTime now = DateTime.Now;
            List<String> expired = new List<String>();

            foreach (CacheEntry entry in m_cache.Values)
            {
                // Example: with a 10-minute span, an entry created at time t is removed by a purge
                // after t plus 10 minutes, but not by one at exactly that moment.
                if (entry.Created + m_itemExpiredDelta < now)
                {
                    expired.Add(entry.Id);
                }
            }

            // Keys are collected first because removing from a Dictionary while enumerating its
            // Values throws.
            foreach (string key in expired)
            {
                m_cache.Remove(key);
            }

            m_lastCleanup = now;
        }

        private class CacheEntry
        {
            public readonly string Id;
            public readonly T Item;
            public readonly DateTime Created;

            public CacheEntry(string id, T item)
            {
                this.Id = id;
                this.Item = item;
                // Uses local DateTime.Now, the same clock as the expiry checks.
                this.Created = DateTime.Now;
            }
        }
    }
}
