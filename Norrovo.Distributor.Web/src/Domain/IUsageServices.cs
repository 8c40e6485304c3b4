/*
 * Contract with one operation that summarizes usage for a given product id.
 */
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Web.Domain
{
    public interface IUsageServices
    {
        UsageSummary Summarize(ProductId id);
    }
}
