/*
 * Lists the license blobs stored for a product. Each raw byte array is wrapped in a LicenseBlob
 * whose Content is that array, and one WCF service object handles all calls.
 */
using System;
using System.Linq;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Client.LicenseEnumeration;
using System.ServiceModel;
namespace Norrovo.Distributor.Services
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	internal class LicenseEnumerationService : ILicenseEnumeration, IClientEndpoint
	{
		private readonly ILicenseBlobSource licenseBlobs;
		
		public LicenseEnumerationService(ILicenseBlobSource blobs)
		{
			licenseBlobs = blobs;
		}
		
		public LicenseBlob[] FetchCandidates(ProductId productId)
		{
			// Select is lazy, so ToArray forces it and wraps each byte array exactly once. An
			// empty source gives an empty array.
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(licenseBlobs.FetchLicenses(WcfMappings.ProductMappings.MapToProductId(productId)), (byte[] content) => new LicenseBlob { Content = content }));
		}
	}
}
