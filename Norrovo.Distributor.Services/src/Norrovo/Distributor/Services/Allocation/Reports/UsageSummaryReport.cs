/*
 * Declares a report type with no state or behavior beyond an empty constructor.
 */
using Norrovo.Distributor.Services.Allocation.Repository;
using Norrovo.Distributor.Services.Core.License;

namespace Norrovo.Distributor.Services.Allocation.Reports
{
    public class UsageSummaryReport
    {
        public UsageSummaryReport()
        {
            
        }
    }
}
