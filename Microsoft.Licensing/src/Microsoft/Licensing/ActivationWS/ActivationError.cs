namespace Microsoft.Licensing.ActivationWS
{
    /// <summary>
    /// Result codes of the activation web service; a SOAP fault's code name is parsed into one
    /// of these by its member name.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.vendor.example/norrovo/")]
    public enum ActivationError
    {
        Success,
        Failed,
        CommunicationError,
        InvalidRequestData,
        InvalidInputData,
        NumberOfActivationsExceeded,
        LicenseDisabled,
        LicenseExpired,
        InternalServerError,
        TagsChanged,
        TagMismatch,
        DeviceChanged,
        DeviceMismatch,
        InvalidVersion,
        ProductIdMismatch,
        NonDistributorRuntime,
        DistributorFailed,
        GeneratorFailed,
        QuotaExceeded,
        RetryRequired,
    }
}
