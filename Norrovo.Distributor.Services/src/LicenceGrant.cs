/*
 * Tracks one grant's remaining uses, the highest burn it supports and whether it is a heartbeat
 * grant. A grant starting with 3 uses is decremented to 2, then 1; the next consumption finds
 * IsLast true and removes it instead.
 */
using System;

// ReSharper disable once CheckNamespace
internal class LicenceGrant
{
    private readonly Int32 burnConcurrency;
    private readonly Boolean isHeartbeat;
    private Int32 remaining;
    internal LicenceGrant(Int32 experienceLevel, Int32 burnConcurrency, Boolean isHeartbeat)
    {
        // At least one use is required, since IsLast and Decrement assume remaining never falls
        // below 1.
        if (experienceLevel < 1)
            throw new ArgumentException("Can't be <1", typeof(Int32).Name + "1");
        remaining = experienceLevel;
        this.burnConcurrency = burnConcurrency;
        this.isHeartbeat = isHeartbeat;
    }
    internal Boolean SupportsConcurrency(Int32 burn)
    {
        return burnConcurrency >= burn;
    }
    internal Boolean IsApplicable(Boolean skipHeartbeat = false)
    {
        // Heartbeat grants are skipped when skipHeartbeat is true, while all other grants always
        // count.
        return !skipHeartbeat || !isHeartbeat;
    }
    /// <summary>
    /// Callers check this before Decrement, which throws on the last use.
    /// </summary>
    public Boolean IsLast()
    {
        return remaining == 1;
    }

    internal void Decrement()
    {
        if (IsLast())
            throw new InvalidOperationException("OHO");
        remaining--;
    }
}
