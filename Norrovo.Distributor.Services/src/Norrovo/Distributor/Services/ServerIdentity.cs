namespace Norrovo.Distributor.Services
{
    /// <summary>
    /// This server's identity: the key a client context is read against is the id of the
    /// distributor runtime's machine store.
    /// </summary>
    internal class ServerIdentity
    {
        private readonly DistributorRuntime runtime;

        public ServerIdentity(DistributorRuntime runtime)
        {
            this.runtime = runtime;
        }

        public string GetKey()
        {
            return runtime.MachineStoreId();
        }
    }
}
