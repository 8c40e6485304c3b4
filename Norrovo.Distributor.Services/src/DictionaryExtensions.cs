/*
 * Looks up a key and returns its value, or the value type's default when the key is absent.
 */
using System.Collections.Generic;

static class DictionaryExtensions
{
    public static T ValueOrDefault<TKey, T>(this Dictionary<TKey, T> dictionary, TKey key)
    {
        T value;
        return dictionary.TryGetValue(key, out value) ? value : default(T);
    }
}
