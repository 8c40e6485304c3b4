/*
 * Holds a single limit: MaxBlockSize, which is 1 << 10, that is 1024.
 */
namespace Norrovo.Distributor.Services
{
    enum Limits
    {
        MaxBlockSize = 1 << 10
    }
}
