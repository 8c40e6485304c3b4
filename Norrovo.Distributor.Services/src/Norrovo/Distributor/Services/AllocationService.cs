/*
 * Hands out, renews, checks out and releases license allocations for clients. Requests arrive
 * either as a client context dictionary with a base time, or as a product instance identifier.
 * Most operations pack their arguments into an object array and return what
 * SLMRuntime.ExecuteMethod yields for this instance, cast to a byte array, an availability or
 * allocation array, or AllocationLimitations. Relinquish is written out directly: it decodes the
 * context with the server's key, derives a product id from the decoded context and has an
 * allocator created for that product release the original dictionary. The four collaborators are
 * fixed at construction.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Client.Allocation;
using Norrovo.Distributor.Contracts.Client.Allocation.Checkout;
using Norrovo.Distributor.Contracts.Client.Allocation.FeatureLeasing;
using Norrovo.Distributor.Services.Cryptograph;
using Norrovo.Distributor.Services.Products;
using System.ServiceModel;
namespace Norrovo.Distributor.Services
{
	internal class AllocationService
	{
		private readonly LicenseSigner signer;
		
		private readonly ProductRegistry products;
		
		/// <summary>
		/// Creates a ProductAllocator for a given product id. Relinquish asks it for a new
		/// allocator on every call rather than keeping one.
		/// </summary>
		private readonly IProductAllocatorFactory allocatorFactory;
		
		/// <summary>
		/// Supplies the key that Relinquish passes to ReadClientContext when it decodes a client
		/// context.
		/// </summary>
		private readonly ServerIdentity serverIdentity;
		
		public AllocationService(IProductAllocatorFactory factory, LicenseSigner licenseSigner, ProductRegistry catalog, ServerIdentity identity)
		{
			allocatorFactory = factory;
			products = catalog;
			signer = licenseSigner;
			serverIdentity = identity;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Client.Allocation.Checkout.PoolAvailability[] Acquirable(System.Collections.Generic.IDictionary<string, byte[]> context)
		{
			object[] a = new object[1];
			a[0] = context;
			return (Norrovo.Distributor.Contracts.Client.Allocation.Checkout.PoolAvailability[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "1969bae3563648999c088474983b3d2d", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public byte[] Acquire(System.Collections.Generic.IDictionary<string, byte[]> context, System.DateTime baseTime, string[] features)
		{
			object[] a = new object[3];
			a[0] = context;
			a[1] = baseTime;
			a[2] = features;
			return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "73a81acce514488e9f572fc511c045b9", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public byte[] Use(System.Collections.Generic.IDictionary<string, byte[]> context, System.DateTime baseTime, FeatureId feature)
		{
			object[] a = new object[3];
			a[0] = context;
			a[1] = baseTime;
			a[2] = feature;
			return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "064b79739778410da09ff3b42a72c5dd", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public byte[] Renew(System.Collections.Generic.IDictionary<string, byte[]> context, System.DateTime baseTime)
		{
			object[] a = new object[2];
			a[0] = context;
			a[1] = baseTime;
			return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "c8e7c6c31325468f983584da8d7e5294", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		public void Relinquish(System.Collections.Generic.IDictionary<string, byte[]> context)
		{
			// The context is decoded with the server key first. If ReadClientContext returns null,
			// ToProductId dereferences context.Product and throws before any allocator is created.
			ClientContext a = ReadClientContext(context, serverIdentity.GetKey());
			// The allocator is selected by the name and version inside the decoded context. For
			// example, a context whose product is named P with version V yields an allocator for
			// ProductId(P, V).
			ProductAllocator b = allocatorFactory.Create(ClientContextExtensions.ToProductId(a));
			// The allocator receives the original dictionary, not the ClientContext decoded above.
			// The decoded value is used only to choose the product.
			b.Relinquish(context);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public byte[] Checkout(System.Collections.Generic.IDictionary<string, byte[]> context, Norrovo.Distributor.Contracts.PoolId poolId, System.DateTime baseTime, System.TimeSpan duration)
		{
			object[] a = new object[4];
			a[0] = context;
			a[1] = poolId;
			a[2] = baseTime;
			a[3] = duration;
			return (byte[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "0ca349396fac4a3ab72bccc26c151884", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations Request(ProductInstanceFeatureId productInstanceFeatureId)
		{
			object[] a = new object[1];
			a[0] = productInstanceFeatureId;
			return (Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "80c3a6024fa644e8a3748b6111fbeeaf", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations Renew(ProductInstanceFeatureId productInstanceFeatureId)
		{
			object[] a = new object[1];
			a[0] = productInstanceFeatureId;
			return (Norrovo.Distributor.Contracts.Client.Allocation.AllocationLimitations)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "acc1db66f3c3473ba1a7341530a3cc93", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Client.Allocation.Checkout.CheckoutAllocation[] Checkout(ProductInstanceId productInstanceId, Norrovo.Distributor.Contracts.PoolId poolId, System.TimeSpan duration)
		{
			object[] a = new object[3];
			a[0] = productInstanceId;
			a[1] = poolId;
			a[2] = duration;
			return (Norrovo.Distributor.Contracts.Client.Allocation.Checkout.CheckoutAllocation[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "bcb004987a3846f99cccb36e28f305cd", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void CloseInstance(ProductInstanceId productInstanceId)
		{
			object[] a = new object[1];
			a[0] = productInstanceId;
			// CloseInstance returns void, so the object returned by ExecuteMethod is discarded.
			Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "297ba18fd49747a7a39a4cbe613e6083", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static ClientContext ReadClientContext(System.Collections.Generic.IDictionary<string, byte[]> context, string serverKey)
		{
			object[] a = new object[2];
			a[0] = context;
			a[1] = serverKey;
			// Because this method is static, it passes null as the instance. Being internal, it
			// can be called without an AllocationService, as Relinquish does with the server key.
			return (ClientContext)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(null, "8232d318832244598bdfeaed5af1ca07", "", a, (System.Type[])null, (System.Type[])null);
		}
	}
}
