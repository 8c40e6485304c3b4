/*
 * Holds certificate sources together with runtime state, both fixed by the constructor; the class
 * exposes no members that use them.
 */
namespace Norrovo.Distributor.Services
{
    internal class CertificateSourcesBinding
    {
        private readonly CertificateSources _certificateSources;
        private readonly RuntimeState _runtimeState;

        public CertificateSourcesBinding(CertificateSources certificateSources, RuntimeState runtimeState)
        {
            _runtimeState = runtimeState;
            _certificateSources = certificateSources;
        }
    }
}
