/*
 * Ties one licensed product to an encoding, a feature provider and an allocation store, and
 * answers which checkout limitations are available for a certificate chain. That query runs
 * through SLMRuntime.ExecuteMethod. GatherUsageLimitations uses the query only to choose the
 * wording of the fault it throws. MultiUseCredentialFactory creates instances through Ninject,
 * supplying the product id by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
using Norrovo.Distributor.Services.Allocation;
using Norrovo.Distributor.Services.Core.Cryptography;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Core.RightsIdentifiers;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.Core
{
    internal class MultiUseCredential
    {
        private static readonly object syncRoot = new object();

        public Norrovo.Distributor.Services.Products.ProductId LicensedProductId { get; private set; }

        private readonly IEncoding encoding;
        private readonly Norrovo.Distributor.Services.Core.License.IFeatureProvider featureProvider;
        private readonly IAllocationStore store;

        internal Norrovo.Distributor.Services.Core.License.IFeatureProvider FeatureProvider
        {
            get { return featureProvider; }
        }

        public MultiUseCredential(
            Norrovo.Distributor.Services.Products.ProductId productId,
            IEncoding encoding,
            Norrovo.Distributor.Services.Core.License.IFeatureProvider featureProvider,
            IAllocationStore store)
        {
            // Every dependency is required, and each null check throws ArgumentNullException. The
            // parameter name it reports is the type's name.
            if (productId == null)
            {
                throw new ArgumentNullException(typeof(Norrovo.Distributor.Services.Products.ProductId).Name);
            }

            if (encoding == null)
            {
                throw new ArgumentNullException(typeof(IEncoding).Name);
            }

            if (featureProvider == null)
            {
                throw new ArgumentNullException(typeof(Norrovo.Distributor.Services.Core.License.IFeatureProvider).Name);
            }

            if (store == null)
            {
                throw new ArgumentNullException(typeof(IAllocationStore).Name);
            }

            LicensedProductId = productId;
            this.encoding = encoding;
            this.featureProvider = featureProvider;
            this.store = store;
        }

        /// <summary>
        /// Lazily projects each chain into a tuple of its limitation groups, its rights id, and a
        /// nested pair of the two skip flags (extraction check first, system lock check second),
        /// which the evaluator then consumes.
        /// </summary>
        private static CheckoutLimitationsChainEvaluator IterateCheckoutLimitationChains(IEnumerable<CheckoutLimitationsChain> chains)
        {
            return new CheckoutLimitationsChainEvaluator(
                chains.Select(chain =>
                    TupleFactory.Create(
                        chain.LimitationGroups,
                        chain.RightsId,
                        TupleFactory.Create(chain.SkipExtractionCheck, chain.SkipSystemLockCheck))));
        }

        /// <summary>
        /// Never returns normally; it always throws a FaultException carrying a
        /// CheckoutUnavailableFault. When the rights appear among the available limitations,
        /// computed with chain verification on, the reason gets the suffix ":
        /// GatherUsageLimitation". Otherwise the reason is the fault's plain ToString text.
        /// </summary>
        private void GatherUsageLimitations(IDictionary<string, byte[]> certificateChain, CheckoutLimitationsContext context, RightIdentifiers rights)
        {
            // SingleOrDefault throws InvalidOperationException if more than one available
            // limitation has this Id. The match uses the == operator of RightIdentifiers.
            bool isAvailable = this.GetAvailableProductCheckoutLimitations(certificateChain, context, true).SingleOrDefault(l => l.Id == rights) != null;
            CheckoutUnavailableFault fault = new CheckoutUnavailableFault();
            if (isAvailable)
            {
                throw FaultFactory.Create(fault, fault.ToString() + ": GatherUsageLimitation");
            }

            throw FaultFactory.Create(fault, fault.ToString());
        }

        /// <summary>
        /// NoInlining stops this method from being inlined. The body forwards the certificate
        /// chain, the context and the verify flag to SLMRuntime.ExecuteMethod, then casts the
        /// result to CheckoutLimitation[].
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal CheckoutLimitation[] GetAvailableProductCheckoutLimitations(IDictionary<string, byte[]> certificateChain, CheckoutLimitationsContext context, bool verifyChains)
        {
            object[] arguments = new object[3] { certificateChain, context, verifyChains };
            return (CheckoutLimitation[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "c259cfbe145c44dd961b1408671135f4", "", arguments, null, null);
        }
    }
}
