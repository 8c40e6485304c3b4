/*
 * Looks up a product by name and version and, when one is found, renders the pool summary built
 * for it; otherwise it redirects to product selection with a path back to this action.
 */
using System.Web.Mvc;
using Norrovo.Distributor.Web.Domain;

namespace Norrovo.Distributor.Web.Controllers
{
    public class PoolController : Controller
    {
        private readonly IPoolServices _poolServices;
        private readonly IProductServices _productService;

        public PoolController(IPoolServices poolServices, IProductServices productService)
        {
            _poolServices = poolServices;
            _productService = productService;
        }

        public ActionResult For(string productName, string productVersion)
        {
            var product = _productService.Search(productName, productVersion);
            if (product == null)
            {
                // The returnUrl is only the path, with no product name or version attached.
                return RedirectToAction("Select", "Product", new {returnUrl="/Pool/For"} );
            }
            var summary = _poolServices.Summary(product);

            return View(summary);
        }
    }
}
