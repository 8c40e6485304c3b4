/*
 * Holds the served licences for one licence type, split per instance id into InstanceLicences
 * pools, together with development and trial flags. TryAllocate matches each part of a request to
 * its instance's pool and consumes capacity only after every part has passed the capacity check.
 * The query methods read the same per-instance pools: whether every instance has a usable grant,
 * the earliest of the instances' latest expiries, and which instances can still take a small
 * allocation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
internal class InstanceLicencePool
{
    private readonly Dictionary<String, InstanceLicences> licencesByInstanceId;
    public CM2072_6e3db LicenceType { get; private set; }
    private readonly Boolean developmentLicence;
    private readonly Boolean trialLicence;
    public InstanceLicencePool(IGrouping<String, Cj2072_6e3db>[] servedLicencesGroupedByInstanceId, CM2072_6e3db licenceType, Boolean developmentLicence, Boolean trialLicence)
    {
        // Each grouping key becomes one dictionary entry; ToDictionary throws if two groupings
        // share a key.
        licencesByInstanceId = servedLicencesGroupedByInstanceId.ToDictionary(grouping => grouping.Key, grouping => new InstanceLicences(grouping));
        LicenceType = licenceType;
        this.developmentLicence = developmentLicence;
        this.trialLicence = trialLicence;
    }

    public Boolean TryAllocate(Rt2072_6e3db request)
    {
        var licences = request.mld.Select(delegate(RI2072_6e3db serveAuthorisationRequest)
            {
                return new
                           {
                               serveAuthorisationRequest,
                               instance = licencesByInstanceId.ValueOrDefault(serveAuthorisationRequest.kxf)
                           };
            }).ToArray();
        // A request part whose instance id has no pool fails the whole request, and nothing is
        // consumed on refusal.
        if (!licences.All(l => l.instance != null && l.instance.HasCapacity(l.serveAuthorisationRequest.kxg, l.serveAuthorisationRequest.kxh)))
            return false;

        // Consume uses the same expiry-and-burn test as HasCapacity and takes the
        // earliest-expiring grant that qualifies.
        foreach (var block in licences)
            block.instance.Consume(block.serveAuthorisationRequest.kxg, block.serveAuthorisationRequest.kxh);
        return true;
    }
    public Boolean AllInstancesLicensed(Boolean skipExpired = false)
    {
        return licencesByInstanceId.All(kvp => kvp.Value.HasLicence(skipExpired));
    }
    public DateTime EarliestExpiry(Boolean skipExpired = false)
    {
        // Takes each instance's latest expiry, then the smallest of those: grants expiring on days
        // 5 and 9 for one instance and day 7 for another give day 7. Min throws on an empty pool.
        return licencesByInstanceId.Min(kvp => kvp.Value.LatestExpiry(skipExpired));
    }
    public Boolean IsDevelopmentLicence { get { return developmentLicence; } }
    public Boolean IsTrialLicence { get { return trialLicence; } }
    public HashSet<string> AvailableInstanceIds()
    {
        // An instance counts as available when some grant lasts at least two more minutes and
        // supports a burn of 1.
        return new HashSet<string>(licencesByInstanceId.Where(kvp => kvp.Value.HasCapacity(DateTime.UtcNow.AddMinutes(2), 1)).Select(kvp => kvp.Key));
    }

}
