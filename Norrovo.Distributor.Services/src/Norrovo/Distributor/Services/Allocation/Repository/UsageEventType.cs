/*
 * Names the four kinds of usage event: acquire, release, session open and session close.
 */
namespace Norrovo.Distributor.Services.Allocation.Repository
{
    internal enum UsageEventType
    {
        Acquired = 0,
        Released = 1,
        OpenSession = 2,
        CloseSession = 3,
    }
}
