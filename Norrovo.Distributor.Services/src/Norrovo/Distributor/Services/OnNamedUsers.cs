/*
 * Converts named users in both directions between the NamedUser contract and the internal
 * NamedUserModel. Available positions convert one way only, from the internal type to the contract
 * type. All of this goes through AutoMapper maps that CreateMaps must register first.
 */
namespace Norrovo.Distributor.Services
{
	using System.Collections.Generic;

	using AutoMapper;

	using Norrovo.Distributor.Contracts;
	using Norrovo.Distributor.Services.NamedUsers;
	using Norrovo.Distributor.Services.WcfMappings;

	static class OnNamedUsers
	{
		internal static void CreateMaps()
		{
			Mapper.CreateMap<NamedUserModel, NamedUser>();
			// The reverse map is what lets ToModel turn an incoming contract into a model;
			// positions have only the forward map.
			Mapper.CreateMap<NamedUser, NamedUserModel>();
			Mapper.CreateMap<Norrovo.Distributor.Services.NamedUsers.NamedUserAvailablePosition, Norrovo.Distributor.Contracts.NamedUserAvailablePosition>();
		}

		internal static NamedUserModel ToModel(this NamedUser @this)
		{
			return Mapper.Map<NamedUser, NamedUserModel>(@this);
		}

		internal static NamedUser ToContract(this NamedUserModel @this)
		{
			return Mapper.Map<NamedUserModel, NamedUser>(@this);
		}

		/// <summary>
		/// Both ToContracts overloads are chosen by element type and map eagerly into a new array.
		/// </summary>
		internal static NamedUser[] ToContracts(this IEnumerable<NamedUserModel> @this)
		{
			return @this.Map<NamedUserModel, NamedUser>();
		}

		internal static Norrovo.Distributor.Contracts.NamedUserAvailablePosition ToContract(this Norrovo.Distributor.Services.NamedUsers.NamedUserAvailablePosition @this)
		{
			return Mapper.Map<Norrovo.Distributor.Services.NamedUsers.NamedUserAvailablePosition, Norrovo.Distributor.Contracts.NamedUserAvailablePosition>(@this);
		}

		internal static Norrovo.Distributor.Contracts.NamedUserAvailablePosition[] ToContracts(this IEnumerable<Norrovo.Distributor.Services.NamedUsers.NamedUserAvailablePosition> @this)
		{
			return @this.Map<Norrovo.Distributor.Services.NamedUsers.NamedUserAvailablePosition, Norrovo.Distributor.Contracts.NamedUserAvailablePosition>();
		}
    }
}
