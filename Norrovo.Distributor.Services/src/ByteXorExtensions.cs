/// <summary>
/// Empty static class that declares no members.
/// </summary>
internal static class ByteXorExtensions {
}
