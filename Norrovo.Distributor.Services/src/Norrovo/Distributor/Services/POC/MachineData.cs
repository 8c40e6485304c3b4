/*
 * Immutable record of one machine: its hardware identification, its feature names and when the
 * data was taken; the features array is stored by reference.
 */
using System;
using Norrovo.Core.Licensing;

namespace Norrovo.Distributor.Services.POC
{
	internal class MachineData
	{
		public MachineData(HardwareIdentification hardwareId, string[] features, DateTime timeStamp)
		{
			HardwareId = hardwareId;
			Features = features;
			TimeStamp = timeStamp;
		}

		public HardwareIdentification HardwareId
		{
			get;
			private set;
		}
		public string[] Features
		{
			get;
			private set;
		}
		public DateTime TimeStamp
		{
			get;
			private set;
		}
	}
}
