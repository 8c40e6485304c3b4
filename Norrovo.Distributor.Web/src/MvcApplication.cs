/*
 * Hosts the MVC site on Ninject's application base. CreateKernel builds the kernel from the
 * application module and keeps it in a static field, which the service properties resolve from on
 * each access. OnApplicationStarted registers areas, AutoMapper maps and routes. Instance reaches
 * the running application through the current HTTP context, so it needs a request. Unhandled
 * errors are logged and turned into redirects to static pages.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Core.ServiceResolver;
using Norrovo.Distributor.Web.Domain;
using Ninject;
using Ninject.Modules;
using Ninject.Web.Common;

namespace Norrovo.Distributor.Web
{
  public class MvcApplication : NinjectHttpApplication
  {
    private static IKernel _kernel;

    public static void RegisterRoutes(RouteCollection routes)
    {
      // Requests for .axd handler resources bypass MVC routing.
      routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

      // Routes are tried in order and the first match wins. Default takes up to three segments,
      // defaulting to Home/Index, so only four-segment URLs reach the product routes below.
      routes.MapRoute(
        "Default",
        "{controller}/{action}/{id}",
        new {controller = "Home", action = "Index", id = UrlParameter.Optional}
        );
      routes.MapRoute(
        "RequireProduct",
        "{controller}/{action}/{productName}/{productVersion}",
        new {controller = "For", productName = UrlParameter.Optional, productVersion = UrlParameter.Optional}
        );
      routes.MapRoute(
        "AddNamedUser",
        "{controller}/{action}/{productName}/{productVersion}",
        new { controller = "NamedUser", action = "Assign", productName = UrlParameter.Optional, productVersion = UrlParameter.Optional }
        );
      routes.MapRoute(
        "Get",
        "{controller}/{action}/{productName}/{productVersion}",
        new { controller = "NamedUser", action = "Get", productName = UrlParameter.Optional, productVersion = UrlParameter.Optional}
        );
      routes.MapRoute(
        "NamedUserIndex",
        "{controller}/{action}/{productName}/{productVersion}",
        new { controller = "NamedUser", action = "NamedUserIndex", productName = UrlParameter.Optional, productVersion = UrlParameter.Optional }
        );
      routes.MapRoute(
        "RemoveNamedUser",
        "{controller}/{action}/{productName}/{productVersion}/",
        new { controller = "NamedUser", action = "Unassign", productName = UrlParameter.Optional, productVersion = UrlParameter.Optional }
        );
    }

    protected override void OnApplicationStarted()
    {
      AreaRegistration.RegisterAllAreas();
      AutoMapperConfiguration.CreateAll();
      RegisterRoutes(RouteTable.Routes);
    }

    protected void Application_Error(Object sender, EventArgs e)
    {
      // Drops output already buffered so the redirect is not mixed with a partial page.
      Response.Clear();

      var error = Server.GetLastError();
      // Clearing the error keeps ASP.NET from rendering its own error page afterwards.
      Server.ClearError();
      if (error != null)
      {
        Log.UnhandledGlobalException(error);
      }

      // A null error also ends on the 404 page.
      if (error != null && error.IsHttp404() == false)
      {
        if (error.IsOrContainsInnerCommunicationException())
        {
          try
          {
            // An unreachable service gets the not-running page. If the service is reachable, or
            // the check throws, the failure is treated as an installation error.
            if (Instance.ServicesDiagnostics.IsServiceContactableNow() == false)
            {
              // false keeps the response open, and the return prevents the second redirect below.
              Response.Redirect("~/content/servicenotrunning.htm", false);
              return;
            }
          }
          catch (Exception diagnosticsException)
          {
            LogSwallowedException("ServicesDiagnostics", diagnosticsException);
          }
          
          Response.Redirect("~/content/installationerror.htm", true);
          return;
        }  
        
        // Any other error goes to the generic error page.
        Response.Redirect("~/content/ysod.htm");
      }
      else
      {
        Response.Redirect("~/content/404.htm");
      }
      
    }

    private void LogSwallowedException(string message, Exception exception)
    {
      Log.Swallowing(exception, message);
    }

    private LogSink Log
    {
      // A new sink is created on each access.
      get { return SystemDiagnosticsTraceLogSinkFactory.Instance.CreateFor<MvcApplication>(); }
    }

    protected override IKernel CreateKernel()
    {
      // The service properties below read this static field, so they work only after this has run.
      _kernel = new StandardKernel(new ApplicationNinjectModule());
      return _kernel;
    }

    public static MvcApplication Instance
    {
      get { return (MvcApplication)HttpContext.Current.ApplicationInstance; }
    }

    public ILicenseServices LicenseServices
    {
      // Under the module's binding, each access yields a new LicenseServices, while VendorServices
      // below stays one shared instance.
      get { return _kernel.Get<ILicenseServices>(); }
    }

    public IVendorServices VendorServices
    {
      get { return _kernel.Get<IVendorServices>(); }
    }

    public ServicesDiagnostics ServicesDiagnostics
    {
      get { return _kernel.Get<ServicesDiagnostics>(); }
    }
  }
}
