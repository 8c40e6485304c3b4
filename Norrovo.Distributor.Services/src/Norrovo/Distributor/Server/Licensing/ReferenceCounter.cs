/*
 * Counts references for each name in a dictionary and treats unknown names as zero. Counts never
 * drop below zero, and HasReferences reports whether a name's count is positive.
 */
using System.Collections.Generic;

namespace Norrovo.Distributor.Server.Licensing
{
    internal class ReferenceCounter
    {
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public void Increment(string name)
        {
            int count = GetCount(name) + 1;
            SetCount(name, count);
        }

        public void Decrement(string name)
        {
            int count = GetCount(name);
            // Decrementing a name at zero leaves it at zero but still stores an entry for it.
            if (count > 0)
            {
                count--;
            }
            SetCount(name, count);
        }

        public bool HasReferences(string name)
        {
            return GetCount(name) > 0;
        }

        private void SetCount(string name, int count)
        {
            // Entries are never removed, even when their count reaches zero.
            counts[name] = count;
        }

        private int GetCount(string name)
        {
            int count;
            if (!counts.TryGetValue(name, out count))
            {
                return 0;
            }
            return count;
        }
    }
}
