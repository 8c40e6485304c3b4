/*
 * Supplies fixed template keys, each prefixed "L:", naming the seat-based, requires-client and
 * requires-named-users license flags.
 */
namespace Norrovo.Distributor.Services
{
    internal static class LicenseTemplates
    {
        public static string LmServiceModeRsa { get { return "L:SeatBased"; } }
        public static string LmContainsOfflineLicenseData { get { return "L:RequiresClient"; } }
        public static string lmContainsNamedUsers { get { return "L:RequiresNamedUsers"; } }
    }
}
