/*
 * Kinds of usage event: acquire and release, then session open and close, numbered 0 to 3.
 */
namespace Norrovo.Distributor.Services.Allocation.Repository
{
	internal enum UsageEventType
	{
		Acquired = 0,
		Released = 1,
		OpenSession = 2,
		CloseSession = 3
	}
}
