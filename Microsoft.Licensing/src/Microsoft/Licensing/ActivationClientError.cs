/*
 * Lists client-side activation failures: request creation, license validity, product checks and
 * installation.
 */
namespace Microsoft.Licensing
{
	public enum ActivationClientError
	{
		FailedCreatingRequest,
		InvalidLicense,
		ProductNameMissing,
		ProductNameMismatch,
		ProductVersionMismatch,
		FailedInstallingLicense
	}
}
