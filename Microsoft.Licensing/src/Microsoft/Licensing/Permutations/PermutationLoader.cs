using System;
using System.Reflection;
using System.Threading;
using Microsoft.Licensing;
using Microsoft.Licensing.Permutations;
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing.Permutations
{
	/// <summary>
	/// Thrown when a permutation assembly fails to load; including because it could not be found.
	/// </summary>
	class ImplementationLoadException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImplementationLoadException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner.</param>
		public ImplementationLoadException(string message, Exception inner)
			: base(message, inner) 
		{
		}
	}
}

/// <summary>
/// A utility class for resolving assemblies, presented as a PropertyChanged-like event.
/// </summary>
class LicenseStoreEngine : IDisposable
{
    private PermutationRuntimeServices m_oServices;
    private ResolveEventHandler m_oResolver;

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseStoreEngine"/> class.
    /// </summary>
    /// <param name="callingAssembly">The calling assembly.</param>
    /// <param name="permutationShortId">The permutation short id.</param>
    public LicenseStoreEngine(Assembly callingAssembly, string permutationShortId)
    {
        m_oServices = new PermutationRuntimeServices(callingAssembly, permutationShortId);
        // Forwards the services' fallback resolution to subscribers of Resolve on this engine.
        m_oServices.CustomResolve += new ResolveEventHandler(m_oServices__PermutationResolve);
    }

    /// <summary>
    /// Occurs when an assembly could not otherwise be resolved. This can be handled to populate this assembly's reference table.<br></br>
    /// This event can be raised multi-threaded-ly.
    /// </summary>
    public event ResolveEventHandler Resolve
    {
        // Compare-and-swap loop: it retries until the handler list read is still current, so
        // concurrent add and remove calls do not lose each other.
        add
        {
            ResolveEventHandler handler2;
            ResolveEventHandler resolver = this.m_oResolver;
            do
            {
                handler2 = resolver;
                ResolveEventHandler handler3 = (ResolveEventHandler)Delegate.Combine(handler2, value);
                resolver = Interlocked.CompareExchange(ref this.m_oResolver, handler3, handler2);
            }
            while (resolver != handler2);
        }
        remove
        {
            ResolveEventHandler handler2;
            ResolveEventHandler resolver = this.m_oResolver;
            do
            {
                handler2 = resolver;
                ResolveEventHandler handler3 = (ResolveEventHandler)Delegate.Remove(handler2, value);
                resolver = Interlocked.CompareExchange(ref this.m_oResolver, handler3, handler2);
            }
            while (resolver != handler2);
        }
    }

    internal ISLMRuntimeImpl PermutationImplementation
    {
        get
        {
            return m_oServices.PermutationImplementation;
        }
    }

    /// <summary>
    /// Verifies the permutation short id.
    /// </summary>
    /// <param name="id">The id.</param>
    public void VerifyPermutationShortId(string id)
    {
        // Null or empty means there is nothing to check, so the method accepts it.
        if (StringUtil.IsNullOrEmpty(id))
        {
            return;
        }
        var sCur = m_oServices.PermutationShortId;
        // An ordinal, case-sensitive comparison against the id that was resolved at construction.
        if (sCur != id)
        {
            throw new GenException("Mismatch '{0}' != '{1}' {{21E5DF51-0E2E-473d-A947-CFAD178E23F9}}", sCur, id);
        }
    }

    /// <summary>
    /// Performs tasks associated with freeing, releasing, or resetting data.
    /// </summary>
    public void Dispose()
    {
        if (m_oServices != null)
        {
            m_oServices.Dispose();
            m_oServices = null;
        }
    }

    private Assembly m_oServices__PermutationResolve(object sender, ResolveEventArgs args)
    {
        // With no subscriber this returns null, which makes the services probe beside the caller.
        if (m_oResolver != null)
        {
            return m_oResolver(sender, args);
        }
        return null;
    }
}
