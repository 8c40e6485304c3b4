/*
 * Contract for a single operation mapping one byte array to another.
 */
namespace Norrovo.Distributor.Services
{
    interface IDataTransform
    {
        byte[] Transform(byte[] data);
    }
}
