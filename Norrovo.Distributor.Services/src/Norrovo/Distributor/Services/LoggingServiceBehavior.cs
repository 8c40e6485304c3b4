/*
 * A WCF service behavior and error handler that holds an injected LogSink. Its IServiceBehavior
 * hooks, HandleError and the static fault routine all pass their arguments through
 * SLMRuntime.ExecuteMethod. When a service operation throws, WCF calls ProvideFault first to
 * choose the fault message sent to the client. It calls HandleError afterwards, and the bool it
 * returns tells WCF whether the error was handled.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using Microsoft.Licensing;
using Norrovo.Distributor.Core.Logging;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Norrovo.Distributor.Services
{
    internal class LoggingServiceBehavior
        : IErrorHandler, IServiceBehavior
    {
        /// <summary>
        /// Only the instance methods pass this object to ExecuteMethod; the static LogFault passes
        /// null, so it has no instance from which to reach the sink.
        /// </summary>
        private readonly LogSink _sink;

        public LoggingServiceBehavior(LogSink sink)
        {
            _sink = sink;
        }

        /// <summary>
        /// fault may be null on entry, meaning WCF's default fault; whatever LogFault returns
        /// replaces it, including null.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            fault = LogFault(error, version, fault);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Message LogFault(Exception error, MessageVersion version, Message fault)
        {
            var arguments = new object[] { error, version, fault };
            return (Message)SLMRuntime.ExecuteMethod(null, "7f84cdac24074a24ba51f1a06f5c4f6d", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HandleError(Exception error)
        {
            var arguments = new object[] { error };
            return (bool)SLMRuntime.ExecuteMethod(this, "a9003ad0fd7b4531880ee121008715fb", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var arguments = new object[] { serviceDescription, serviceHostBase };
            SLMRuntime.ExecuteMethod(this, "bd7bf8d1256b4db1966e9197428de83e", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
            var arguments = new object[] { serviceDescription, serviceHostBase, endpoints, bindingParameters };
            SLMRuntime.ExecuteMethod(this, "975d3ca2deb5455bbad3bc3123ad1a33", "", arguments, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var arguments = new object[] { serviceDescription, serviceHostBase };
            SLMRuntime.ExecuteMethod(this, "02b551756d324625a44b1dc3e7dbaeb8", "", arguments, null, null);
        }
    }
}
