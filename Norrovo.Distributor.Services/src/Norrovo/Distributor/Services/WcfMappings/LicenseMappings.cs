/*
 * Registers AutoMapper maps from core license types to server and client contract types in the
 * static Mapper, and exposes extension methods that apply them. CreateMappings must run before any
 * of these methods, or AutoMapper has no map to use. The reverse conversion from FeatureId to
 * FeatureResource does not go through the mapper; it builds the resource from the feature's name.
 */
namespace Norrovo.Distributor.Services.WcfMappings
{
    using AutoMapper;

    internal static class LicenseMappings
    {
        internal static void CreateMappings()
        {
            Mapper.CreateMap<Core.License.ActivationOutcome, Contracts.Server.ActivatedLicenseState>();
            Mapper.CreateMap<Core.License.ActivationResult, Contracts.Server.ActivationResult>();
            Mapper.CreateMap<Core.License.ActivationSummary, Contracts.Server.ActivationSummary>();
            // Features is mapped explicitly from the source Features, and each element relies on
            // the LicenseFeature map registered next.
            Mapper.CreateMap<Core.License.LicenseDetail, Contracts.Server.LicenseDetail>()
                .ForMember(
                    dest => dest.Features,
                    map =>
                    {
                        map.MapFrom(src => src.Features);
                    });
            Mapper.CreateMap<Core.License.LicenseFeature, Contracts.Server.LicenseFeature>();
            Mapper.CreateMap<Core.License.FeatureResource, Contracts.Client.Allocation.FeatureId>();
        }

        internal static Contracts.Server.ActivationResult MapToServerContract(this Core.License.ActivationResult activationResult)
        {
            return Mapper.Map<Core.License.ActivationResult, Contracts.Server.ActivationResult>(activationResult);
        }

        internal static Contracts.Server.LicenseDetail[] MapToServerContract(this System.Collections.Generic.IEnumerable<Core.License.LicenseDetail> licenses)
        {
            // Goes through the AutoMapperMappings helper, which returns an array rather than a
            // lazy sequence.
            return AutoMapperMappings.Map<Core.License.LicenseDetail, Contracts.Server.LicenseDetail>(licenses);
        }

        internal static Contracts.Server.ActivationSummary[] MapToServerContracts(this System.Collections.Generic.IEnumerable<Core.License.ActivationSummary> activations)
        {
            return AutoMapperMappings.Map<Core.License.ActivationSummary, Contracts.Server.ActivationSummary>(activations);
        }

        internal static Core.License.FeatureResource MapToResource(
            this Contracts.Client.Allocation.FeatureId feature)
        {
            // Only the feature's Name is read, and a null feature throws NullReferenceException
            // here.
            return Core.License.FeatureResource.Create(feature.Name);
        }
    }
}
