/*
 * Maps a ticket provider type to a provider: only the default enum value yields a new
 * ol2020_6e3db, and any other value throws a plain Exception naming the type.
 */
using System;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    internal static class EP2020_6e3db
    {
        public static oF2020_6e3db GetLicenseTicketProvider(LicenseTicketProviderType ticketProviderType)
        {
            if (ticketProviderType == default(LicenseTicketProviderType))
            {
                return new ol2020_6e3db();
            }
            throw new Exception(String.Format("Ticket provider for LicenseTicketType {0} is not available", ticketProviderType));
        }
    }
}
