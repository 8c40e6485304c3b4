/*
 * Builds a lessee key from one instance hash, passed directly or as the only element of an array.
 */
using System.Linq;
using Microsoft.Licensing.Permutation;

// ReSharper disable once CheckNamespace
internal class InstanceLesseeKey : zm2072_6e3db
{
    public InstanceLesseeKey(byte[] instanceHash) : base(instanceHash)
    {
    }

    /// <summary>
    /// Single throws unless the array holds exactly one hash.
    /// </summary>
    public InstanceLesseeKey(byte[][] instanceHashHead)
        : this(instanceHashHead.Single())
    {
    }
}
