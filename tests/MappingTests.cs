/*
 * Tests of the maps between wire contract types and the server's own types, for product ids and
 * for pool contents.
 */
using Ninject;
using Norrovo.Distributor.Services;
using Norrovo.Distributor.Services.Products;
using Norrovo.Distributor.Services.WcfMappings;
using Xunit;
using Contract = Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Tests
{
    public class MappingTests
    {
        /// <summary>
        /// The static constructor builds a kernel with the service module once, before any test
        /// runs, so the map registrations made by the module exist. The kernel itself is then
        /// dropped.
        /// </summary>
        static MappingTests()
        {
            // Loading the module registers every map, as the host does.
            new StandardKernel(new ServiceModule());
        }

        [Fact]
        public void ProductIdsMapBothWaysThroughTheServersImmutableId()
        {
            // The server id is compared by value, so equality with a fresh ProductId checks both
            // name and version.
            var server = ProductMappings.MapToProductId(new Contracts.ProductId { Name = "Pro", Version = "2.1" });

            Assert.Equal(new ProductId("Pro", "2.1"), server);
            var contract = ProductMappings.MapToContract(server);
            Assert.Equal("Pro", contract.Name);
            Assert.Equal("2.1", contract.Version);
        }

        [Fact]
        public void PoolResourcesKeepTheirKindAndAmount()
        {
            var pool = new PoolStore.PoolContent(new PoolStore.Resource[]
            {
                new PoolStore.LimitedProductLicenseResource(new PoolStore.Quantity(3)),
                new PoolStore.UnlimitedProductLicenseResource(),
            });

            var contract = PoolMappings.MapToServerContract(pool);

            // Resources keep their order, and the limited one carries its quantity of 3 through to
            // Amount.Count.
            Assert.Equal(3, Assert.IsType<Contract.LimitedProductLicenseResource>(contract.Resources[0]).Amount.Count);
            Assert.IsType<Contract.UnlimitedProductLicenseResource>(contract.Resources[1]);
        }
    }
}
