/*
 * Classifies exceptions for the global error handler. One test spots an HTTP 404; the other walks
 * the InnerException chain for a WCF CommunicationException at any depth.
 */
using System;
using System.Web;
using System.ServiceModel;

namespace Norrovo.Distributor.Web
{
  internal static class ExceptionExtensions
  {
    internal static bool IsHttp404(this Exception self)
    {
      var httpException = self as HttpException;
      return httpException != null && httpException.GetHttpCode() == 404;
    }

    internal static bool IsOrContainsInnerCommunicationException(this Exception self)
    {
      if (self is CommunicationException)
      {
        return true;
      }

      return self.InnerException != null && self.InnerException.IsOrContainsInnerCommunicationException();
    }
  }
}
