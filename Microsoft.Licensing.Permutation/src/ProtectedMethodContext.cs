/*
 * Carries what reading a protected method body needs: a resolver for building the instruction
 * reader and a license source for the transformer. The first constructor creates a
 * StoredLicenseSource and subscribes OnNameRead to it, so FeatureName holds the name once that
 * source reads one. With the second constructor, FeatureName stays null.
 */
using Microsoft.Licensing.Runtime;
internal class ProtectedMethodContext {
    private readonly tK2020_6e3db resolver;
    private readonly FY2020_6e3db licenseSource;
    private string featureName;
    internal ProtectedMethodContext(tK2020_6e3db methodResolver, Eu2020_6e3db owner, System.Guid sourceId) {
        resolver = methodResolver;
        licenseSource = new StoredLicenseSource(owner, sourceId, new StoredLicenseSource.NameReadHandler(OnNameRead));
    }
    internal ProtectedMethodContext(tK2020_6e3db methodResolver, FY2020_6e3db source) {
        resolver = methodResolver;
        licenseSource = source;
    }
    public FY2020_6e3db LicenseSource {
        get {
            return licenseSource;
        }
    }
    public ITransformer GetLicense() {
        return licenseSource.oqu();
    }
    internal tM2020_6e3db CreateInstructionReader(BinaryObjectReader reader) {
        tM2020_6e3db instructionReader = new tM2020_6e3db(reader, resolver);
        return instructionReader;
    }
    public string FeatureName {
        get {
            return featureName;
        }
    }
    private void OnNameRead(string name) {
        featureName = name;
    }
}
