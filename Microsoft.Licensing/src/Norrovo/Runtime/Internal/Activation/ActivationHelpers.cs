/*
 * Sends a license request to the activation web service and wraps the outcome in an
 * InternalActivationResponse that holds either the response bytes or an error code. Service faults
 * carry the error name in their SOAP code, which is parsed back into ActivationError. Network
 * failures become CommunicationError with the exception kept, and any other failure becomes
 * Failed. FormatErrorMessage turns a code into display text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Web.Services.Protocols;
using Microsoft.Licensing;
using Microsoft.Licensing.ActivationWS;
using Microsoft.Licensing.Utils;

namespace Norrovo.Runtime.Internal.Activation
{
	public class ActivationHelpers
	{
		/// <summary>
		/// Exceptions from the service call or the response wrapper do not escape: each is logged
		/// and mapped to a result code, so callers only need to check ResultCode.
		/// </summary>
		public static ActivationHelpers.InternalActivationResponse AttemptActivateLicenseRequest(BasicHttpBinding_IActivationWS activationWs, byte[] requestData, string note)
		{
			ActivationHelpers.InternalActivationResponse result;
			try
			{
				byte[] responseBlob = activationWs.ActivateLicense(requestData, note);
				result = new ActivationHelpers.InternalActivationResponse(responseBlob);
			}
			catch (SoapException ex)
			{
				// The fault code's local name is used as the error name; for example, a code named
				// LicenseExpired parses to ActivationError.LicenseExpired.
				string name = ex.Code.Name;
				Log.Write(LogSeverity.Error, "Activation returned Failure Code: " + name);
				result = new ActivationHelpers.InternalActivationResponse(ActivationHelpers.ParseActivationError(name));
			}
			catch (Exception ex2)
			{
				Log.Write(ex2);
				// Counts as a network problem only when the exception is a WebException or
				// directly wraps a WebException or SocketException; deeper nesting falls through
				// to Failed.
				if (ex2 is WebException || ex2.InnerException is WebException || ex2.InnerException is SocketException)
				{
					// Only this branch stores the exception on the response; the SOAP and Failed
					// results carry a null Exception.
					result = new ActivationHelpers.InternalActivationResponse(ActivationError.CommunicationError, ex2);
				}
				else
				{
					result = new ActivationHelpers.InternalActivationResponse(ActivationError.Failed);
				}
			}
			return result;
		}

		/// <summary>
		/// Enum.Parse here is case-sensitive and also accepts numeric text; any name it rejects,
		/// including null or empty, yields Failed instead of throwing.
		/// </summary>
		private static ActivationError ParseActivationError(string errorCodeName)
		{
			ActivationError result;
			try
			{
				result = (ActivationError)Enum.Parse(typeof(ActivationError), errorCodeName);
			}
			catch
			{
				result = ActivationError.Failed;
			}
			return result;
		}

		/// <summary>
		/// Maps each known code to fixed text, several of which match ActivationErrorMessages word
		/// for word. Codes without a case, including Success, fall to the default, which appends
		/// the enum name, or the number when the value has no name.
		/// </summary>
		public static string FormatErrorMessage(ActivationError errorCode)
		{
			switch (errorCode)
			{
			case ActivationError.CommunicationError:
				return "Communication error";
			case ActivationError.InvalidRequestData:
				return "Wrong license request information provided";
			case ActivationError.NumberOfActivationsExceeded:
				return "Maximum number of activations exceeded for the provided key.";
			case ActivationError.LicenseDisabled:
				return "The License associated with the provided key is Disabled.";
			case ActivationError.LicenseExpired:
				return "The License associated with the provided key has Expired.";
			case ActivationError.Failed:
				return "Activation failed";
			case ActivationError.InternalServerError:
				return "Internal server error";
			case ActivationError.TagsChanged:
				return "The license being activated has unmatched Custom Tag constraints. Reactivations of this license are only permitted on matching machine environments.";
			case ActivationError.DeviceChanged:
				return "The license associated with the provided key is a Single Machine License. Reactivations of this license are only permitted on the machine on which it was first activated.";
			case ActivationError.InvalidVersion:
				return "The license being activated is not supported by this version of the runtime assemblies.";
			case ActivationError.ProductIdMismatch:
				return "The License associated with the provided Activation Key is not for the expected product.";
			case ActivationError.NonDistributorRuntime:
				return "The license associated with the provided key is for a Distributor license, but the request was not sent from a Distributor runtime.";
			default:
				return "Unknown error status Code: " + errorCode.ToString();
			}
		}

		public class InternalActivationResponse
		{
			/// <summary>
			/// Success constructor: it chains through the code-only overload, so Exception is null,
			/// and then stores the response bytes.
			/// </summary>
			internal InternalActivationResponse(byte[] responseBlob) : this(ActivationError.Success)
			{
				this.ResponseBlob = responseBlob;
			}

			/// <summary>
			/// Error responses built here and by the next overload leave ResponseBlob null.
			/// </summary>
			internal InternalActivationResponse(ActivationError resultCode) : this(resultCode, null)
			{
			}

			internal InternalActivationResponse(ActivationError resultCode, Exception exception)
			{
				this.ResultCode = resultCode;
				this.Exception = exception;
			}

			public ActivationError ResultCode { get; private set; }

			public byte[] ResponseBlob { get; private set; }

			public Exception Exception { get; private set; }
		}
	}
}
