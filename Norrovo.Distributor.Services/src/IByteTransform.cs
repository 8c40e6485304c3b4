/// <summary>
/// Contract for a one-step mapping from an input byte array to output bytes.
/// </summary>
internal interface IByteTransform
{
	byte[] Transform(byte[] input);
}
