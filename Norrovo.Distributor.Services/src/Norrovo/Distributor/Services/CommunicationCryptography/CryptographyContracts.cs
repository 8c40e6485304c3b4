namespace Norrovo.Distributor.Services.CommunicationCryptography
{
    /// <summary>
    /// A symmetric cipher over whole byte arrays.
    /// </summary>
    internal interface IStreamCipher
    {
        byte[] Encrypt(byte[] data);

        byte[] Decrypt(byte[] data);
    }

    internal enum CryptographyDirection
    {
        Encrypt,
        Decrypt,
    }

    /// <summary>
    /// Turns data into its encoded form, one way only.
    /// </summary>
    internal interface IDataEncoder
    {
        byte[] Encode(byte[] data);
    }

    internal interface IDataSigner
    {
        byte[] Sign(byte[] data);

        bool Verify(byte[] data, byte[] signature);
    }

    /// <summary>
    /// An RSA key pair as XML: the server's public key and the client's private key.
    /// </summary>
    internal class CommunicationCryptographyKeys
    {
        public CommunicationCryptographyKeys(string serverPublicKey, string clientPrivateKey)
        {
            ServerPublicKey = serverPublicKey;
            ClientPrivateKey = clientPrivateKey;
        }

        public string ServerPublicKey { get; private set; }

        public string ClientPrivateKey { get; private set; }
    }
}
