// Stand-in for Ninject.Web.Common (not served here): the application base class this site calls,
// which builds the kernel once and has MVC make every controller through it.
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Ninject.Web.Common
{
    public abstract class NinjectHttpApplication : HttpApplication
    {
        private static IKernel _kernel;

        protected abstract IKernel CreateKernel();

        protected virtual void OnApplicationStarted()
        {
        }

        public void Application_Start()
        {
            _kernel = CreateKernel();
            ControllerBuilder.Current.SetControllerFactory(new KernelControllerFactory());
            OnApplicationStarted();
        }

        private class KernelControllerFactory : DefaultControllerFactory
        {
            protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
            {
                return controllerType == null ? base.GetControllerInstance(requestContext, null) : (IController)_kernel.Get(controllerType);
            }
        }
    }
}
