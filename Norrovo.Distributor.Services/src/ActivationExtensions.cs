/*
 * Builds the activation service URL over plain HTTP; Single() throws unless exactly one activation
 * server is listed.
 */
using System.Linq;

internal static class ActivationExtensions
{
    internal static string GetActivationServiceUrl(this Microsoft.Licensing.ISLMActivation activation)
    {
        return "http://" + activation.ActivationServers.Single() + "/SLMServerWS/ActivationWS.svc";
    }
}
