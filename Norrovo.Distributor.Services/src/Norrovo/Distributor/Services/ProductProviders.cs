/*
 * Declares the per-product factories and sources the services depend on. Factories build an
 * allocator, session tracker, usage log and named-user set for a ProductId. There are also a
 * license source, a named-user repository, a usage report builder and a proxy URI provider. Each
 * factory method takes only a ProductId, so one factory instance can be asked for any product.
 */
using System;
using System.Collections.Generic;
using Norrovo.Distributor.Services.Allocation.Reports;
using Norrovo.Distributor.Services.NamedUsers;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services
{
    internal interface IProductAllocatorFactory
    {
        ProductAllocator Create(ProductId productId);
    }

    internal interface IProductSessionTrackerFactory
    {
        ProductSessionTracker Create(ProductId productId);
    }

    internal interface IProductUsageLogFactory
    {
        ProductUsageLog Create(ProductId productId);
    }

    internal interface IProductNamedUsersFactory
    {
        ProductNamedUsers Create(ProductId productId);
    }

    internal interface IProductLicenseSource
    {
        IEnumerable<IProductLicense> GetLicenses(ProductId productId);
    }

    internal interface INamedUserRepository
    {
        bool Exists(string username);
        void Save(IEnumerable<NamedUserModel> namedUsers);
        NamedUserModel[] Load();
    }

    internal interface IUsageReportBuilder
    {
        UsageSummaryReport Build(ProductId productId);
    }

    internal interface IProxySettingsProvider
    {
        Uri GetProxyUri();
    }
}
