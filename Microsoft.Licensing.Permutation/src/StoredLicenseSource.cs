internal partial class StoredLicenseSource : FY2020_6e3db, IActivationHandler {
    private readonly System.Guid id;
    private readonly object owner;
    public event StoredLicenseSource.NameReadHandler NameRead;
    /// <summary>
    /// Starts empty, so oqu returns null until Handle has read a non-empty name.
    /// </summary>
    private string name = string.Empty;
    public StoredLicenseSource(Eu2020_6e3db licenseOwner, System.Guid sourceId, StoredLicenseSource.NameReadHandler handler) {
        id = sourceId;
        owner = licenseOwner;
        NameRead += handler;
    }
    public ITransformer oqu() {
        if (string.IsNullOrEmpty(name)) {
            return null;
        }
        object result = oqr();
        ITransformer license = result as ITransformer;
        // A result that is not an ITransformer is cast to Exception and becomes the inner
        // exception. A null result gives no inner exception, and any other non-exception object
        // makes the cast throw InvalidCastException.
        if (license == null) {
            throw new FeatureNotLicensedException(name, (System.Exception)result);
        }
        return license;
    }
    public void Handle(BinaryObjectReader reader) {
        // Each call replaces the name and raises NameRead again, even when the name read is empty.
        name = reader.ReadString();
        if (NameRead != null) {
            NameRead.Invoke(name);
        }
    }
    public delegate void NameReadHandler(string name);
}
