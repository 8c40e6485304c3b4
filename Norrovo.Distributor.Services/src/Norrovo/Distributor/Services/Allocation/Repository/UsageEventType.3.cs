/*
 * Names the four kinds of usage event in the allocation repository.
 */
namespace Norrovo.Distributor.Services.Allocation.Repository {
    enum UsageEventType {
        Acquired,
        Released,
        OpenSession,
        CloseSession
    }
}
