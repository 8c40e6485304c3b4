/*
 * Registers AutoMapper maps from the core license types (activation outcomes, results, summaries,
 * license details and features) to the server contract types, plus feature resources to feature
 * ids. Extension methods are built on those maps. ActivationOutcome maps to the differently named
 * ActivatedLicenseState contract. Feature ids come back into the domain by filename rather than
 * through AutoMapper.
 */
using AutoMapper;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Services.Core.License;
using ActivationOutcome = Norrovo.Distributor.Services.Core.License.ActivationOutcome;
using ActivationResult = Norrovo.Distributor.Services.Core.License.ActivationResult;
using ActivationSummary = Norrovo.Distributor.Services.Core.License.ActivationSummary;
using LicenseDetail = Norrovo.Distributor.Services.Core.License.LicenseDetail;
using LicenseFeature = Norrovo.Distributor.Services.Core.License.LicenseFeature;

namespace Norrovo.Distributor.Services.WcfMappings
{
    internal static class LicenseMappings
    {
        internal static void Initialize()
        {
            /*
             * Map domain model to server response.
             */
            Mapper.CreateMap<ActivationOutcome, Contracts.Server.ActivatedLicenseState>();
            Mapper.CreateMap<ActivationResult, Contracts.Server.ActivationResult>();
            Mapper.CreateMap<ActivationSummary, Contracts.Server.ActivationSummary>();
            // Features is mapped explicitly from the source Features, and each item converts
            // through the LicenseFeature map registered on the next line.
            Mapper.CreateMap<LicenseDetail, Contracts.Server.LicenseDetail>().ForMember(dest => dest.Features, mapper => mapper.MapFrom(src => src.Features));
            Mapper.CreateMap<LicenseFeature, Contracts.Server.LicenseFeature>();
            // This goes only from FeatureResource to FeatureId; the reverse is handled by
            // MapToDomainModel below.
            Mapper.CreateMap<FeatureResource, FeatureId>();
        }

        internal static Contracts.Server.ActivationResult MapToServerModel(this ActivationResult result)
        {
            return Mapper.Map<ActivationResult, Contracts.Server.ActivationResult>(result);
        }

        internal static Contracts.Server.LicenseDetail[] MapToContractModel(this System.Collections.Generic.IEnumerable<LicenseDetail> details)
        {
            return AutoMapperMappings.Map<LicenseDetail, Contracts.Server.LicenseDetail>(details);
        }

        internal static Contracts.Server.ActivationSummary[] MapToContractModel(this System.Collections.Generic.IEnumerable<ActivationSummary> summaries)
        {
            return AutoMapperMappings.Map<ActivationSummary, Contracts.Server.ActivationSummary>(summaries);
        }

        /// <summary>
        /// Uses only the id's Name, read as a filename by FeatureResource.FromFilename; any other
        /// FeatureId members are ignored.
        /// </summary>
        internal static FeatureResource MapToDomainModel(this FeatureId featureId)
        {
            return FeatureResource.FromFilename(featureId.Name);
        }
    }
}
