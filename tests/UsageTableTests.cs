/*
 * Tests how UsageModelMapper.MapToModel turns a UsageSummary into the usage table model. The tests
 * cover which lease tags become table-wide headers, how each lessee's values line up under those
 * headers, how limited resource counts add up, and how an unlimited resource changes the totals.
 * Each test builds a summary with the Lease and Limited helpers, maps it, and checks the resulting
 * model.
 */
using System;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Web.Models;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class UsageTableTests
    {
        /// <summary>
        /// Builds a leased usage from short strings. Each tag must have the form "key=value"
        /// because it is split on '=' and both parts are read. The features string is split on
        /// commas, so "a,b" gives two features.
        /// </summary>
        private static OpenLeasedUsage Lease(string lessee, int minutes, string features, params string[] tags)
        {
            var leaseTags = new LeaseTag[tags.Length];
            for (var i = 0; i < tags.Length; i++)
            {
                var keyValue = tags[i].Split('=');
                leaseTags[i] = new LeaseTag { Key = keyValue[0], Value = keyValue[1] };
            }
            return new OpenLeasedUsage { Lessee = new Lessee { DisplayName = lessee }, Remaining = TimeSpan.FromMinutes(minutes), Features = features.Split(','), Tags = leaseTags };
        }

        /// <summary>
        /// Wraps a count in a limited resource so that tests can check how the counts are summed.
        /// </summary>
        private static Contracts.Server.Resource Limited(int count)
        {
            return new LimitedProductLicenseResource { Amount = new Quantity { Count = count } };
        }

        [Fact]
        public void TagsEveryLesseeSharesBecomeHeadersAndLimitedPacksAddUp()
        {
            var summary = new UsageSummary
            {
                Content = new PoolContent { Resources = new[] { Limited(5), Limited(10) } },
                Usages = new Usage[]
                {
                    Lease("ann", 10, "a,b", "site=x", "pc=1"),
                    Lease("ann", 30, "c", "site=x", "pc=2"),
                    Lease("bob", 20, "a", "site=y"),
                    new AvailableUsage { Total = new Quantity { Count = 13 } },
                },
            };

            var model = UsageModelMapper.MapToModel(summary);

            // Both lessees carry "site", so it becomes a shared header. Only ann carries "pc", so
            // it becomes an item-level header under ann instead.
            Assert.Equal(new[] { "site" }, model.LeaseTagHeaders);
            var ann = model.Leases[0];
            Assert.Equal(new object[] { "x" }, ann.LeaseTagValues);
            Assert.Equal(new[] { "pc" }, ann.LeaseItemTagHeaders);
            // Ann's two leases have 10 and 30 minutes left, and the expected value is the longer
            // one, 30.
            Assert.Equal(TimeSpan.FromMinutes(30), ann.SummaryTtl);
            Assert.Equal("a,b", ann.Items[0].Features);
            Assert.Equal(new[] { "2" }, ann.Items[1].LeaseItemTagValues);
            // The limited packs add up as 5 + 10 = 15. Available comes from the AvailableUsage
            // total of 13.
            Assert.Equal(15, model.Summary.TotalLimitedResources);
            Assert.Equal(13, model.Summary.Available);
        }

        [Fact]
        public void SharedTagValuesStandUnderTheirHeadersWhateverTheLesseesTagOrder()
        {
            var summary = new UsageSummary
            {
                Content = new PoolContent { Resources = new[] { Limited(5) } },
                Usages = new Usage[] { Lease("ann", 10, "a", "site=x", "dept=d"), Lease("bob", 20, "a", "dept=e", "site=y") },
            };

            var model = UsageModelMapper.MapToModel(summary);

            Assert.Equal(2, model.LeaseTagHeaders.Length);
            // Header order is not asserted, so each of bob's values is checked by its header name.
            // Site must map to y and dept to e, even though bob lists dept first.
            for (var i = 0; i < model.LeaseTagHeaders.Length; i++)
            {
                Assert.Equal(model.LeaseTagHeaders[i] == "site" ? "y" : "e", model.Leases[1].LeaseTagValues[i]);
            }
        }

        [Fact]
        public void DerivedTagsCrossTheWireAndKeepTheirKeysForTheTable()
        {
            var summary = new UsageSummary
            {
                Content = new PoolContent { Resources = new[] { Limited(5) } },
                Usages = new Usage[] { Lease("ann", 10, "a"), Lease("bob", 20, "a") },
            };
            ((LeasedUsage)summary.Usages[0]).Tags = new LeaseTag[] { new CustomLeaseTag { Key = "site", Value = "x" }, new IdentityLeaseTag { Key = "id", Value = "1" } };
            ((LeasedUsage)summary.Usages[1]).Tags = new LeaseTag[] { new CustomLeaseTag { Key = "site", Value = "y" } };
            // A round trip through DataContractSerializer checks that the derived tag types come
            // back with their keys. The "id" tag exists only for ann, so only "site" becomes a
            // header.
            var serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(UsageSummary));
            var wire = new System.IO.MemoryStream();
            serializer.WriteObject(wire, summary);
            wire.Position = 0;

            var model = UsageModelMapper.MapToModel((UsageSummary)serializer.ReadObject(wire));

            Assert.Equal(new[] { "site" }, model.LeaseTagHeaders);
            Assert.Equal(new object[] { "y" }, model.Leases[1].LeaseTagValues);
        }

        [Fact]
        public void AnUnlimitedResourceMakesThePoolUnlimited()
        {
            var summary = new UsageSummary
            {
                Content = new PoolContent { Resources = new[] { Limited(5), new UnlimitedProductLicenseResource() } },
                Usages = new Usage[0],
            };

            var model = UsageModelMapper.MapToModel(summary);

            Assert.Empty(model.LeaseTagHeaders);
            // With an unlimited resource in the pool and no usages, Available is null and the
            // total is shown as "Unlimited".
            Assert.Null(model.Summary.Available);
            Assert.Equal("Unlimited", model.Summary.TotalLimitedResourcesDisplayString);
        }
    }
}
