/*
 * Joins a host name and a relative path with a slash into an absolute Uri.
 */
using System;

namespace Norrovo.Distributor.Services.LicensingActivation {
    static class ActivationServiceAddressFactory
    {
        public static Uri CreateActivationServiceUri(string hostName, Uri relativeUri)
        {
            var uriParts = new string[] { hostName, relativeUri.ToString() };
            var parsableUri = string.Join(@"/", uriParts);

            var uriLocal = new Uri(parsableUri);
            return uriLocal;
        }
    }
}
