/*
 * Computes how long a lease has left before its UTC expiry, clamping an expired lease to zero:
 * expiry 10:00 checked at 10:05 gives zero.
 */
using System;
using Norrovo.Distributor.Services.Allocation.Repository;

namespace Norrovo.Distributor.Services.Allocation.Reports
{
    static class OpenUsageExtensions
    {
        internal static TimeSpan GetRemaining(this LeaseContextData leaseContext, DateTime utcNow)
        {
            var timeSpan = leaseContext.ExpiresAtUtc.Subtract(utcNow);
            return timeSpan < TimeSpan.Zero ? TimeSpan.Zero : timeSpan;

        }
    }
}
