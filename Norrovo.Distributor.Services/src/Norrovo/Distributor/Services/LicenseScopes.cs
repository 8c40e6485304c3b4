/*
 * Fixed scope strings with the "L:" prefix for seat-based, client-required and named-user
 * licenses.
 */
namespace Norrovo.Distributor.Services
{
    static class LicenseScopes
    {
        public static string SeatBased { get { return "L:SeatBased"; } }
        public static string RequiresClient { get { return "L:RequiresClient"; } }
        public static string RequiresNamedUsers { get { return "L:RequiresNamedUsers"; } }
    }
}
