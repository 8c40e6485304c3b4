/*
 * Converts raw license limit values into nullable ones, where null means unlimited as decided by
 * LimitValueHelper.IsUnlimited, and clamps unsigned counts into the int range. AddGracePeriod
 * hands its two inputs to SLMRuntime.ExecuteMethod.
 */
using System;

using Licensing = Microsoft.Licensing;

internal static class LimitConversions
{
    internal static DateTime? ToOptionalDate(this DateTime value)
    {
        if (Norrovo.Distributor.Server.Licensing.LimitValueHelper.IsUnlimited(value)) { return default(DateTime?); }
        return value;
    }

    internal static TimeSpan? ToOptionalTime(this TimeSpan value)
    {
        if (Norrovo.Distributor.Server.Licensing.LimitValueHelper.IsUnlimited(value)) { return default(TimeSpan?); }
        return value;
    }

    internal static int? ToOptionalAvailable(this uint value)
    {
        // Zero returns 0 before IsUnlimited is consulted, so an available count of 0 never becomes
        // null here, whatever IsUnlimited says about 0.
        if (value == 0) { return 0; }
        return ToOptionalCount(value);
    }
    internal static int? ToOptionalCount(this uint value)
    {
        return ClampToInt(ToOptionalValue(value));
    }
    private static uint? ToOptionalValue(this uint value)
    {
        if (Norrovo.Distributor.Server.Licensing.LimitValueHelper.IsUnlimited(value)) { return null; }
        return value;
    }
    internal static int? ClampToInt(this uint? value)
    {
        if (value == null) { return null; }
        // Values above int.MaxValue saturate: 3000000000 becomes 2147483647, and null passes
        // straight through.
        return (value <= int.MaxValue) ? (int)value.Value : int.MaxValue;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static DateTime AddGracePeriod(this DateTime date, TimeSpan gracePeriod)
    {
        object[] args = new object[2];
        args[0] = date;
        args[1] = gracePeriod;
        return (DateTime)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "b939cb44671845d78195d982945e2dd3", "", args, null, null);
    }
}
