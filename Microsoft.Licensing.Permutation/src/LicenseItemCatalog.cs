/// <summary>
/// Wraps a LicenseItemTable. The reader constructor passes the reader to ybt, Handle forwards the
/// reader to the table's ybt, and GetItem forwards the lookup to the table.
/// </summary>
internal class LicenseItemCatalog : VersionedSerializable {
    internal LicenseItemTable table = new LicenseItemTable();
    internal LicenseItemCatalog() {
    }
    internal LicenseItemCatalog(BinaryObjectReader reader) {
        ybt(reader);
    }
    internal LicenseItem GetItem(int index) {
        LicenseItem item = table.GetItem(index);
        return item;
    }
    public sealed override void Handle(BinaryObjectReader reader) {
        table.ybt(reader);
    }
}
