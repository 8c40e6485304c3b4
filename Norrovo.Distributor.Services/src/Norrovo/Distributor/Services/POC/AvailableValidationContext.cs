/*
 * Pairs a validation context reference with how long it stays available; both values are fixed at
 * construction.
 */
using System;

namespace Norrovo.Distributor.Services.POC
{
	internal class AvailableValidationContext
	{
		public AvailableValidationContext(ValidationContextReference id, TimeSpan availableTimeSpan)
		{
			Id = id;
			AvailableTimeSpan = availableTimeSpan;
		}

		public ValidationContextReference Id
		{
			get;
			private set;
		}
		public TimeSpan AvailableTimeSpan
		{
			get;
			private set;
		}
	}
}
