using System.Linq;
using System.ServiceModel;
using Norrovo.Distributor.Core.ServiceResolver;

namespace Norrovo.Distributor.Services.Hosting
{
    /// <summary>
    /// Hosts one service instance at the address the resolver gives its contract, over
    /// WSHttpBinding with no security and messages up to 4 MB, as the clients call it, with the
    /// services' logging behaviour.
    /// </summary>
    internal class SingletonServiceHost : ServiceHost
    {
        public SingletonServiceHost(object singletonInstance, AddressForInterfaceResolver addressForInterfaceResolver, LoggingServiceBehavior loggingServiceBehavior)
            : base(singletonInstance)
        {
            Description.Behaviors.Add(loggingServiceBehavior);
            var contract = singletonInstance.GetType().GetInterfaces().Single(i => i.IsDefined(typeof(ServiceContractAttribute), false));
            var binding = new WSHttpBinding(SecurityMode.None) { MaxReceivedMessageSize = 4194304 };
            AddServiceEndpoint(contract, binding, addressForInterfaceResolver.Resolve(contract.FullName));
        }
    }

    /// <summary>
    /// Resolved once while ServiceModule loads; it holds nothing.
    /// </summary>
    internal class ServiceHostSource
    {
    }
}
