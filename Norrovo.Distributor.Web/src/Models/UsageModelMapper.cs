/*
 * Turns a pool's usage summary into its usage view model. Open leases are grouped by lessee
 * display name. Tag keys that keep one value across all leases of each lessee become shared header
 * columns, and each lessee's other keys become per-lease columns. The summary adds total units
 * from the limited resources and the available count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Web.Models
{
  public static class UsageModelMapper
  {
    /// <summary>
    /// Tags are equal when key and value both match, so Intersect keeps only the tags that a
    /// lessee's leases agree on.
    /// </summary>
    private class TagKeyValueEqualityComparer : IEqualityComparer<LeaseTag>
    {
      public bool Equals(LeaseTag x, LeaseTag y)
      {
        if (ReferenceEquals(x, y))
        {
          return true;
        }

        return x.Key == y.Key && x.Value == y.Value;
      }

      public int GetHashCode(LeaseTag obj)
      {
        return (obj.Key.GetHashCode()*397) ^ obj.Value.GetHashCode();
      }
    }

    public static PoolUsageModel MapToModel(UsageSummary usagesPerPool)
    {
      var openLeasedUsages = usagesPerPool.Usages.OfType<OpenLeasedUsage>().ToArray();
      var openLeasedGroupedByLessee = openLeasedUsages.GroupBy(u => u.Lessee.DisplayName);

      // Example: lessee A has leases {host=pc1, user=ann} and {host=pc1, user=bob}, and lessee B
      // has one lease {host=pc2, app=x}. A keeps {host=pc1}, B keeps both tags, and intersecting
      // the keys gives {host}. With no open leases, the null seed comes back.
      var commonTags =
        openLeasedGroupedByLessee.Aggregate((IEnumerable<string>)null,
          (acc, x) =>
          {
            var commonTagsForLessee = x.Aggregate((IEnumerable<LeaseTag>) null,
              (acc2, y) =>
              {
                var tags = y.Tags;
                if (acc2 != null)
                {
                  return acc2.Intersect(tags, new TagKeyValueEqualityComparer());
                }
                return tags;
              });
            var commonTagKeys = commonTagsForLessee == null ? null : commonTagsForLessee.Select(t => t.Key);
            if (acc != null && commonTagKeys != null)
            {
              return acc.Intersect(commonTagKeys);
            }
            return commonTagKeys;
          });

      var commonLeaseHeaders = new  HashSet<string>(commonTags ?? Enumerable.Empty<string>());
      var leaseItems = openLeasedGroupedByLessee.Select(g => MapToLeaseUsage(g, commonLeaseHeaders));

      // Null, so no total is shown, if any resource is unlimited or none is limited. Otherwise the
      // limited amounts are summed, e.g. 5 and 3 give 8.
      int? totalUnitsForSummary = usagesPerPool.Content.Resources.OfType<UnlimitedProductLicenseResource>().Any()
                                  || !usagesPerPool.Content.Resources.OfType<LimitedProductLicenseResource>().Any()
                                    ? null
                                    : (int?) usagesPerPool.Content.Resources
                                               .OfType<LimitedProductLicenseResource>().Sum(r => r.Amount.Count);
      // SingleOrDefault throws on more than one available usage; none gives null.
      var unitsAvailable = usagesPerPool.Usages.OfType<AvailableUsage>().SingleOrDefault()
                               .NullOr(x => x.Total.Count);
      
      return new PoolUsageModel(
        commonLeaseHeaders.ToArray(),
        leaseItems.ToArray(),
        new PoolUsageModel.SummaryModel(totalUnitsForSummary, unitsAvailable));
    }
    
    private static PoolUsageModel.LeaseUsage MapToLeaseUsage(IEnumerable<OpenLeasedUsage> usages, HashSet<string> commonLeaseHeaders)
    {
      // Keys found on any of this lessee's leases but not among the headers; lessee A above gets
      // {user}.
      var lesseeSpecificTagKeys =
        usages.Aggregate((IEnumerable<string>) Enumerable.Empty<string>(), (acc, x) => acc.Union(x.Tags.Select(t => t.Key))).Except(commonLeaseHeaders).ToArray();
      var firstUsage = usages.First();
      // The first lease suffices because each header key has one value across this lessee's
      // leases. Enumerating the same set keeps the header order.
      var commonColumnsForLessee = commonLeaseHeaders.Select(k => (object)firstUsage.Tags.First(t => t.Key == k).Value);
      var leaseItems = usages.Select(u =>
      {
        var rowRawTags = u.Tags.ToArray();
        // A lease lacking a key gets an empty cell, so rows stay aligned with the key columns.
        var row = lesseeSpecificTagKeys
          .Select(k => new {k, t = rowRawTags.FirstOrDefault(r => r.Key == k)})
          .Select(e => e.t == null ? string.Empty : e.t.Value);
        return new PoolUsageModel.LeaseUsage.LeaseItem(
          String.Join(",", u.Features),
          row.ToArray(),
          u.Remaining);
      }).ToArray();
      // The lessee's remaining figure is the largest among its leases.
      return new PoolUsageModel.LeaseUsage(firstUsage.Lessee.DisplayName, usages.Max(u => u.Remaining), commonColumnsForLessee.ToArray(), lesseeSpecificTagKeys, leaseItems);
    }
  }
}
