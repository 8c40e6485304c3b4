/*
 * Immutable record of a named-user lease position, holding its lease identifier, expiry, usable
 * and available token counts and a volume-license flag, all set once by the constructor.
 */
using System;

namespace Norrovo.Distributor.Services
{
    internal class NamedUserAvailablePosition
    {
        public string AvailablePosition { get; private set; }
        public DateTime ExpirationDate { get; private set; }
        public int UsableTokens { get; private set; }
        public int AvailableTokens { get; private set; }
        public bool IsVolumeLicense { get; private set; }

        public NamedUserAvailablePosition(string leaseIdentifier, DateTime expirationDate, int usableTokens, int availableTokens, bool isVolumeLicense)
        {
            UsableTokens = usableTokens;
            AvailableTokens = availableTokens;
            ExpirationDate = expirationDate;
            // The leaseIdentifier argument is stored under the name AvailablePosition.
            AvailablePosition = leaseIdentifier;
            IsVolumeLicense = isVolumeLicense;
        }
    }
}
