/*
 * Produces and verifies a product's checkout limitation chains. The public
 * GetCheckoutLimitationsChain builds a finalizer that calls FinalizeBeforeSerialization on the
 * currency signer, passing the rights set's certificate chain, the secondary signer and the
 * development license keys. It then hands that finalizer to the internal overload, whose work runs
 * through SLMRuntime.ExecuteMethod. Verification is routed the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrovo.Distributor.Services.Allocation;
using Norrovo.Distributor.Services.Core;
using Norrovo.Distributor.Services.Core.Cryptography;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Core.RightsIdentifiers;
using Norrovo.Distributor.Services.Protection;

namespace Norrovo.Distributor.Services.Products
{
    internal class ProductCheckoutLimitationsProvider
    {
        private static readonly object syncRoot = new object();

        private readonly IEncoding encoding;
        private readonly IFeatureProvider featureProvider;
        private readonly ICheckoutLimitationsStore checkoutLimitationsStore;
        private readonly Func<CheckoutLimitationsChain[]> chainsProvider;

        public byte[] GetCheckoutLimitationsChain(RightsSet rightsSet, DateTime currentDateTime, string[] developmentProducedLicenseKeys)
        {
            // The lambda captures rightsSet and developmentProducedLicenseKeys and reads them only
            // when the internal overload invokes it.
            byte[] checkoutLimitationsChain = this.GetCheckoutLimitationsChain(rightsSet, currentDateTime, 
                    (currencySigner, secondarySigner) => currencySigner.FinalizeBeforeSerialization(rightsSet.CertificateChain, secondarySigner, developmentProducedLicenseKeys));
            return checkoutLimitationsChain;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal byte[] GetCheckoutLimitationsChain(RightsSet rightsSet, DateTime currentDateTime, Func<CurrencySigner, SecondarySigner, byte[]> orderFinalizer)
        {
            object[] arguments = new object[3] { rightsSet, currentDateTime, orderFinalizer };
            // The cast throws InvalidCastException if the runtime returns anything other than a
            // byte array. A null result passes through as null.
            byte[] result = (byte[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "b9011b0ef3ed43dda74f819226bc0244", "", arguments, null, null);
            return result;
        }

        /// <summary>
        /// Same projection as in MultiUseCredential: each chain becomes (limitation groups, rights
        /// id, (skip extraction, skip system lock)), evaluated lazily.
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

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void VerifyCheckoutLimitationsChain(IDictionary<string, byte[]> certificateChain)
        {
            object[] arguments = new object[1] { certificateChain };
            Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "cc25f77b92564483ab4387097794f04b", "", arguments, null, null);
        }
    }
}
