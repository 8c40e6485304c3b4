/*
 * Exposes IUsageSummary over WCF, leaving all work to ReportVisitor, which is given a pool store,
 * lease reports and a usage summary report.
 */
using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services.Allocation
{
    /// <summary>
    /// One instance serves every call, so any state in the base class is shared between calls.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class UsageSummaryService : ReportVisitor, IUsageSummary
    {
        public UsageSummaryService(Products.PoolStore context, Reports.LeaseReports repository,
            Norrovo.Distributor.Services.Allocation.Reports.UsageSummaryReport report) : base(context, repository, report)
        {
        }
    }
}
