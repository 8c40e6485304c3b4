/*
 * Holds fixed user-facing text for activation failures: over-limit keys, expired or disabled
 * licenses, machine or tag mismatches, unsupported runtime versions, wrong products, linked-store
 * selection and distributor-only requests.
 */
using System;

internal static class ActivationErrorMessages
{
	public const string MaxActivationsExceededMessage = "Maximum number of activations exceeded for the provided key.";

	public const string LicenseExpiredMessage = "The License associated with the provided key has Expired.";

	public const string LicenseDisabledMessage = "The License associated with the provided key is Disabled.";

	/// <summary>
	/// ActivationHelpers.FormatErrorMessage returns this same wording for DeviceChanged as its own
	/// literal, so editing this constant does not change that message.
	/// </summary>
	public const string SingleMachineLicenseMessage = "The license associated with the provided key is a Single Machine License. Reactivations of this license are only permitted on the machine on which it was first activated.";

	/// <summary>
	/// FormatErrorMessage repeats this text as a literal for TagsChanged, so the two must be edited
	/// together to stay identical.
	/// </summary>
	public const string CustomTagMismatchMessage = "The license being activated has unmatched Custom Tag constraints. Reactivations of this license are only permitted on matching machine environments.";

	public const string SubscriptionRenewalPendingMessage = "The subscription license being renewed has not yet been authorized for renewal.";

	public const string UnsupportedVersionMessage = "The license being activated is not supported by this version of the runtime assemblies.";

	public const string ProductIdMismatchMessage = "The License associated with the provided Activation Key is not for the expected product.";

	/// <summary>
	/// The two linked-store messages cover zero and more than one compatible store;
	/// FormatErrorMessage has no case for either.
	/// </summary>
	public const string NoLinkedStoreMessage = "The license being activated is of type Linked, but no compatible license stores have been detected.";

	public const string MultipleLinkedStoresMessage = "The license being activated is of type Linked, but multiple compatible license stores have been detected, and as such it was not possible to select a matching store.";

	public const string NonDistributorRuntimeMessage = "The license associated with the provided key is for a Distributor license, but the request was not sent from a Distributor runtime.";
}
