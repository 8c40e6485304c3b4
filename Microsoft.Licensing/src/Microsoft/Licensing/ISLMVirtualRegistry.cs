/*
 * Lets a host provide its own value storage; the ref done flags report back whether the host
 * handled each read or write.
 */
namespace Microsoft.Licensing {
    public interface ISLMVirtualRegistry {
        object VirtualRegistryReadValue(string path, string entryName, ref bool done);
        void VirtualRegistryWriteValue(string path, string entryName, object entryValue, ref bool done);
        bool IsStorageAccessible();
        void ConfigurePermissions();
    }
}
