/*
 * Sets up the Ninject bindings that the web application's kernel resolves. Each service interface
 * maps to one implementation, created anew on each resolution except vendor services, which share
 * a single instance. Settings, address resolution, channel factories and configuration map to
 * their web-side implementations.
 */
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Core.ServiceResolver;
using Norrovo.Distributor.Core.Settings;
using Norrovo.Distributor.Web.Domain;

namespace Norrovo.Distributor.Web
{
  public class ApplicationNinjectModule : Ninject.Modules.NinjectModule
  {
    public override void Load()
    {
      Bind<ILicenseServices>().To<LicenseServices>();
      Bind<IProductServices>().To<ProductServices>();
      Bind<IPoolServices>().To<PoolServices>();
      Bind<IUsageServices>().To<UsageServices>();
      Bind<INamedUserService>().To<NamedUserService>();
      Bind<IVendorServices>().To<VendorServices>().InSingletonScope();
      Bind<SettingsReader>().To<ConfigurationManagerAppSettingsReader>();
      Bind<AddressForInterfaceResolver>().To<SettingsReaderAddressForInterfaceResolver>();
      Bind<ChannelFactoryCreator>().To<WebChannelFactoryCreator>();
      Bind<ConfigurationSource>().To<WebConfigurationSource>();
      // Each log sink is created for the type that receives it, read from the injection target.
      Bind<LogSink>().ToMethod(ctx => SystemDiagnosticsTraceLogSinkFactory.Instance.CreateFor(ctx.Request.Target.Type));
    }
  }
}
