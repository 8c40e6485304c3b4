/// <summary>
/// Contract for a step that turns an input byte array into an output byte array.
/// </summary>
internal interface ITransformer
{
	byte[] Transform(byte[] data);
}
