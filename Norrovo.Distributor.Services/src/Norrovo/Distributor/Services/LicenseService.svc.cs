/*
 * A Ninject-backed WCF service host whose configuration step is handed to
 * SLMRuntime.ExecuteMethod. ApplyBaseConfiguration exposes the base host's own configuration, and
 * GetOrCreateBehavior returns the service behavior of a given type, adding a new one when none
 * exists.
 */
using System.Runtime.CompilerServices;
using System.ServiceModel.Description;
using Microsoft.Licensing;
using Ninject.Extensions.Wcf;

namespace Norrovo.Distributor.Services
{
    internal class LicenseServiceHost : NinjectServiceHost
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ApplyConfiguration()
        {
            var arguments = new object[0];
            SLMRuntime.ExecuteMethod(this, "1748a4ad67c843d2aa11c15da3ae345d", "", arguments, null, null);
        }

        private T GetOrCreateBehavior<T>() where T : IServiceBehavior, new()
        {
            // Find<T> returns the first behavior of type T, or null when there is none.
            var matchingBehavior = Description.Behaviors.Find<T>();
            if (matchingBehavior != null)
            {
                return matchingBehavior;
            }
            matchingBehavior = new T();
            Description.Behaviors.Add(matchingBehavior);

            return matchingBehavior;
        }

        /// <summary>
        /// Runs NinjectServiceHost's ApplyConfiguration, which the override above does not call
        /// itself.
        /// </summary>
        public void ApplyBaseConfiguration()
        {
            base.ApplyConfiguration();
        }
    }
}
