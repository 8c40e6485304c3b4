/*
 * A WCF endpoint behavior whose four IEndpointBehavior hooks each pack their parameters into an
 * object array and pass it, together with the behavior instance, to SLMRuntime.ExecuteMethod.
 */
using System.Runtime.CompilerServices;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Microsoft.Licensing;

namespace Norrovo.Distributor.Services
{
    internal class LoggingEndpointBehavior
        : IEndpointBehavior
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
            var arguments = new object[] { endpoint, bindingParameters };
            SLMRuntime.ExecuteMethod(this, "2eef788d7c294320b87a6b5a18cc040e", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            var arguments = new object[] { endpoint, clientRuntime };
            SLMRuntime.ExecuteMethod(this, "c6a00c10296e482c9007087dc3b8eccb", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            var arguments = new object[] { endpoint, endpointDispatcher };
            SLMRuntime.ExecuteMethod(this, "7456bfd2f66e4565a258423dbd095c2a", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(ServiceEndpoint endpoint)
        {
            var arguments = new object[] { endpoint };
            SLMRuntime.ExecuteMethod(this, "75c1166f51b743bb9e09040b9d8a541f", "", arguments, null, null);
        }
    }
}
