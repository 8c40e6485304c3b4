/// <summary>
/// Contract for a cipher that encrypts and decrypts whole byte arrays.
/// </summary>
internal interface IByteCipher
{
	byte[] Encrypt(byte[] data);

	byte[] Decrypt(byte[] data);
}
