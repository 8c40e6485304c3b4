/// <summary>
/// Wraps the licence item table that a method body reads from its stream.
/// </summary>
internal class LicenseItemCatalog : Eh2020_6e3db {
    internal LicenseItemTable table = new LicenseItemTable();
    internal LicenseItemCatalog() {
    }
    /// <summary>
    /// Reads right away, so the catalog is filled once construction finishes.
    /// </summary>
    internal LicenseItemCatalog(EG2020_6e3db reader) {
        ybt(reader);
    }
    internal LicenseItem GetItem(int index) {
        LicenseItem item = table.GetItem(index);
        return item;
    }
    public sealed override void ybt(EG2020_6e3db reader) {
        table.ybt(reader);
    }
}
