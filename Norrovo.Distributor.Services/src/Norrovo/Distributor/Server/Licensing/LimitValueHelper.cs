/*
 * Decides whether a limit value means no limit. Zero or very large counts, zero or extreme time
 * spans, and dates outside a fixed range all count as unlimited.
 */
using System;

namespace Norrovo.Distributor.Server.Licensing
{
    internal static class LimitValueHelper
    {
        internal static bool IsUnlimited(object value)
        {
            // A null value throws here, and any other type returns false.
            Type type = value.GetType();
            if (type == typeof(uint))
            {
                uint number = (uint)value;
                // For example, 0 and 2147483647 are unlimited, but 100 is not.
                return number >= 2147483647u || number == 0u;
            }
            if (type == typeof(TimeSpan))
            {
                TimeSpan span = (TimeSpan)value;
                return span == TimeSpan.MaxValue || span == TimeSpan.MinValue || span == new TimeSpan(0L);
            }
            if (type == typeof(DateTime))
            {
                DateTime date = (DateTime)value;
                return date < new DateTime(2000, 1, 1) || date > new DateTime(3000, 1, 1);
            }
            return false;
        }
    }
}
