/*
 * Register creates every AutoMapper map the services use and must run before any conversion. Map
 * converts a sequence eagerly into a new array using those maps.
 */
namespace Norrovo.Distributor.Services.WcfMappings
{
	using System.Collections.Generic;
	using System.Linq;

	using AutoMapper;

	using Norrovo.Distributor.Contracts;
	using Norrovo.Distributor.Contracts.Client;
	using Norrovo.Distributor.Contracts.Client.Allocation;
	using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
	using Norrovo.Distributor.Contracts.Server;

	public static class AutoMapperMappings
	{
		public static void Register()
		{
		    ProductMappings.CreateMappings();
            PoolMappings.CreateMappings();
            LicenseMappings.CreateMappings();
            OnLeaseReports.CreateMaps();
            OnNamedUsers.CreateMaps();
		}

		internal static TResult[] Map<T, TResult>(this IEnumerable<T> source)
		{
			// ToArray runs the mapping at once, so a missing map fails here rather than later
			// during enumeration.
			return source.Select(item => Mapper.Map<T, TResult>(item)).ToArray();
		}
	}
}
