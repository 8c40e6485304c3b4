using System.Configuration;
using System.Web.Configuration;
using Norrovo.Distributor.Core.ServiceResolver;

namespace Norrovo.Distributor.Web
{
  public class WebConfigurationSource : ConfigurationSource
  {
    public Configuration Configuration
    {
      // Opens the configuration again on every get. The "~" path means the web.config at the
      // application root.
      get { return WebConfigurationManager.OpenWebConfiguration("~"); }
    }
  }
}
