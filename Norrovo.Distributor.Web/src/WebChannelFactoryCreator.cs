/*
 * Builds WCF channel factories for a service address over WS-HTTP with no security. Received
 * messages may be up to 4 MiB (4 × 1024 × 1024 bytes).
 */
using System;
using System.ServiceModel;
using Norrovo.Distributor.Core.ServiceResolver;

namespace Norrovo.Distributor.Web
{
  public class WebChannelFactoryCreator : ChannelFactoryCreator
  {
    public ChannelFactory<T> Create<T>(Uri address)
    {
      var binding = new WSHttpBinding(SecurityMode.None)
      {
        MaxReceivedMessageSize = 4194304
      };
      return new ChannelFactory<T>(binding, new EndpointAddress(address));
    }
  }
}
