/*
 * Contract for persisting named users: a membership check by user name, saving a sequence of
 * NamedUserModel values, and reading them all back as an array.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Services.Allocation;
using Norrovo.Distributor.Services.NamedUsers;
using Norrovo.Distributor.Contracts;
namespace Norrovo.Distributor.Services
{
    interface INamedUserStore
    {
        bool IsNamedUser(string userName);
        void Save(System.Collections.Generic.IEnumerable<NamedUserModel> users);
        NamedUserModel[] GetAll();
    }
}
