/*
 * Keeps saved checkout limitation chains with the time they were set locally, and can rewrite that
 * list by transforming the chains whose code hash matches a certificate chain.
 */
using System;
using System.Collections.Generic;

namespace Norrovo.Distributor.Services.Core.License
{
    internal class CheckoutLimitationsContext
    {
        private ChainInformation[] Chains;

        private DateTime Time;

        public CheckoutLimitationsContext(ChainInformation[] chains, DateTime time)
        {
            this.SavedChains = chains;
            this.LocallySet = time;
        }

        public ChainInformation[] SavedChains
        {
            get { return this.Chains; }
            private set { this.Chains = value; }
        }

        public DateTime LocallySet
        {
            get { return this.Time; }
            private set { this.Time = value; }
        }

        /// <summary>
        /// Runs only when enumerated. Non-matching chains pass through unchanged and each matching
        /// one becomes transformation(chain). If none matched, transformation(null) is appended:
        /// saved [A, B] with B matching yields A, f(B), while no match yields A, B, f(null).
        /// </summary>
        private IEnumerable<ChainInformation> IterateCheckoutLimitationsChains(
            IDictionary<string, byte[]> certificateChain,
            Func<ChainInformation, ChainInformation> transformation)
        {
            bool replaced = false;
            foreach (var chain in this.SavedChains)
            {
                if (!chain.Verification.CodeHashMatches(certificateChain))
                {
                    yield return chain;
                    continue;
                }

                yield return transformation(chain);
                replaced = true;
            }

            if (!replaced)
            {
                yield return transformation(null);
            }
        }
    }
}
