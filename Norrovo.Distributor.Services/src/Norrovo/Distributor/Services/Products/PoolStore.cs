/*
 * Answers pool queries for a product by passing the product id to SLMRuntime.ExecuteMethod, which
 * runs the body registered under the given identifier and returns an object that GetResources and
 * GetPool cast to their declared types. The nested types model the results: PoolContent holds an
 * array of Resource values, each either an unlimited license resource or a limited one carrying a
 * Quantity. LicenseResource holds per-license limitations and overdraft and counting flags. Its
 * mapping helpers group licenses by a quadruple of a string set and three flags, and
 * CustomEqualityComparer compares such quadruples element by element using comparers the caller
 * supplies.
 */
namespace Norrovo.Distributor.Services.Products
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Core;
    using Core.License;
    using Data;
    using Microsoft.Licensing;

    internal class PoolStore
    {
        /// <summary>
        /// Set once at construction and never replaced.
        /// </summary>
        private readonly PoolDataStore store;

        public PoolStore(PoolDataStore store)
        {
            this.store = store;
        }

        /// <summary>
        /// The JIT never inlines this method, so it always runs as its own call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<ProductResource> GetResources(ProductId productId)
        {
            // The product id goes in boxed inside an object array, and the result is cast
            // directly. A returned object of another type throws InvalidCastException, and a null
            // result comes back as null.
            return (IEnumerable<ProductResource>)SLMRuntime.ExecuteMethod(this, "2090f95ae2a24a52887944a6aea82362", string.Empty, new object[] { productId }, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PoolContent GetPool(ProductId productId)
        {
            // Uses the same dispatch as GetResources with its own identifier, so the same cast
            // rules apply to the PoolContent result.
            return (PoolContent)SLMRuntime.ExecuteMethod(this, "b5beb017e54048a8957cb8fad76f6192", string.Empty, new object[] { productId }, null, null);
        }
        
        /// <summary>
        /// Flattened view of one license's resource limits and flags. Map builds one from a
        /// LicenseEntity, and MapResource turns one group of such views, keyed by the quadruple,
        /// into a single ProductResource.
        /// </summary>
        private class LicenseResource
        {
            internal FeatureResourceLimitations[] Limitations { get; set; }
            internal bool Overdraft { get; set; }
            internal bool Counting { get; set; }
            internal bool OverdraftLimitless { get; set; }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static LicenseResource Map(LicenseEntity license)
            {
                return (LicenseResource)SLMRuntime.ExecuteMethod(null, "806fc6c3d6074ef3b39d2c13d1799aff", string.Empty, new object[] { license }, null, null);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static ProductResource MapResource(
                IGrouping<Quadruple<HashSet<string>, bool, bool, bool>, LicenseResource> resource)
            {
                return (ProductResource)SLMRuntime.ExecuteMethod(null, "eec8214db2864b94bc265be2d199b320", string.Empty, new object[] { resource }, null, null);
            }
        }

        /// <summary>
        /// The caller chooses equality for each element. For example, a set comparer can be
        /// supplied for a HashSet&lt;string&gt; element, whose default equality compares
        /// references.
        /// </summary>
        private class CustomEqualityComparer<T, U, V, W> : IEqualityComparer<Quadruple<T, U, V, W>>
        {
            private readonly IEqualityComparer<T> one;
            private readonly IEqualityComparer<U> two;
            private readonly IEqualityComparer<V> three;
            private readonly IEqualityComparer<W> four;

            public CustomEqualityComparer(IEqualityComparer<T> one, IEqualityComparer<U> two, IEqualityComparer<V> three, IEqualityComparer<W> four)
            {
                this.one = one;
                this.two = two;
                this.three = three;
                this.four = four;
            }

            public bool Equals(Quadruple<T, U, V, W> tupleA, Quadruple<T, U, V, W> tupleB)
            {
                // The same reference, including both being null, is equal without calling any
                // element comparer.
                if (ReferenceEquals(tupleA, tupleB))
                    return true;

                // Exactly one null operand is unequal.
                if (tupleA == null || tupleB == null)
                    return false;

                // Elements are compared in order, First to Fourth, and the check stops at the
                // first mismatch.
                return this.one.Equals(tupleA.First, tupleB.First)
                    && this.two.Equals(tupleA.Second, tupleB.Second)
                    && this.three.Equals(tupleA.Third, tupleB.Third)
                    && this.four.Equals(tupleA.Fourth, tupleB.Fourth);
            }

            /// <summary>
            /// Multiply-add hashing makes element order matter. For element hashes 1, 2, 3 and 4
            /// the steps give 392, 9018, 207417 and 4770595. Overflow wraps in an unchecked
            /// context, and a null obj throws NullReferenceException.
            /// </summary>
            public int GetHashCode(Quadruple<T, U, V, W> obj)
            {
                int hash = 17;
                hash = hash * 23 + this.one.GetHashCode(obj.First);
                hash = hash * 23 + this.two.GetHashCode(obj.Second);
                hash = hash * 23 + this.three.GetHashCode(obj.Third);
                hash = hash * 23 + this.four.GetHashCode(obj.Fourth);
                return hash;
            }
        }

        /// <summary>
        /// The array is stored as passed, without a copy, and can only be set through the
        /// constructor.
        /// </summary>
        internal class PoolContent
        {
            public PoolContent(Resource[] resources)
            {
                this.Resources = resources;
            }

            public Resource[] Resources { get; private set; }
        }

        /// <summary>
        /// Abstract, with a protected constructor, so only the limited and unlimited subclasses are
        /// ever created.
        /// </summary>
        public abstract class Resource
        {
            protected Resource()
            {
            }
        }

        internal class UnlimitedProductLicenseResource : Resource
        {
            public UnlimitedProductLicenseResource()
            {
            }
        }

        /// <summary>
        /// Only this variant carries an amount; the unlimited variant has no members.
        /// </summary>
        internal class LimitedProductLicenseResource : Resource
        {
            public LimitedProductLicenseResource(Quantity amount)
            {
                this.Amount = amount;
            }

            public Quantity Amount { get; private set; }
        }

        /// <summary>
        /// Any int is accepted, including zero and negative counts.
        /// </summary>
        internal class Quantity
        {
            public Quantity(int count)
            {
                this.Count = count;
            }

            public int Count { get; private set; }
        }
    }
}
