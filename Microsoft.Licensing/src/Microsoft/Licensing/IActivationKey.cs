/*
 * Exposes an activation key's ticket bytes, a short ticket, its format and its provider type.
 */
namespace Microsoft.Licensing
{
	public interface IActivationKey
	{
		byte[] Ticket { get; }

		byte[] ShortTicket { get; }

		ActivationKeyFormat KeyFormat { get; }

		LicenseTicketProviderType TicketProviderType { get; }
	}
}
