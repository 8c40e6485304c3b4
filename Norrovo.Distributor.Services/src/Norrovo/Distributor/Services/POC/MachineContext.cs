/*
 * Immutable bundle handed to access type selection and renewal. It holds the machine's own data,
 * its users' data, a timestamp, and a function mapping a machine record and a string to an
 * optional integer.
 */
using System;
using System.Collections.Generic;
using Norrovo.Distributor.Core;
using Norrovo.Distributor.Core.Extensions;

namespace Norrovo.Distributor.Services.POC
{
	internal class MachineContext
	{
		public MachineContext(MachineData data, IEnumerable<MachineData> userData, DateTime timeStamp, Func<MachineData, string, int?> authorizationResolutionFunction)
		{
			Data = data;
			UserData = userData;
			TimeStamp = timeStamp;
			AuthorizationResolutionFunction = authorizationResolutionFunction;
		}

		public MachineData Data
		{
			get;
			private set;
		}
		public IEnumerable<MachineData> UserData
		{
			get;
			private set;
		}
		public DateTime TimeStamp
		{
			get;
			private set;
		}
		public Func<MachineData, string, int?> AuthorizationResolutionFunction
		{
			get;
			private set;
		}
	}
}
