/*
 * Ninject module that wires the distributor's services. Load registers object mappings and binds
 * each interface to its implementation. It then scans this assembly for classes marked
 * ServiceBehavior and, through ServiceHostBinder, binds each one to a NamedServiceHost that will
 * host it in a SingletonServiceHost. Hosted-service names come from each class's service-contract
 * interface, and hosts are built only when started. ServiceHostSource is resolved last, once every
 * binding exists.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using Norrovo.Distributor.Services.Allocation.Repository;
using log4net;
using Ninject;
using Ninject.Modules;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Core.ServiceResolver;
using Norrovo.Distributor.Core.Settings;
using Norrovo.Distributor.Server.HostedApplications;
using Norrovo.Distributor.Services.CommunicationCryptography;
using Norrovo.Distributor.Services.Hosting;
using Norrovo.Distributor.Services.LicenseProcurement;
using Norrovo.Distributor.Services.LicensingActivation;
using Norrovo.Distributor.Services.Products;
using Norrovo.Distributor.Services.Utils;
using Norrovo.Distributor.Services.WcfMappings;
using Ninject.Extensions.Conventions;

namespace Norrovo.Distributor.Services {
    public class ServiceModule : NinjectModule
    {
        /// <summary>
        /// Binding generator for the convention scan. It gives each scanned class a NamedService
        /// binding named after the full name of its one ServiceContract interface; Single throws if
        /// there are none or several.
        /// </summary>
        class ServiceHostBinder : Ninject.Extensions.Conventions.BindingGenerators.IBindingGenerator
        {
            IEnumerable<Ninject.Syntax.IBindingWhenInNamedWithOrOnSyntax<object>> Ninject.Extensions.Conventions.BindingGenerators.IBindingGenerator.CreateBindings(Type type, Ninject.Syntax.IBindingRoot bindingRoot)
            { 
                // Resolves the scanned class itself from the kernel. SingletonServiceHost receives
                // this delegate as a constructor argument.
                Func<Ninject.Activation.IContext, object> serviceProvider = context => context.Kernel.Get(type);
                // Returns a delegate, so no host is created during binding. A host is requested
                // from the kernel each time NamedServiceHost.OnStart invokes it.
                Func<Ninject.Activation.IContext, Func<ServiceHost>> serviceHostProvider = context => () => context.Kernel.Get<SingletonServiceHost>(ConstructorArguments<SingletonServiceHost>.Create(serviceProvider));

                // The two WithConstructorArgument calls match NamedServiceHost's constructor
                // parameters by type: the string goes to name, and the Func<ServiceHost> goes to
                // serviceHostProvider.
                yield return bindingRoot.Bind<NamedService>().To<NamedServiceHost>()
                    .WithConstructorArgument(context => type.GetInterfaces().Where( i=>i.GetCustomAttributes(false).Any(attr=>attr is ServiceContractAttribute)).Single().FullName)
                    .WithConstructorArgument(serviceHostProvider) as Ninject.Syntax.IBindingWhenInNamedWithOrOnSyntax<object>;
            }
        }


        #region Overrides of NinjectModule

        /// <summary>
        /// Loads the module into the kernel.
        /// </summary>
        public override void Load() {
            AutoMapperMappings.Register();

            Bind<AddressForInterfaceResolver>().To<SettingsReaderAddressForInterfaceResolver>();

            // Each consumer gets a sink created for its own type.
            Bind<LogSink>().ToMethod(context=>SystemDiagnosticsTraceLogSinkFactory.Instance.CreateFor(context.Request.Target.Type));
            Bind<SettingsReader>().To<ConfigurationManagerAppSettingsReader>();
            Bind<ILog>().ToMethod(x=>AllocationOperationAuditLoggerFactory.GetLogger());
            Bind<ICommunicationCryptographyKeyProvider>().To<CommunicationCryptographyKeyProvider>();
            Bind<ILicenseProcurementService>().To<LicenseProcurementService>();

            // For these two targets only, ProductId is taken from the parameter named productId on
            // the request two levels up. That resolution must pass exactly one such parameter.
            Bind<ProductId>().ToMethod(c => (ProductId)c.Request.ParentRequest.ParentRequest.Parameters.Single(p=>p.Name == "productId").GetValue(c, null)).WhenInjectedInto<SymmetricCryptographyProvider>();
            Bind<ProductId>().ToMethod(c => (ProductId)c.Request.ParentRequest.ParentRequest.Parameters.Single(p=>p.Name == "productId").GetValue(c, null)).WhenInjectedInto<ActivationServerProxy>();
            Bind<ProductDataMapper>().To<ProductMapper>();
            Bind<IActivationCodesProvider>().To<ActivationCodesProvider>();
            Bind<IProductProvider>().To<ProductProvider>();
            Bind<ILicenseRepository>().To<LicenseRepository>();
            Bind<IActivationServerProxy>().To<ActivationServerProxy>();
            // One shared runtime; ILicenseBlobSource below resolves to this same instance.
            Bind<DistributorRuntime>().ToSelf().InSingletonScope();
            Bind<ILicenseBlobSource>().ToMethod(c => c.Kernel.Get<DistributorRuntime>());
            Bind<INamedUserRepositoryFactory>().To<NamedUserRepositoryFactory>();
            Bind<IProductAllocatorFactory>().To<ProductAllocatorFactory>();
            Bind<INamedUserRepository>().To<NamedUserRepository>();
            // These are two separate bindings to LicenseStore, each in the default transient
            // scope, so the two interfaces receive different instances.
            Bind<IProductStore>().To<Products.Data.LicenseStore>();
            Bind<IProductLicenseStore>().To<Products.Data.LicenseStore>();
            Bind<IProductActivator>().To<ActivationService>();
            Bind<IProxySettingsProvider>().To<ProxySettingsProvider>();
            // Added alongside the NamedService bindings generated by the scan below, so resolving
            // all NamedService instances includes it.
            Bind<NamedService>().To<LicenseRenewalService>();
            
            // IncludingNonePublicTypes lets internal classes that carry ServiceBehaviorAttribute
            // be found.
            Kernel.Bind(p=>p.FromAssemblyContaining(typeof (ServiceModule)).IncludingNonePublicTypes().SelectAllClasses().WithAttribute<ServiceBehaviorAttribute>().BindWith<ServiceHostBinder>());
            Bind<ServiceHostSource>().ToSelf();

            // Resolved here, after every binding above, so its dependencies can be satisfied
            // during module load.
            var serviceHostBinder = Kernel.Get<ServiceHostSource>();
        }
        #endregion
    }
}
