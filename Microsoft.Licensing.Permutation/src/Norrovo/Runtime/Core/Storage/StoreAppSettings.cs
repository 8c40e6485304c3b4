/*
 * Names the application setting checked during RegistryEntityStore's readiness test.
 */
namespace Norrovo.Runtime.Core.Storage {
    class StoreAppSettings {
        internal const string RedirectMachineToUser = "Norrovo.RedirectMachineToUser";
    }
}
