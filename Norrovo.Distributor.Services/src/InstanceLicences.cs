/*
 * Keeps an instance's grants, each keyed by its expiry, and answers capacity and expiry queries
 * over them. Consume takes one use from the earliest-expiring grant that satisfies the request,
 * removing the grant when its last use goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
internal class InstanceLicences
{
    private readonly List<KeyValuePair<DateTime, LicenceGrant>> entries;
    public InstanceLicences(IEnumerable<Cj2072_6e3db> licences)
    {
        entries = new List<KeyValuePair<DateTime, LicenceGrant>>(licences.Select(l => new KeyValuePair<DateTime, LicenceGrant>(l.din, new LicenceGrant(l.dio, l.dip, l.diq))));
    }
    public Boolean HasCapacity(DateTime expiresMinimum, Int32 experienceLevel)
    {
        return entries.Any(kvp => expiresMinimum <= kvp.Key && kvp.Value.SupportsConcurrency(experienceLevel));
    }

    internal void Consume(DateTime expires, Int32 burnt)
    {
        // Choosing the earliest qualifying expiry leaves longer-lived grants for later requests;
        // First throws when nothing qualifies, so HasCapacity must pass first.
        var removing = entries.Where(kvp => kvp.Key >= expires && kvp.Value.SupportsConcurrency(burnt)).OrderBy(kvp => kvp.Key).First();

        if (removing.Value.IsLast())
        {
            // KeyValuePair equality compares the expiry and the same grant reference, so this
            // removes the chosen entry.
            if (!entries.Remove(removing))
                throw new InvalidOperationException();
        }
        else
            removing.Value.Decrement(); // Simple decrement of Burn count
    }
    internal DateTime LatestExpiry(Boolean skipExpired = false)
    {
        // Max throws when no entry is applicable, such as when every grant is a heartbeat and
        // skipExpired is true.
        return entries.Where(kvp => kvp.Value.IsApplicable(skipExpired)).Max(kvp => kvp.Key);
    }
    internal Boolean HasLicence(Boolean skipHeartbeat = false)
    {
        return entries.Any(kvp => kvp.Value.IsApplicable(skipHeartbeat));
    }
}
