/*
 * Describes a call target: an optional reflected MethodBase, the assembly it comes from, a method
 * Guid, a descriptor string, and whether the target is external. ucf is true when a method Guid
 * was given. tN2020_6e3db sends such targets to the execution engine. ucc hides the assembly of
 * external targets, which makes the engine call take the redirect path instead of the
 * assembly-specific one.
 */
using System;
using System.Reflection;
internal class tT2020_6e3db
{
    private readonly bool isExternal;
    private readonly MethodBase method;
    private readonly Assembly assembly;
    private readonly Guid methodId;
    private readonly string descriptor;

    /// <summary>
    /// Target without a MethodBase, built when metadata marks the method as not to be resolved; ubz
    /// then returns null.
    /// </summary>
    public tT2020_6e3db(Assembly assembly, Guid methodId, bool isExternal, string descriptor)
        : this((MethodBase) null, assembly, methodId, isExternal, descriptor)
    {
    }

    public tT2020_6e3db(MethodBase method, Assembly assembly, Guid methodId, bool isExternal, string descriptor)
    {
        this.isExternal = isExternal;
        this.method = method;
        this.assembly = assembly;
        this.methodId = methodId;
        this.descriptor = descriptor;
    }

    public MethodBase ubz
    {
        get { return this.method; }
    }

    public bool uca
    {
        get { return this.isExternal; }
    }

    public Assembly ucb
    {
        get { return this.assembly; }
    }

    /// <summary>
    /// ucb always returns the stored assembly, while ucc returns null for external targets.
    /// </summary>
    public Assembly ucc
    {
        get
        {
            if (this.isExternal)
                return (Assembly) null;
            return this.ucb;
        }
    }

    public Guid ucd
    {
        get { return this.methodId; }
    }

    public string uce
    {
        get { return this.descriptor; }
    }

    public bool ucf
    {
        get { return this.methodId != Guid.Empty; }
    }
}
