using System.Runtime.Serialization;

namespace Norrovo.Distributor.Contracts
{
	/// <summary>
	/// No data members; the type alone signals the fault, and changing Namespace breaks clients.
	/// </summary>
	[DataContract(Namespace = "http://srv.lanmeria.com/Norrovo.Distributor")]
	public class UnknownProductFault
	{
		#region - Construction -
		/// <summary>
		/// Constructs a new UnknownProductFault instance.
		/// </summary>
		public UnknownProductFault()
		{
		}
		#endregion - Construction -
	}
}
