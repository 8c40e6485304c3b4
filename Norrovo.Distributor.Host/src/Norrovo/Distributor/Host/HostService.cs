/*
 * Windows service shell that forwards start and stop requests from the service control manager to
 * one composite of named services.
 */
using System.ServiceProcess;
using Norrovo.Distributor.Server.HostedApplications;

namespace Norrovo.Distributor.Host
{
    public partial class HostService : ServiceBase
    {
        private readonly CompositeNamedService services;

        protected override void OnStart(string[] args)
        {
            this.services.Start();
        }

        protected override void OnStop()
        {
            this.services.Stop();
        }
    }
}
