/*
 * Adds X-Frame-Options: DENY to each decorated action's response, so browsers refuse to render it
 * inside any frame.
 */
using System.Web;
using System.Web.Mvc;

namespace Norrovo.Distributor.Web.Controllers
{
    public class XSSHeaders : ActionFilterAttribute
    {
        public override void OnResultExecuting(ResultExecutingContext filterContext)
        {
            filterContext.HttpContext.Response.AddHeader("X-Frame-Options", "DENY");
        }
    }
}
