/*
 * Lets the user pick a product and view its installed licenses. Select lists all products, but
 * when exactly one exists it skips the list and redirects to For with that product's name and
 * version. ListWithNavigation renders the same mapped list as a partial. For looks the product up
 * by name and version and maps it, together with the licenses from Installed, into the view model.
 */
using System.Linq;
using System.Web.Mvc;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Web.Domain;
using Norrovo.Distributor.Web.Models;
using Resource.Controllers;
using ProductResources = Resource.Controllers.ProductController;

namespace Norrovo.Distributor.Web.Controllers
{
    public class ProductController : Controller
    {
        private readonly IProductServices _productServices;

        public ProductController(IProductServices productServices)
        {
            _productServices = productServices;
        }

        [XSSHeaders]
        public ActionResult Select()
        {
            var products = _productServices.ListAllProducts();

            if (products != null && products.Count() == 1)
            {
                // The path is relative to the current URL: from /Product/Select, a product A at
                // version 2.0 goes to /Product/For/A/2.0.
                return Redirect(string.Format("../Product/For/{0}/{1}", products[0].Name, products[0].Version));
            }

            return View(new ProductSelectorModel
                            {
                                PageCaption = ProductResources.CaptionViewDetailFor,
                                Products = products.AsEnumerable().Select(p => AutoMapper.Mapper.Map<ProductId, ProductModel>(p)),
                            });
        }
        

        [XSSHeaders]
        public ActionResult ListWithNavigation()
        {
            return PartialView(_productServices.ListAllProducts().AsEnumerable().Select(p => AutoMapper.Mapper.Map<ProductId, ProductModel>(p)));
        }

        [XSSHeaders]
        public ActionResult For(string productName, string productVersion)
        {
            var searchResult = _productServices.Search(productName, productVersion);
            if(searchResult == null)
            {
                // An unknown product goes back to the selector, with the For path passed as
                // returnUrl in the query string.
                return RedirectToAction("Select", "Product", new { returnUrl = "/Product/For" });
            }


            var model = new ProductLicenseModel()
                            {
                                Product = AutoMapper.Mapper.Map<ProductId, ProductModel>(searchResult),
                                Licenses = AutoMapper.Mapper.Map<Contracts.Server.LicenseDetail[], Models.LicenseDetailModel[]>(_productServices.Installed(searchResult)),
                            };

            return View(model);
        }
    }
}
