/*
 * Maps a nullable struct's value through a selector, or returns null without calling it.
 */
using System;

internal static class NullableExtensions
{
    internal static TResult? Map<TSource, TResult>(this TSource? value, Func<TSource, TResult> selector) where TSource : struct where TResult : struct
    {
        if (value.HasValue) { return selector(value.Value); }
        return default(TResult?);
    }
}
