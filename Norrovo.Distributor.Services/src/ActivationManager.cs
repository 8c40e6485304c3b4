/*
 * Offers five activation operations (checking a key, activating, creating a manual request,
 * installing license bytes and listing activations). Each method passes its arguments and the
 * instance itself to Microsoft.Licensing.SLMRuntime.ExecuteMethod under a fixed identifier string,
 * then casts the object that call returns.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Norrovo.Distributor.Contracts.Server;

internal class ActivationManager
{
    /// <summary>
    /// Both fields are set only by the constructor. Because every method hands this to the runtime
    /// call, they travel with the instance passed there.
    /// </summary>
    private readonly XB2020_6e3db store;
    private readonly Xb2020_6e3db gateway;

    public ActivationManager(XB2020_6e3db storeDependency, Xb2020_6e3db gatewayDependency) {
        gateway = gatewayDependency;
        store = storeDependency;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool IsValidActivationKey(string activationKey) {
        // Unboxing to bool throws NullReferenceException if the runtime returns null, so a missing
        // result surfaces as an exception rather than as false.
        return (bool)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "19f8c9817c584ddeac4279ee700f001e", "", new object[] { activationKey }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ActivationResult Activate(string activationKey) {
        return (ActivationResult)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "345eea57984c4035afda2626d9c43aa5", "", new object[] { activationKey }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string CreateManualActivationRequest(string activationKey) {
        return (string)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "9fb99c095e73468f88555a42c1744b62", "", new object[] { activationKey }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ActivationResult InstallLicense(byte[] license) {
        return (ActivationResult)Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "8f35bcd519624e2db905a05b335e8efb", "", new object[] { license }, null, null);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ActivationSummary[] List() {
        // The method has no inputs, so an empty argument array is passed.
        return (ActivationSummary[])Microsoft.Licensing.SLMRuntime.ExecuteMethod(this, "f5d2ae8d86794ee0b929ba6b3244b34c", "", new object[] { }, null, null);
    }
}
