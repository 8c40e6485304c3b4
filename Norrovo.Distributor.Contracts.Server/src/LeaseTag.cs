using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts.Server
{
	[DataContract]
	public class IdentityLeaseTag : LeaseTag
	{
		public IdentityLeaseTag()
		{ }
	}

	[DataContract]
	public class CustomLeaseTag : LeaseTag
	{
		/// <summary>
		/// Only Key is serialized here, so tags differ by this value.
		/// </summary>
		[DataMember]
		public string Key { get; set; }
	}
}
