using Microsoft.Licensing.Utils;
using System.Runtime.InteropServices;                  // For COM-visibility @ class

namespace Microsoft.Licensing
{
    /// <summary>
    /// Base class for runtime customizations.
    /// </summary>
    [ComVisible(false)]
    public abstract class SLMRuntimeCustomizationBase
    {

        /// <summary>
        /// Customizations setups and events should be registered
        /// </summary>
        /// <param name="customizations">Top-level service registry singleton objects from the run-time</param>
        protected abstract void OnRegisterEvents(ISLMCustomizations customizations);

        /// <summary>
        /// Events are registered before OnLoad, so a subclass's OnLoad can rely on its handlers
        /// being in place.
        /// </summary>
        public void Initialize(ISLMCustomizations slmCustomizations)
        {
            OnRegisterEvents(slmCustomizations);
            OnLoad();
        }

        /// <summary>
        /// Optional hook. It does nothing by default.
        /// </summary>
        protected virtual void OnLoad()
        {
        }
    }
} 
