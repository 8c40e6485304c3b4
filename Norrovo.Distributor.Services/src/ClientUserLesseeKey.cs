using System.Linq;

// ReSharper disable once CheckNamespace
internal class ClientUserLesseeKey : zm2072_6e3db
{
    /// <summary>
    /// The key bytes are the user hash followed by the client hash, the reverse of the parameter
    /// order.
    /// </summary>
    public ClientUserLesseeKey(byte[] clientHash, byte[] userHash)
        : base(userHash.Concat(clientHash).ToArray())
    {
        iia = true;
        ihz = true;
    }

    public ClientUserLesseeKey(byte[][] clientUserHashHead)
        : this(clientUserHashHead[0], clientUserHashHead[1])
    {
    }
}
