internal static class ByteXorExtensions {
}
