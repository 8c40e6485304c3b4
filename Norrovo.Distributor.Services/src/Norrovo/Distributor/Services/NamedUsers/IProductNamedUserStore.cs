/*
 * Contract for listing named users, assigning one with a lock duration, unassigning one and
 * finding open positions.
 */
namespace Norrovo.Distributor.Services.NamedUsers
{
    public interface IProductNamedUserStore
    {
        NamedUserModel[] All();
        void Assign(string username, int lockDuration);
        void Unassign(string username);
        NamedUserAvailablePosition[] Available();
    }
}
