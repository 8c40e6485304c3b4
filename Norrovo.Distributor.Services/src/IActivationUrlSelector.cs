/*
 * Supplies the activation URI; LicenseRequestor receives one through its constructor.
 */
using System;

internal interface IActivationUrlSelector
{
	Uri GetActivationUrl();
}
