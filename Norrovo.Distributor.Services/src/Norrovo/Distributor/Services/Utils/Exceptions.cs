/*
 * Applies a selector only to non-null values and otherwise returns default(TResult). For value
 * types the check always passes.
 */
using System;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Utils {
    static class Exceptions {
        internal static TResult IfNotNull<T, TResult>(this T t, Func<T, TResult> selector) {
            if (t != null) {
                return selector(t);
            }
            return default(TResult);
        }
    }
}
