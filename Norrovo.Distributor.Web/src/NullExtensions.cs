/*
 * Applies a function only when a value is present and otherwise returns null. One overload takes
 * nullable structs and the other references, and both yield a nullable struct, as in the
 * available-units count.
 */
using System;

namespace Norrovo.Distributor.Web
{
  internal static class NullExtensions
  {
    internal static TResult? NullOr<T, TResult>(this T? value, Func<T, TResult> func)
      where T : struct where TResult : struct
    {
      if (value.HasValue)
        return func.Invoke(value.Value);
      return null;
    }

    internal static TResult? NullOr<T, TResult>(this T value, Func<T, TResult> func)
      where T : class where TResult : struct
    {
      return value != null ? new TResult?(func.Invoke(value)) : null;
    }
  }

}
