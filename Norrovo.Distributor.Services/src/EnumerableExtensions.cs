/*
 * Reports whether a sequence contains no repeated element, using the element type's default
 * equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
static class EnumerableExtensions
{
    public static Boolean IsDistinct<T>(this IEnumerable<T> enumerable)
    {
        if (enumerable == null)
            throw new ArgumentNullException("that");

        var list = new HashSet<T>();
        // HashSet.Add returns false for an element already seen, so All stops at the first repeat;
        // an empty sequence counts as distinct.
        return enumerable.All(list.Add);
    }
}
