/*
 * Builds the http address of the activation web service from the activation's one server.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Channels;
using Microsoft.Licensing;  

namespace Norrovo.Distributor.Services{
internal static class ActivationExtensions
{
	internal static string GetActivationServiceUrl(this ISLMActivation activation)
	{
		// Single() throws InvalidOperationException unless exactly one activation server is
		// listed.
		return "http://" + activation.ActivationServers.Single() + "/SLMServerWS/ActivationWS.svc";
	}
}
}
