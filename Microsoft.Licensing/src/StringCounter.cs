/*
 * Counts per string key. Decrement stops at zero, so extra decrements are ignored, and HasCount is
 * true while the count is positive; two increments followed by three decrements leave 0.
 */
using System.Collections.Generic;

internal class StringCounter
{
    public void IncrementCount(string key)
    {
        int count = GetCount(key) + 1;
        SetCount(key, count);
    }

    public void DecrementCount(string key)
    {
        int count = GetCount(key);
        if (count > 0)
            count--;
        SetCount(key, count);
    }

    public bool HasCount(string key)
    {
        return GetCount(key) > 0;
    }

    private void SetCount(string key, int count)
    {
        m_counts[key] = count;
    }

    private int GetCount(string key)
    {
        int count;
        if (!m_counts.TryGetValue(key, out count))
            return 0;
        return count;
    }

    private readonly Dictionary<string, int> m_counts = new Dictionary<string, int>();
}
