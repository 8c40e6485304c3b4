/*
 * Serves a product's configuration as a single byte array: it fetches the licenses stored for the
 * product and merges them with ChunkCombiner.Combine.
 */
using System;
using System.Linq;
using Norrovo.Distributor.Contracts.Client.LicenseEnumeration;
using Norrovo.Distributor.Contracts.Server;
using System.ServiceModel;
namespace Norrovo.Distributor.Services
{
	/// <summary>
	/// InstanceContextMode.Single makes WCF use one service object for every call, so the blob
	/// source is shared across requests.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	internal class BatchProductConfigurationService : IBatchProductConfiguration, IClientEndpoint
	{
		private readonly ILicenseBlobSource licenseBlobs;
		
		public BatchProductConfigurationService(ILicenseBlobSource blobs)
		{
			licenseBlobs = blobs;
		}
		
		public byte[] FetchProductConfiguration(Norrovo.Distributor.Contracts.ProductId productId)
		{
			// The contract ProductId is mapped to the internal type before lookup. ToArray
			// enumerates the licenses once, which gives Combine a fixed array.
			byte[][] a = System.Linq.Enumerable.ToArray(licenseBlobs.FetchLicenses(WcfMappings.ProductMappings.MapToProductId(productId)));
			return ChunkCombiner.Combine(a);
		}
	}
}
