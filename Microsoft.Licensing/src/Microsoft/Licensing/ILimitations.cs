/*
 * Limits on a license or feature: expiry date and period, grace period, working time, and total
 * and concurrent usage. IsUnlimited tells whether a given limit value stands for no limit.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Licensing
{
	[ComVisible(true)]
	[Guid("D193ABBE-6D7B-4cb5-9F33-B87335C2D39D")]
	public interface ILimitations
	{
		DateTime ExpireDate { get; }

		TimeSpan GracePeriod { get; }

		TimeSpan WorkingTimeLimit { get; }

		uint TotalUsageLimit { get; }

		uint ConcurrentUsageLimit { get; }

		bool IsUnlimited(object limitValue);

		TimeSpan ExpirationPeriod { get; }
	}
}
