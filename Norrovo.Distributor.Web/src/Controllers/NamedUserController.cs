/*
 * Assigns and unassigns named users for a product found by name and version, and returns lists of
 * products and users as JSON. Every action first resolves the product through
 * IProductServices.Search. Assign, NamedUserIndex and Unassign answer a missing product with an
 * empty partial view. A named-user fault becomes a 400 status with a JSON string message, and
 * success gives 200 with an empty JSON result. Product and user lists are serialised with Json.NET
 * first, so the JSON body holds a string that itself contains JSON.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Web;
using System.Web.Mvc;
using Norrovo.Distributor.Contracts;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Web.Domain;
using Norrovo.Distributor.Web.Models;
using Norrovo.Distributor.Core;
using Resource.Controllers;
using Newtonsoft.Json;

namespace Norrovo.Distributor.Web.Controllers
{
    public class NamedUserController : Controller
    {
        readonly INamedUserService _namedUserServices;
        readonly IProductServices _productService;

        public NamedUserController(IProductServices productServices, INamedUserService namedUserServices)
        {
            _namedUserServices = namedUserServices;
            _productService = productServices;
        }

        [XSSHeaders]
        public ActionResult Assign(string productName, string productVersion, string username, string days)
        {
            var product = _productService.Search(productName, productVersion);
            if (product == null)
            {
                return PartialView();
            }

            // Parsed before any assignment, so a non-numeric days value throws FormatException and
            // nothing is assigned.
            var lockDays = int.Parse(days);


            // The username field may hold several names separated by semicolons, each trimmed:
            // "ann; bob" assigns ann and then bob with the same lock days. The loop stops at the
            // first fault, and names assigned before it stay assigned.
            foreach (var user in username.Split(';'))
            {
                try
                {
                    _namedUserServices.Assign(product, user.Trim(), lockDays);
                }
                catch (FaultException<DistributorNamedUserServerFault> ex)
                {
                    // The status is set before the message is chosen, so every fault branch
                    // returns 400.
                    Response.StatusCode = 400;

                    if (ex.Detail.ServerFailureReason == NamedUserServerFailureReason.DuplicateUsername)
                    {
                        // The message quotes the full username field as posted.
                        return new JsonResult()
                        {
                            Data =
                                "The user " + username +
                                " cannot be assigned as there is already a user with that username in the system."
                        };
                    }

                    if (ex.Detail.ServerFailureReason == NamedUserServerFailureReason.InsufficientAvailability)
                    {
                        return
                            new JsonResult()
                            {
                                Data =
                                    string.Format("The user {0} cannot be assigned as there is currently no availability for the duration {1}.", username, lockDays)
                            };
                    }

                    // Any other fault reason gets a generic message.
                    return new JsonResult()
                    {
                        Data = "The user " + username + " cannot be assigned."
                    };
                }
            }

            Response.StatusCode = 200;
            // These JsonResults keep the default DenyGet behaviour, so MVC refuses to write them
            // for GET requests. Get, Index and NamedUserIndex set AllowGet explicitly.
            return new JsonResult();
        }

        [XSSHeaders]
        public ActionResult For(string productName, string productVersion)
        {
            var product = _productService.Search(productName, productVersion);

            return View(AutoMapper.Mapper.Map<ProductId, ProductModel>(product));
        }

        [XSSHeaders]
        public ActionResult  Get(string productName, string productVersion)
        {
            var product = _productService.Search(productName, productVersion);
            // The search result goes straight to Available with no null check, and the
            // availability is returned as JSON to GET requests.
            var available = _namedUserServices.Available(product);
            return new JsonResult()
            {
                Data =  available,
                JsonRequestBehavior = JsonRequestBehavior.AllowGet
            };
        }

        [XSSHeaders]
        public ActionResult Index()
        {
            var products = _productService.ListAllProducts();

            // Each product costs one Installed call, and a product is kept if any of its installed
            // licenses requires named users. The list is returned only in the Ajax branch.
            var named_enabled_products = new System.Collections.Generic.List<ProductId>();

            foreach (var p in products)
            {
                var details = _productService.Installed(p);
                if (details.Any(x => x.RequiresNamedUsers))
                {
                    named_enabled_products.Add(p);
                }
            }

            if (Request.IsAjaxRequest())
            {
                return
                    new JsonResult()
                    {
                        Data = JsonConvert.SerializeObject(named_enabled_products),
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
            }
            return View();
        }

        [XSSHeaders]
        public ActionResult NamedUserIndex(string productName, string productVersion)
        {
            var product = _productService.Search(productName, productVersion);
            if (product == null)
            {
                return PartialView();
            }

            // All named users of the product, serialised to a JSON string the same way as the
            // product list.
            var users = _namedUserServices.All(product);
            return
                new JsonResult()
                    {
                        Data = JsonConvert.SerializeObject(users),
                        JsonRequestBehavior = JsonRequestBehavior.AllowGet
                    };
        }

        [XSSHeaders]
        public ActionResult Unassign(string productName, string productVersion, string username)
        {
            var product = _productService.Search(productName, productVersion);
            if (product == null)
            {
                return PartialView();
            }

            try
            {
                _namedUserServices.Unassign(product, username);

            }
            catch (FaultException<DistributorNamedUserServerFault> ex)
            {
                Response.StatusCode = 400;
                // The response starts empty, so a fault reason other than Locked or UnkownUsername
                // returns 400 with an empty string.
                string response = string.Empty;

                if (ex.Detail.ServerFailureReason == NamedUserServerFailureReason.Locked)
                {
                    response = "The user " + username + " cannot be unassigned as they are still locked.";
                }


                if (ex.Detail.ServerFailureReason == NamedUserServerFailureReason.UnkownUsername)
                {
                    response = "The user " + username + " cannot be unassigned as there is no record matching that username.";
                }
            
                return 
                    new JsonResult()
                    {
                        Data = response
                    };
            }

            Response.StatusCode = 200;
            return new JsonResult();
        }
    }
}
