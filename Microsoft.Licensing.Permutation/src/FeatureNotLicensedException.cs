/// <summary>
/// Exception for a feature without a usable license; the one-argument constructor passes a null
/// inner exception.
/// </summary>
internal class FeatureNotLicensedException : Microsoft.Licensing.NotLicensedException {
    public FeatureNotLicensedException(string message) : this(message, (System.Exception)null) {
    }
    public FeatureNotLicensedException(string message, System.Exception innerException) : base(message, innerException) {
    }
}
