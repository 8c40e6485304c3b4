/*
 * A Ninject-backed WCF service host whose ApplyConfiguration override hands its work to
 * SLMRuntime.ExecuteMethod, while Validate runs the base host's ApplyConfiguration directly.
 */
namespace Norrovo.Distributor.Services
{
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;

    using Microsoft.Licensing;

    using Ninject;
    using Ninject.Extensions.Wcf;

    using Norrovo.Distributor.Core.Logging;

    internal class NinjectServiceHostWrapper : NinjectServiceHost
    {
        protected override void ApplyConfiguration()
        {
            SLMRuntime.ExecuteMethod(this, "7c008b130f794d09aa00d7da6b85321c", "", new object[0], null, null);
        }

        /// <summary>
        /// Returns the behavior of this type already in the service description, or adds and
        /// returns a new one, so repeated calls reuse one instance instead of adding duplicates.
        /// </summary>
        private TBehavior EnsureBehavior<TBehavior>() where TBehavior : IServiceBehavior, new()
        {
            var behavior = Description.Behaviors.Find<TBehavior>();
            if (behavior != null)
            {
                return behavior;
            }

            behavior = new TBehavior();
            Description.Behaviors.Add(behavior);
            return behavior;
        }

		public void Validate()
		{
            base.ApplyConfiguration();
		}
	}
}
