using System;
using Microsoft.Licensing;
using Norrovo.Distributor.Internal;

namespace Norrovo.Licensing.Installation.ClickOnce
{
    /// <summary>
    /// A short-term replacement for the store redirection facility of version 3.0.1908-3.0.1914, provided so
    /// people can migrate existing code to 3.5 and later with minimal code changes. It uses the Customization
    /// facility to move the license store of a permutation to the user profile.
    /// </summary>
    [Obsolete("This class is intended as a short term replacement for the behavior present in version 3.0.1908-3.0.1914 and is intended solely to aid people who have existing code they want to migrate to 3.5 and later with minimal code changes. Please refer to http://support.ralvito.com/KB11 for details of the generalized Customization facility that takes the place of this facility")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class ClickOncePermutationManagerBase : IDisposable
    {
        /// <summary>
        /// Return the short code for the permutation you're obtaining static data for
        /// </summary>
        public abstract string PermutationShortCode
        {
            get;
        }

        /// <summary>
        /// Declare that licenses for the permutation given by <see cref="PermutationShortCode"/> are to be stored in the
        /// UserProfile, rather than the LocalMachine physical location.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Customizations", Justification = "Always generated")]
        public void RedirectMachineToUser()
        {

            // Each call adds another handler to the shared global customizations for this
            // permutation, and handlers are never removed, so the redirect lasts for the whole
            // process.
            Runtime.Customizations.GlobalCustomizations.Instance.PermutationCustomizationsFor(PermutationShortCode).Customize += (s, e) =>
                {
                    e.Customizations.StoreLocation = StoreLocation.UserProfile;
                };
        }

        /// <summary>
        /// <see cref="RedirectMachineToUser"/> must have been called for changes to have effect. This checks whether
        /// the runtime of the calling assembly uses the UserProfile store location.
        /// </summary>
        public bool IsMachineRedirectedToUser()
        {
            // A fresh runtime is created to read the effective StoreLocation and disposed right
            // away; the result reflects only handlers already registered.
            using (var runtime = SLMRuntimeFactory.NewForCallingAssembly(PermutationShortCode))
                return runtime.Customizations.StoreLocation == StoreLocation.UserProfile;
            
        }

        /// <summary>
        /// Nothing to release; the interface exists so callers can keep their using blocks.
        /// </summary>
        void IDisposable.Dispose()
        {
        }


        protected ClickOncePermutationManagerBase() { }
    }
}
