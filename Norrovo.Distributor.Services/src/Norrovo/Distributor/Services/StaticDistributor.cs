/*
 * Lists summaries of the active activations held by the certificate sources. The result is a
 * deferred query, so the sources are read and converted each time the caller enumerates it.
 */
using System.Linq;

namespace Norrovo.Distributor.Services
{
    internal class StaticDistributor
    {
        private readonly CertificateSources _certificateSources;

        public StaticDistributor(CertificateSources certificateSources)
        {
            _certificateSources = certificateSources;
        }

        internal System.Collections.Generic.IEnumerable<Core.License.ActivationSummary> Activations()
        {
            var activations = _certificateSources.ActiveActivations().Select(x => x.ToSummary());
            return activations;
        }
    }
}
