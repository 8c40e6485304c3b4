/*
 * Adds an item to an array only when LINQ Contains, using default equality, does not find it.
 */
using System.Linq;

namespace Norrovo.Distributor.Services.Core
{
    internal static class ArrayExtensions
    {
        /// <summary>
        /// Returns the same array when present; otherwise a new one, so ["a","b"] plus "c" gives
        /// ["a","b","c"].
        /// </summary>
        public static T[] AppendIfMissing<T>(this T[] items, T item) where T : class
        {
            if (items.Contains(item))
            {
                return items;
            }

            return items.Concat(new T[] { item }).ToArray();
        }
    }
}
