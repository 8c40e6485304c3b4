/// <summary>
/// RSA key sizes, each valued at its bit length; the single member is 1024.
/// </summary>
internal enum RsaKeySize
{
	Bits1024 = 1024
}
