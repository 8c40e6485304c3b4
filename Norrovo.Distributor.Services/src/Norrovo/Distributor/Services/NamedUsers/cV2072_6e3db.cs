/*
 * Defines the named-user data types and a per-product store built over a named-user repository.
 * ProductNamedUserStore keeps the repository, settings and product id given to its constructor.
 * Each of its four operations (All, Assign, Unassign and Available) passes this instance and its
 * arguments to SLMRuntime.ExecuteMethod. NamedUserModel is a data contract whose three members
 * (user name, expiry and lock duration) are what gets serialized. NamedUserAvailablePosition pairs
 * a lock duration with an available count.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Linq;
using Norrovo.Distributor.Services.NamedUsers;
using Norrovo.Distributor.Services.Products;

namespace Norrovo.Distributor.Services.NamedUsers
{
	/// <summary>
	/// A plain settable pair; both values default to 0.
	/// </summary>
	public class NamedUserAvailablePosition
	{
		public int LockDuration { get; set; }
		public int Available { get; set; }
	}
}

namespace Norrovo.Distributor.Services
{
	internal class ProductNamedUserStore : IProductNamedUserStore
	{
		private readonly INamedUserRepository _base;
		private readonly ProductId _productId;
		private readonly NamedUserSettings _settings;

		/// <summary>
		/// Stores the arguments without null checks.
		/// </summary>
		public ProductNamedUserStore(INamedUserRepository @base, NamedUserSettings settings, ProductId productId)
		{
			_settings = settings;
			_productId = productId;
			_base = @base;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		NamedUserModel[] IProductNamedUserStore.All()
		{
			return (NamedUserModel[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(
				this, "52223376ae1e44339633d4866ef1ce42", "", new object[0], null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IProductNamedUserStore.Assign(string username, int lockDuration)
		{
			// lockDuration is passed on as given, with no range check here.
			Microsoft.Licensing.SLMRuntime.ExecuteMethod(
				this, "12a6a7238d714ba298e16f7392c05a1b", "", new object[] { username, lockDuration }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void IProductNamedUserStore.Unassign(string username)
		{
			Microsoft.Licensing.SLMRuntime.ExecuteMethod(
				this, "847860ceb5374615ba99b04a2f898879", "", new object[] { username }, null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		NamedUserAvailablePosition[] IProductNamedUserStore.Available()
		{
			// The result is cast to an array of positions; a result of another type throws
			// InvalidCastException, while null passes through.
			return (NamedUserAvailablePosition[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(
				this, "0750c2f501924306a4c7b23e1494455d", "", new object[0], null, null);
		}
	}
}
namespace Norrovo.Distributor.Services.NamedUsers
{
	/// <summary>
	/// Only members marked DataMember take part in DataContractSerializer serialization, so the
	/// backing fields are carried through these three properties.
	/// </summary>
	[DataContract]
	public class NamedUserModel
	{
		private string _userName;
		private DateTime _expiry;
		private int _lockDuration;

		/// <summary>
		/// Leaves UserName null, Expiry at DateTime.MinValue and LockDuration at 0.
		/// </summary>
		public NamedUserModel()
		{
		}

		/// <summary>
		/// Sets the values through the property setters, which store them unchanged.
		/// </summary>
		public NamedUserModel(string username, DateTime expiry, int lockDuration)
		{
			UserName = username;
			Expiry = expiry;
			LockDuration = lockDuration;
		}

		[DataMember]
		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		[DataMember]
		public DateTime Expiry
		{
			get { return _expiry; }
			set { _expiry = value; }
		}

		[DataMember]
		public int LockDuration
		{
			get { return _lockDuration; }
			set { _lockDuration = value; }
		}
	}
}
