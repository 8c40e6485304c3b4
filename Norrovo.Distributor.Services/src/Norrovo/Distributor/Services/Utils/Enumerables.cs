/*
 * Wraps one item as a lazily produced single-element sequence.
 */
using System.Collections.Generic;

namespace Norrovo.Distributor.Services.Utils {
    static class Enumerables {
        public static IEnumerable<T> Return<T>(T item) {
            yield return item;
        }
    }
}
