/// <summary>
/// Abstract base for catalog entries, each of which fills itself from a reader through Handle.
/// </summary>
internal abstract class LicenseItem : IActivationHandler {
    public abstract void Handle(BinaryObjectReader reader);
    protected LicenseItem() {
    }
}
