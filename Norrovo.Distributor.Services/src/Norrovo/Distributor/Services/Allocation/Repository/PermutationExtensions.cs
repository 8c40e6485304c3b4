/*
 * Turns a null sequence into an empty one so callers can enumerate it without a null check.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    static class PermutationExtensions
    {
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }
    }
}
