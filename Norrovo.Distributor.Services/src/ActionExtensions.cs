using System;

/// <summary>
/// Wraps an Action as a Func so it can be used where a returning delegate is required. The returned
/// 42 has no meaning.
/// </summary>
static class ActionExtensions
{
    /// <summary>
    /// Useful for calling as a lambda from C#
    /// </summary>
    public static Func<int> ToFunc(this Action action)
    {
        return () =>
        {
            action();
            return 42;
        };
    }

    public static Func<T, int> ToFunc<T>(this Action<T> action)
    {
        return (argument) =>
        {
            action(argument);
            return 42;
        };
    }
}
