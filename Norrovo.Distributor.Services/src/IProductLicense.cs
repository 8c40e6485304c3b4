/*
 * Exposes one product license: its ProductId, optional concurrency and lock-duration limits, and
 * seat, client and named-user flags. It also yields feature limitations and detail, summary and
 * activation-result views.
 */
using System.Collections.Generic;
using Norrovo.Distributor.Services.Core.License;
using Norrovo.Distributor.Services.Products;

internal interface IProductLicense
{
	ProductId ProductId { get; }

	int? MaxConcurrentUsage { get; }

	IEnumerable<FeatureResourceLimitations> GenerateFeatureLimitations();

	LicenseDetail GetLicenseDetail();

	ActivationSummary GetActivationSummary();

	ActivationResult GetActivationResult();

	bool IsSeatBased { get; }

	bool RequiresClient { get; }

	bool RequiresNamedUsers { get; }

	int? NamedUserLockDuration { get; }
}
