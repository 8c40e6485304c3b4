/// <summary>
/// Property-name strings for the seat, client and named-user license flags.
/// </summary>
internal static class LicensePropertyNames
{
	public static string SeatBased => "L:SeatBased";

	public static string RequiresClient => "L:RequiresClient";

	public static string RequiresNamedUsers => "L:RequiresNamedUsers";
}
