/*
 * Shows pool usage for a product chosen by name and version. Select lists products to choose from,
 * or redirects straight to For when only one exists. For renders the page for the found product
 * and sends an unknown one back to Select. PoolUsageTable is the partial table: it summarises
 * usage through IUsageServices and converts the summary with UsageModelMapper.
 */
using System.Linq;
using System.Web.Mvc;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Web.Domain;
using Norrovo.Distributor.Web.Models;
using Resource.Controllers;
using UsageResources = Resource.Controllers.UsageController;

namespace Norrovo.Distributor.Web.Controllers
{
    public class UsageController : Controller
    {
        #region Properties

        private readonly IUsageServices _usageService;
        private readonly IProductServices _productService;

        #endregion
        #region Constructor

        public UsageController(IUsageServices usageService, IProductServices productService)
        {
            _usageService = usageService;
            _productService = productService;
        }

        #endregion

        //
        // GET: /Usage/

        

        #region Actions

        [XSSHeaders]
        public ActionResult PoolUsageTable(string productName, string productVersion)
        {
            var product = _productService.Search(productName, productVersion);
            if (product == null)
            {
                return PartialView();
            }

            // Usage is summarised for this one product and then mapped to the model the partial
            // view expects.
            var result = _usageService.Summarize(product);
            var model = UsageModelMapper.MapToModel(result);

            return PartialView(model);
        }

        [XSSHeaders]
        public ActionResult For(string productName, string productVersion)
        {
            var product = _productService.Search(productName, productVersion);
            if (product == null)
            {
                return RedirectToAction("Select", "Usage");
            }

            return View(AutoMapper.Mapper.Map<ProductId, ProductModel>(product));
        }

        [XSSHeaders]
        public ActionResult Select()
        {
            var products = _productService.ListAllProducts();

            if (products != null && products.Count() == 1)
            {
                // Same single-product shortcut as the product selector, using a relative path that
                // resolves to /Usage/For/{name}/{version} from /Usage/Select.
                return Redirect(string.Format("../Usage/For/{0}/{1}", products[0].Name, products[0].Version));
            }


            // With zero or several products, the selector shows them all under the usage caption.
            return View(new ProductSelectorModel
                            {
                                PageCaption = UsageResources.CaptionViewUsageFor,
                                Products = products.AsEnumerable().Select(p => AutoMapper.Mapper.Map<ProductId, ProductModel>(p)),
                            });
        }

        #endregion
    }
}
