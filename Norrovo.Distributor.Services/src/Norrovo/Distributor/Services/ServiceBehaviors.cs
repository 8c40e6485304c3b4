/*
 * Supplies the WCF pieces wired around each service. An endpoint behavior applies protobuf-net's
 * endpoint setup and then adds a message inspector to the dispatch runtime. That inspector
 * replaces each incoming request and outgoing reply with a processed message. A service-level
 * error handler rewrites faults. Message processing, fault creation and most behavior hooks hand
 * their arguments to SLMRuntime.ExecuteMethod and use what it returns.
 */
namespace Norrovo.Distributor.Services
{
	using System;
	using System.Collections.ObjectModel;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.ServiceModel.Description;
	using System.ServiceModel.Dispatcher;
	using System.Xml.Serialization;

	using Microsoft.Licensing;

	using ProtoBuf.ServiceModel;

	using ServiceModel.EndpointBehaviors;

	using Norrovo.Distributor.Core.Logging;
	using Norrovo.Messages;

	internal class MessageInspector : IDispatchMessageInspector
	{
		/// <summary>
		/// WCF passes in the correlation state returned by AfterReceiveRequest, which is always
		/// null here; ProcessReply works from the reply alone.
		/// </summary>
		public void BeforeSendReply(ref Message reply, object correlationState)
		{
			reply = ProcessReply(reply);
        }

		private static Message ProcessReply(Message reply)
		{
			return (Message)SLMRuntime.ExecuteMethod(null, "a038d028b46e48adbfc5e96683a75134", "", new object[] { reply }, null, null);
		}

		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
		{
			request = ProcessRequest(request);
			return null;
		}

		private static Message ProcessRequest(Message request)
		{
			return (Message)SLMRuntime.ExecuteMethod(null, "e65e15b27090488eb1d902ddb4513def", "", new object[] { request }, null, null);
		}
    }

	internal class ErrorHandler : IErrorHandler, IServiceBehavior
	{
		private readonly LogSink _log;

		public ErrorHandler(LogSink log)
		{
			_log = log;
		}

		public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
		{
			// The fault WCF would otherwise send goes to CreateFault and is replaced by its
			// result.
			fault = CreateFault(error, version, fault);
		}

		private static Message CreateFault(Exception error, MessageVersion version, Message fault)
		{
			return (Message)SLMRuntime.ExecuteMethod(null, "5c0b82aa8fcc40a884cb7bb91a77ff17", "", new object[] { error, version, fault }, null, null);
		}

		/// <summary>
		/// Returning true tells WCF the error has been handled, so it does not abort the session or
		/// a non-single instance context.
		/// </summary>
		public bool HandleError(Exception error)
		{
			return true;
		}

		public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
		{
			SLMRuntime.ExecuteMethod(this, "9e3264161f1b49be8ad665d10c7b8daf", "", new object[] { serviceDescription, serviceHostBase }, null, null);
		}

		public void AddBindingParameters(
			ServiceDescription serviceDescription,
			ServiceHostBase serviceHostBase,
			Collection<ServiceEndpoint> endpoints,
			BindingParameterCollection bindingParameters)
		{
			SLMRuntime.ExecuteMethod(this, "1da30c7268e3490d869d6c70bab3038c", "", new object[] { serviceDescription, serviceHostBase, endpoints, bindingParameters }, null, null);
		}

		public void ApplyDispatchBehavior(
			ServiceDescription serviceDescription,
			ServiceHostBase serviceHostBase)
		{
			SLMRuntime.ExecuteMethod(this, "dcc7489e354543eda3d8cd669d14593e", "", new object[] { serviceDescription, serviceHostBase }, null, null);
		}
	}

	internal class FxEndpointBehavior : IEndpointBehavior
	{
		public void AddBindingParameters(
			ServiceEndpoint endpoint,
			BindingParameterCollection bindingParameters)
		{
			// Each hook creates its own ProtoEndpointBehavior and calls the matching explicit
			// interface method on it.
			var sharedConfig = new ProtoEndpointBehavior();
			((IEndpointBehavior)sharedConfig).AddBindingParameters(endpoint, bindingParameters);
		}

		public void ApplyClientBehavior(
			ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
			// Client endpoints get no protobuf setup here; the work goes to
			// SLMRuntime.ExecuteMethod instead.
			SLMRuntime.ExecuteMethod(this, "b3e3f0aaf3ec4fa8872f6a4ed7273d40", "", new object[] { endpoint, clientRuntime }, null, null);
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
			var sharedConfig = new ProtoEndpointBehavior();
			((IEndpointBehavior)sharedConfig).ApplyDispatchBehavior(endpoint, endpointDispatcher);
            // Added after the protobuf setup, so every message dispatched through this endpoint
            // passes through MessageInspector.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new MessageInspector());
        }

		public void Validate(ServiceEndpoint endpoint)
		{
			var sharedConfig = new ProtoEndpointBehavior();
			((IEndpointBehavior)sharedConfig).Validate(endpoint);
		}
	}
}
