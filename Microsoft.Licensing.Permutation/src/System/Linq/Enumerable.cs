/*
 * Provides a small subset of LINQ to Objects as extension methods. Where and Select are lazy: each
 * public method checks its arguments at once and then returns a private iterator. The other
 * methods enumerate immediately. FirstOrDefault, Single and SingleOrDefault share helpers that
 * take a defaultGetter, which decides what an empty match yields.
 */
using System.Collections;
using System.Collections.Generic;

namespace System.Linq
{
    internal static class Enumerable
    {
        #region Where that returns IEnumerable

        public static IEnumerable<TSource> Where<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            // The exception's parameter name is the type name, such as "IEnumerable`1", rather
            // than the argument name.
            if (source == null)
                throw new ArgumentNullException(typeof(IEnumerable<TSource>).Name);
            if (predicate == null)
                throw new ArgumentNullException(typeof(Func<TSource, bool>).Name);
            // Validation is kept outside the iterator so that null arguments throw at call time;
            // code inside an iterator body would not run until the first MoveNext.
            return WhereIterator(source, predicate);
        }

        private static IEnumerable<TSource> WhereIterator<TSource>(IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            // Each enumeration of the result walks the source again and reruns the predicate.
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    yield return item;
                }
            }
        }

        #endregion
        #region Select that returns IEnumerable

        public static IEnumerable<TResult> Select<TSource, TResult>(
            this IEnumerable<TSource> source,
            Func<TSource, TResult> selector)
        {
            if (source == null)
                throw new ArgumentNullException(typeof(IEnumerable<TSource>).Name);
            if (selector == null)
                throw new ArgumentNullException(typeof(Func<TSource, TResult>).Name);
            return SelectIterator(source, selector);
        }

        private static IEnumerable<TResult> SelectIterator<TSource, TResult>(IEnumerable<TSource> source,
            Func<TSource, TResult> selector)
        {
            foreach (var item in source)
            {
                // The selector runs lazily, once per item for each enumeration of the result.
                yield return selector(item);
            }
        }

        #endregion
        #region ToArray

        public static TSource[] ToArray<TSource>(
            this IEnumerable<TSource> source)
        {
            // The List constructor enumerates the whole source; an empty source yields an empty
            // array.
            var list = new List<TSource>(source);
            return list.ToArray();
        }

        #endregion

        #region FirstOrDefault

        public static TSource FirstOrDefault<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            // The default is null for reference types and 0 for int.
            return source.FirstOrDefault(predicate, ()=> default(TSource));
        }

        private static TSource FirstOrDefault<TSource>(this IEnumerable<TSource> source,
            Func<TSource, bool> predicate,
            Func<TSource> defaultGetter)
        {
            if (source == null)
                throw new ArgumentNullException(typeof(IEnumerable<TSource>).Name);
            if (predicate == null)
                throw new ArgumentNullException(typeof(Func<TSource, bool>).Name);
            // Enumeration stops at the first match, so items after it are never read.
            foreach (var item in source)
            {
                if (predicate(item)) return item;
            }
            return defaultGetter();
        }

        #endregion
        #region Single

        public static TSource SingleOrDefault<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            // Zero matches return the default, but two or more still throw in the helper.
            return source.Single(predicate, ()=> default(TSource));
        }

        public static TSource Single<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            // No match throws through this defaultGetter; more than one match throws in the
            // helper.
            return source.Single(predicate, ()=> { throw new InvalidOperationException("sequence didn't contain exactly one match"); });
        }

        private static TSource Single<TSource>(this IEnumerable<TSource> source,
            Func<TSource, bool> predicate,
            Func<TSource> defaultGetter)
        {
            if (source == null)
                throw new ArgumentNullException(typeof(IEnumerable<TSource>).Name);
            if (predicate == null)
                throw new ArgumentNullException(typeof(Func<TSource, bool>).Name);
            var candidate = default(TSource);
            var candidateCount = 0;
            // The whole sequence is always walked, even after a second match, and candidate keeps
            // the last match. For example, [1, 2, 3] with x > 2 returns 3, and with x > 1 the
            // count reaches 2 and the call throws.
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    candidate = item;
                    candidateCount++;
                }
            }
            switch (candidateCount)
            {
                // For Single, the defaultGetter throws here instead of returning.
                case 0: return defaultGetter();
                case 1: return candidate;
                // More than one match throws for Single and SingleOrDefault alike.
                default: throw new InvalidOperationException("sequence contained more than one match");
            }
        }

        #endregion
        #region Any

        public static bool Any<TSource>(
            this IEnumerable<TSource> source,
            Func<TSource, bool> predicate)
        {
            if (source == null)
                throw new ArgumentNullException(typeof(IEnumerable<TSource>).Name);
            if (predicate == null)
                throw new ArgumentNullException(typeof(Func<TSource, bool>).Name);
            // Returns on the first match; an empty source returns false.
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        #region SequenceEqual

        public static bool SequenceEqual<TSource>(
            this IEnumerable<TSource> first,
            IEnumerable<TSource> second)
        {
            return first.SequenceEqual(second, EqualityComparer<TSource>.Default);
        }

        public static bool SequenceEqual<TSource>(
            this IEnumerable<TSource> first,
            IEnumerable<TSource> second,
            IEqualityComparer<TSource> comparer)
        {
            if (first == null)
                throw new ArgumentNullException(nameof(first));
            if (second == null)
                throw new ArgumentNullException(nameof(second));

            int firstCount, secondCount;
            // The count shortcut applies only when both sequences are collections. A 3-item List
            // against a 4-item array returns false without comparing any items; otherwise the
            // items are walked.
            if (TryGetCount(first, out firstCount)
                && TryGetCount(second, out secondCount)
                && firstCount != secondCount)
            {
                return false;
            }

            // A null comparer falls back to the default equality comparer.
            comparer = comparer ?? EqualityComparer<TSource>.Default;

            using (var enumerator = second.GetEnumerator())
            {
                foreach (var item1 in first)
                {
                    if (!enumerator.MoveNext())
                    {
                        //second shorter than first
                        return false;
                    }
                    if (!comparer.Equals(item1, enumerator.Current))
                    {
                        //contents are different
                        return false;
                    }
                }
                // When first is exhausted, one more item in second means second is longer. For
                // example, [1, 2] against [1, 2, 3] returns false.
                return !enumerator.MoveNext();
            }
        }

        private static bool TryGetCount<TSource>(
            IEnumerable<TSource> source, out int count)
        {
            // Generic ICollection is tried before non-generic ICollection; lazy iterators
            // implement neither, so they report no count.
            var typedSequence = source as ICollection<TSource>;
            if (typedSequence != null)
            {
                count = typedSequence.Count;
                return true;
            }
            var nonTypedSequnece = source as ICollection;
            if (nonTypedSequnece != null)
            {
                count = nonTypedSequnece.Count;
                return true;
            }
            count = default(int);
            return false;
        }

        #endregion
        #region Aggregate

        public static TAccumulate Aggregate<TSource, TAccumulate>(
            this IEnumerable<TSource> source,
            TAccumulate seed,
            Func<TAccumulate, TSource, TAccumulate> func)
        {
            // The identity selector returns the accumulator unchanged.
            return source.Aggregate(seed, func, result=>result);
        }

        public static TResult Aggregate<TSource, TAccumulate, TResult>(
            this IEnumerable<TSource> source,
            TAccumulate seed,
            Func<TAccumulate, TSource, TAccumulate> func,
            Func<TAccumulate, TResult> resultSelector)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (func == null)
                throw new ArgumentNullException(nameof(func));
            if (resultSelector == null)
                throw new ArgumentNullException(nameof(resultSelector));
            // An empty source returns resultSelector(seed). With seed 0, a sum func and [1, 2, 3],
            // result goes 1, 3, 6.
            var result = seed;
            foreach (TSource item in source)
            {
                result = func(result, item);
            }
            return resultSelector(result);
        }

        #endregion
    }
}
