/*
 * Internal helper that joins the ToString text of each item with semicolons; for example, items 1
 * and "a" give "1;a".
 */
using System.Linq;
using System.Collections.Generic;

namespace Norrovo.Distributor.Contracts.Server
{
    internal static class StringExtensions
    {
        public static string SelectToStringStringJoin(this IEnumerable<object> that)
        {
            // A null item throws, because ToString is called on it.
            return string.Join(";", that.Select(item => item.ToString()).ToArray());
        }
    }
}
