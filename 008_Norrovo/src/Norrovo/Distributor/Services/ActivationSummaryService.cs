using System.ServiceModel;
using Norrovo.Distributor.Contracts.Server;

namespace Norrovo.Distributor.Services
{
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single)]
    internal class ActivationSummaryService : Xl2072_6e3db, IActivationSummary
    {
        /// <summary>
        /// Dependencies reach the single instance once and are held for the host's lifetime.
        /// </summary>
        public ActivationSummaryService( zh2072_6e3db store, Jx2072_6e3db handler ) : 
                base(store, handler)
        {
        }
    }
}
