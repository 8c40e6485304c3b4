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
		/// This is the base tag's Key, so it is serialized once and reads the same through either type.
		/// </summary>
		public new string Key { get { return base.Key; } set { base.Key = value; } }
	}
}
