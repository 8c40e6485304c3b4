/*
 * Keeps a counter of nested entries per category: Add increments, Remove decrements, and Test
 * reports whether any entries remain. All counts live in one dictionary, where a category never
 * seen reads as zero.
 */
using System;
using System.Collections.Generic;


namespace Microsoft.Licensing
{
    /// <summary>
    /// An implementation of re-entrancy-counter
    /// </summary>
    internal class Er2020_6e3db
    {
        #region Public Methods

        /// <summary>
        ///Add entry
        /// </summary>
        public void Add(string category)
        {
            int count = Get(category) + 1;
            Set(category, count);
        }

        /// <summary>
        ///Remove entry 
        /// </summary>
        public void Remove(string category)
        {
            int count = Get(category);
            // The count never drops below zero, so an unmatched Remove leaves it at 0 and still
            // stores a 0 entry, even for a category never added.
            if (count > 0)
            {
                count--;
            }
            Set(category, count);
        }

        /// <summary>
        /// Test if entries for the category exist
        /// </summary>
        public bool Test(string category)
        {
            return Get(category) > 0;
        }
        #endregion

        #region Private Methods
        private void Set(string category, int entryCount)
        {
            m_nestedEntryCounts[category] = entryCount;
        }

        private int Get(string category)
        {
            Int32 entryCount;
            // A missing key reads as zero, so Add, Remove and Test need no prior registration of a
            // category.
            if (!m_nestedEntryCounts.TryGetValue(category, out entryCount))
            {
                return 0;
            }
            return entryCount;
        }
        #endregion

        #region Private Members
        private readonly Dictionary<string, int> m_nestedEntryCounts = new Dictionary<string, int>();
        #endregion

    }
}
