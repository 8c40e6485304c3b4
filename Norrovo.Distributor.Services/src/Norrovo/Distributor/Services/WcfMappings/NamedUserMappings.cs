/*
 * Registers AutoMapper maps both ways between the server NamedUserModel and the contract
 * NamedUser, and one way for named-user available positions, then wraps them in extension methods.
 * MapToServerModel on a NamedUser returns a server model, while MapToServerModel on a position
 * returns a contract object.
 */
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Services.NamedUsers;

namespace Norrovo.Distributor.Services.WcfMappings
{
    internal static class NamedUserMappings
    {
        internal static void Initialize()
        {
            Mapper.CreateMap<NamedUserModel, NamedUser>();
            Mapper.CreateMap<NamedUser, NamedUserModel>();
            // The server position type is named through NamedUsers here, while the Services
            // namespace also declares a class of the same name.
            Mapper.CreateMap<NamedUsers.NamedUserAvailablePosition, Contracts.NamedUserAvailablePosition>();
        }

        internal static NamedUserModel MapToServerModel(this NamedUser namedUser)
        {
            return Mapper.Map<NamedUser, NamedUserModel>(namedUser);
        }

        internal static NamedUser MapToContractModel(this NamedUserModel model)
        {
            return Mapper.Map<NamedUserModel, NamedUser>(model);
        }
        
        /// <summary>
        /// Returns an array, so the whole sequence is converted at once.
        /// </summary>
        internal static NamedUser[] MapToContractModel(this System.Collections.Generic.IEnumerable<NamedUserModel> models)
        {
            return AutoMapperMappings.Map<NamedUserModel, NamedUser>(models);
        }

        /// <summary>
        /// Takes a server position and returns the contract NamedUserAvailablePosition.
        /// </summary>
        internal static Contracts.NamedUserAvailablePosition MapToServerModel(this NamedUsers.NamedUserAvailablePosition position)
        {
            return Mapper.Map<NamedUsers.NamedUserAvailablePosition, Contracts.NamedUserAvailablePosition>(position);
        }

        internal static Contracts.NamedUserAvailablePosition[] MapToContractModel(this System.Collections.Generic.IEnumerable<NamedUsers.NamedUserAvailablePosition> positions)
        {
            return AutoMapperMappings.Map<NamedUsers.NamedUserAvailablePosition, Contracts.NamedUserAvailablePosition>(positions);
        }
    }
}
