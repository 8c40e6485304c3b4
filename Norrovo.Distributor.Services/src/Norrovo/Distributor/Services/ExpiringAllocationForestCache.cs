/*
 * Keeps allocation forests in one static list shared by every instance, so a forest stored through
 * one instance can be found by UniqueId or by string identifier through any other. Store stamps
 * each forest with an expiry one hour ahead and drops already-expired entries before adding the
 * new one. Get does no expiry check, so an expired forest stays findable until the next Store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Xml;

namespace Norrovo.Distributor.Services
{
    internal class ExpiringAllocationForestCache
    {
        private static readonly List<AllocationForest> AllocationForests =
            new List<AllocationForest>();

        private static readonly RNGCryptoServiceProvider Random =
            new RNGCryptoServiceProvider();

        private const int LifetimeSeconds = 3600;

        public AllocationForest Get(UniqueId forestId)
        {
            var forest =
                AllocationForests.FirstOrDefault(
                    candidate => candidate.ForestIdentifier == forestId);
            return forest;
        }

        public AllocationForest Get(string identifier)
        {
            var forest = AllocationForests.FirstOrDefault(candidate => candidate.Identifier == identifier);
            return forest;
        }

        public AllocationForest Store(AllocationForest forest)
        {
            // The stored object itself is changed, so the caller's reference also sees the new
            // Expiry.
            forest.Expiry = DateTime.UtcNow.AddSeconds(LifetimeSeconds);

            // Example: a forest stored at 10:00 gets expiry 11:00 and is removed by the first
            // Store called after 11:00.
            AllocationForests.RemoveAll(existing => existing.Expiry < DateTime.UtcNow);
            AllocationForests.Add(forest);

            return forest;
        }
    }
}
