using System.Linq;

// ReSharper disable once CheckNamespace
internal class ClientUserLesseeKey : zm2072_6e3db
{
    /// <summary>
    /// The key bytes are the client hash followed by the user hash, in the parameter order.
    /// </summary>
    public ClientUserLesseeKey(byte[] clientHash, byte[] userHash)
        : base(clientHash.Concat(userHash).ToArray())
    {
        iia = true;
        ihz = true;
    }

    public ClientUserLesseeKey(byte[][] clientUserHashHead)
        : this(clientUserHashHead[0], clientUserHashHead[1])
    {
    }
}
