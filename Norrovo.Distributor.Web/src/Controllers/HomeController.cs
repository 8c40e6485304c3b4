/*
 * Serves the landing page view with no model, under the frame-blocking response header.
 */
using System.Web.Mvc;
using Norrovo.Distributor.Web.Controllers;

namespace Norrovo.Distributor.Web.Controllers
{
    public class HomeController : Controller
    {
        [XSSHeaders]
        public ActionResult Index()
        {
            return View();
        }
    }
}
