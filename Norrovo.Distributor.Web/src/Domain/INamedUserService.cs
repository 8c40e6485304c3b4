/*
 * Contract for named users per product: listing them, assigning or unassigning a username with a
 * lock duration, and listing available positions.
 */
using Norrovo.Distributor.Contracts;

namespace Norrovo.Distributor.Web.Domain
{
    public interface INamedUserService
    {
        NamedUser[] All(ProductId productId);

        void Assign(ProductId productId, string username, int lockDuration);

        void Unassign(ProductId productId, string username);

        NamedUserAvailablePosition[] Available(ProductId productId);
    }
}
