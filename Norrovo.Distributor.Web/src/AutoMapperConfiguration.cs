/*
 * Registers AutoMapper maps from service contract types to the web view models in the static
 * Mapper configuration. CreateAll runs every registration and is called once when the application
 * starts.
 */
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Web.Models;

namespace Norrovo.Distributor.Web
{
  public class AutoMapperConfiguration
  {
    public static void CreateAll()
    {
      Create_ProductComponent_ProductModel();
      Create_LicenseResource_LicenseDetail();
      Create_ActivationRecordModel();
      Mapper.CreateMap<NamedUser, NamedUserModel>();
    }

    public static void Create_ProductComponent_ProductModel()
    {
      Mapper.CreateMap<ProductId, ProductModel>();
    }

    public static void Create_LicenseResource_LicenseDetail()
    {
      Mapper.CreateMap<LicenseFeature, LicenseFeatureModel>();
      
      Mapper.CreateMap<LicenseDetail, LicenseDetailModel>();      
    }

    public static void Create_ActivationRecordModel()
    {
      Mapper.CreateMap<ActivationSummary, ActivationRecordModel>()
        .ForMember(x => x.ForDisplayAlternateRow, opt => opt.Ignore());      
    }
  }
}
