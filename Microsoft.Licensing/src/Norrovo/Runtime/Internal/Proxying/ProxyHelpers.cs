/*
 * Gives a SOAP client an explicit proxy that uses the current user's default credentials whenever
 * the system default proxy sends the client's URL through a proxy, and otherwise leaves the client
 * unchanged.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;

namespace Norrovo.Runtime.Internal.Proxying
{
	public static class ProxyHelpers
	{
		public static void AddProxyCredentialsIfRequired(SoapHttpClientProtocol webRequest)
		{
			WebProxy webProxy = ProxyHelpers.GetProxyFor(new Uri(webRequest.Url));
			if (webProxy != null)
			{
				webRequest.Proxy = webProxy;
			}
		}

		private static WebProxy GetProxyFor(Uri destination)
		{
			IWebProxy defaultWebProxy = WebRequest.DefaultWebProxy;
			if (defaultWebProxy == null)
			{
				return null;
			}
			Uri proxy = defaultWebProxy.GetProxy(destination);
			// GetProxy hands back the destination itself when the URL bypasses the proxy, so no
			// proxy is returned and the client keeps its current setting.
			if (destination.Equals(proxy))
			{
				return null;
			}
			WebProxy webProxy = new WebProxy(proxy);
			// The proxy authenticates with the logged-on user's default credentials.
			webProxy.UseDefaultCredentials = true;
			return webProxy;
		}
	}
}
