/// <summary>
/// Holds the entries that Handle reads as an array. GetItem returns an entry's nsm and throws
/// EngineException for a null slot.
/// </summary>
internal class LicenseItemTable : VersionedSerializable {
    private Uf2020_6e3db[] entries;
    internal LicenseItem GetItem(int index) {
        // An index outside the array throws IndexOutOfRangeException before the null check runs.
        Uf2020_6e3db entry = entries[index];
        if (entry == null) {
            throw new Norrovo.Engine.EngineException("{2D42DD38-B8DB-4d76-AB87-442792281AA6}");
        }
        return entry.nsm;
    }
    public override void Handle(BinaryObjectReader reader) {
        entries = ReadHelpers.ReadArray<Uf2020_6e3db>(reader);
    }
    public LicenseItemTable() {
    }
}
