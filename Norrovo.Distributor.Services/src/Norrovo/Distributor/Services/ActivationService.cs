/*
 * Implements IProductActivator for a distributor server: checking an activation key, activating
 * online, building a manual activation request, installing a license blob and listing activations.
 * Each operation packs its arguments into an object array, passes them with this instance to
 * SLMRuntime.ExecuteMethod and casts the returned object to the contract type. The
 * ActivationClient and LicenseRepository are set once in the constructor and never reassigned, so
 * an instance keeps the same collaborators for its lifetime.
 */
using System;
using AutoMapper;
using Microsoft.Licensing;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
namespace Norrovo.Distributor.Services
{
	internal class ActivationService : IProductActivator
	{
		private readonly ActivationClient activationClient;
		
		private readonly LicenseRepository licenseRepository;
		
		public ActivationService(ActivationClient client, LicenseRepository repository)
		{
			licenseRepository = repository;
			activationClient = client;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool IsValidActivationKey(string activationKey)
		{
			object[] a = new object[1];
			a[0] = activationKey;
			// Unlike the static context helpers, these calls pass this as the instance, which ties
			// each call to this service object. The bool unboxing throws if the result is null.
			return (bool)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "9c49b87485e046f8bba6a60243794b98", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Server.ActivationResult Activate(string activationKey)
		{
			object[] a = new object[1];
			a[0] = activationKey;
			return (Norrovo.Distributor.Contracts.Server.ActivationResult)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "09298ad8dfec41068de06e6599c461e5", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string CreateManualActivationRequest(string activationKey)
		{
			object[] a = new object[1];
			a[0] = activationKey;
			// The activation key is passed through unchanged. A null key is not rejected here.
			return (string)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "66e87265590b4e0d92e3a2dc484df87e", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Server.ActivationResult InstallLicense(byte[] license)
		{
			object[] a = new object[1];
			// The license arrives as raw bytes, and the same ActivationResult type is returned as
			// for online activation.
			a[0] = license;
			return (Norrovo.Distributor.Contracts.Server.ActivationResult)(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "82fbd06d053e43cb82bd92b35d8237ae", "", a, (System.Type[])null, (System.Type[])null);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Norrovo.Distributor.Contracts.Server.ActivationSummary[] List()
		{
			// List takes no parameters, so it passes an empty array rather than null.
			object[] a = new object[0];
			return (Norrovo.Distributor.Contracts.Server.ActivationSummary[])(object)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "0781e77a23494d23a4a94502b50ac63c", "", a, (System.Type[])null, (System.Type[])null);
		}
	}
}
