/*
 * Lets a user activate a license key online, or offline by generating a request text and later
 * uploading the returned license file, and lists past activations. Online activation sends the key
 * to ILicenseServices.ActivateKey and turns the outcome or the server fault reason into a resource
 * message. The offline path runs in order. Manual POST stores the key and the generated request in
 * TempData and redirects to Manual GET, which shows the request. DownloadRequestFile then returns
 * it as a text file, and Upload sends the license bytes to InstallLicense. TempData values survive
 * the redirect until they are read, which is how the GET actions see what the POSTs stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Norrovo.Distributor.Contracts.Server;
using Norrovo.Distributor.Web.Domain;
using Norrovo.Distributor.Web.Extensions;
using Norrovo.Distributor.Web.Models;
using Norrovo.Distributor.Core;
using Resource.Controllers;
using ActivationResources = Resource.Controllers.ActivationController;

namespace Norrovo.Distributor.Web.Controllers
{
    public class ActivationController : Controller
    {
        /// <summary>
        /// Extension appended to the download file name built in DownloadRequestFile.
        /// </summary>
        const string REQUEST_FILE_EXTENSION = ".txt";
        readonly ILicenseServices _licenseServices;

        public ActivationController(ILicenseServices licenseServices)
        {
            _licenseServices = licenseServices;
        }

        //
        // GET: /Activation/

        [HttpGet]
        [XSSHeaders]
        public ActionResult Add()
        {
            // This value is set by the Manual POST. When it is present, the form opens prefilled
            // with the generated request, and reading it here consumes the TempData entry.
            if (TempData["activationRequestData"] != null)
            {
                return View(new AddActivationModel { ManualActivationRequest = (string)TempData["activationRequestData"] });
            }

            // Each fresh form carries a new Guid that is posted back and compared by
            // PostAlreadySeen to recognise a repeated submission.
            return View(new AddActivationModel() {PostToken = Guid.NewGuid()});
        }

        [HttpPost]
        [XSSHeaders]
        [SlpHandleError(ModelType = typeof(AddActivationModel), ExceptionType = typeof(FaultException<DistributorActivationServerFault>), ResourceType = typeof(ActivationResources), ResourceKey = "ActivationFailed")]
        public ActionResult Add(AddActivationModel addActivation)
        {
            // On a validation failure, all field errors and attempted values are dropped so that
            // one generic message on ActivationKey remains. The key is HTML-encoded before it is
            // echoed, so an input such as <b> comes back as &lt;b&gt;.
            if (!ModelState.IsValid)
            {
                ModelState.Clear();
                ModelState.AddModelError("ActivationKey", "Invalid Activation Key");
                addActivation.ActivationKey = HttpUtility.HtmlEncode(addActivation.ActivationKey);

                return View(addActivation);
            }

            // A post whose token matches the one stored under LASTTOKEN gets an empty form and
            // never reaches the license service.
            if (PostAlreadySeen(addActivation))
            {
                return View();
            }

            try
            {
                // Faults of the declared FaultException type are caught below; any other exception
                // leaves the action.
                var result = _licenseServices.ActivateKey(addActivation.ActivationKey);

                // The token is marked only after ActivateKey returns, so a faulting attempt is not
                // recorded. ViewData.Add throws ArgumentException if LASTTOKEN is already present
                // in this request.
                MarkPostAlreadySeen(addActivation);

                // Each known outcome becomes a success or error message with the key formatted in.
                // An outcome not listed throws ArgumentOutOfRangeException, which is not the
                // caught fault type and so leaves the action.
                switch (result.Outcome)
                {
                    case ActivatedLicenseState.Ok:
                        this.ResponseMessageSuccess(string.Format(ActivationResources.SuccessMessage, addActivation.ActivationKey));
                        break;
                    case ActivatedLicenseState.ForeignVendor:
                        this.ResponseMessageError(string.Format(ActivationResources.LicenseState_ForeignVendorMessage, addActivation.ActivationKey));
                        break;
                    case ActivatedLicenseState.NotDistributor:
                        this.ResponseMessageError(string.Format(ActivationResources.LicenseState_NotDistributorLicense, addActivation.ActivationKey));
                        break;
                    case ActivatedLicenseState.Indeterminate:
                        this.ResponseMessageError(string.Format(ActivationResources.LicenseState_AnyNotValid, addActivation.ActivationKey));
                        break;
                    default: throw new ArgumentOutOfRangeException("LicenseState", result.Outcome, "unhandled");
                }

                // Redirecting to the GET form after handling means a browser refresh repeats the
                // GET, not the activation post.
                return RedirectToAction("Add");
            }
            catch (FaultException<DistributorActivationServerFault> fault)
            {
                // Each recognised reason shows its own resource message and re-renders the form
                // with the submitted model, so the key stays filled in.
                switch (fault.Detail.ServerFailureReason)
                {
                    case ActivationServerFailureReason.MaxActivationsExceeded:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_MaxActivationsExceeded);
                        break;

                    case ActivationServerFailureReason.Disabled:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_Disabled);
                        break;

                    case ActivationServerFailureReason.Expired:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_Expired);
                        break;

                    case ActivationServerFailureReason.DeviceChanged:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_DeviceChanged);
                        break;

                    case ActivationServerFailureReason.TagsChanged:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_TagsChanged);
                        break;

                    case ActivationServerFailureReason.InvalidVersion:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_InvalidVersion);
                        break;

                    case ActivationServerFailureReason.CommunicationError:
                        this.ResponseMessageError(ActivationResources.ActivationServerResponse_CommunicationError);
                        break;

                    case ActivationServerFailureReason.Unclassified:
                        // Unclassified faults are rethrown unchanged, keeping their stack trace,
                        // instead of being shown as a message.
                        throw;

                    default:
                        throw new ArgumentOutOfRangeException("ServerFailureReason", fault.Detail.ServerFailureReason, "unhandled");
                }

                return View(addActivation);
            }
        }


        void MarkPostAlreadySeen(AddActivationModel addActivation)
        {
            ViewData.Add("LASTTOKEN", addActivation.PostToken);
        }

        bool PostAlreadySeen(AddActivationModel addActivation)
        {
            // Returns true only when a token is stored and equals the posted one; an absent entry
            // gives false. A stored value that is not a Guid would make the cast throw
            // InvalidCastException.
            return ViewData["LASTTOKEN"] != null && ((Guid)ViewData["LASTTOKEN"]) == addActivation.PostToken;
        }

        [HttpPost]
        [XSSHeaders]
        public ActionResult Manual(ManualActivationModel manualActivation)
        {
            // Same recovery as in Add: one generic error, and both echoed fields are HTML-encoded
            // before the form is re-rendered.
            if (!ModelState.IsValid)
            {
                ModelState.Clear();
                ModelState.AddModelError("ActivationKey", "Invalid Activation Key");

                manualActivation.ActivationKey = HttpUtility.HtmlEncode(manualActivation.ActivationKey);
                manualActivation.ManualActivationRequest = HttpUtility.HtmlEncode(manualActivation.ManualActivationRequest);

                return View(manualActivation);
            }

            // Both values go to TempData so that the redirected GET can show the request and
            // DownloadRequestFile can name the file after the key.
            TempData["ActivationKey"] = manualActivation.ActivationKey;
            TempData["activationRequestData"] = _licenseServices.CreateManualActivationRequest(manualActivation.ActivationKey);

            // The redirect means the request is generated once per submission; refreshing the
            // result page repeats only the GET.
            return RedirectToAction("Manual");
        }

        [HttpGet]
        [XSSHeaders]
        public ActionResult Manual()
        {
            if (TempData["activationRequestData"] != null)
            {
                // A non-empty app setting replaces the built-in manual activation instructions; a
                // missing or empty setting falls back to the resource text.
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["Norrovo.Distributor.Web.ManualActivationRequestInstructions"]))
                {
                    this.ResponseMessageSuccess(ConfigurationManager.AppSettings["Norrovo.Distributor.Web.ManualActivationRequestInstructions"]);
                }
                else
                {
                    this.ResponseMessageSuccess(ActivationResources.ManualActivationMessage);
                }
                
                return View(new ManualActivationModel { ManualActivationRequest = (string)TempData["activationRequestData"] });
            }

            return View();
        }

        [HttpPost]
        [XSSHeaders]
        public ActionResult DownloadRequestFile()
        {
            // Both the request text posted back from the form and the key still held in TempData
            // are needed; without either one, the user is sent back to Manual. The file content
            // comes from the posted field, not from the request stored earlier.
            if (Request["ManualActivationRequest"] != null && TempData["ActivationKey"] != null)
            {
                // The name follows <key>_<yyyy-MM-dd_hh-mm-ss>.txt in local server time, and hh is
                // the 12-hour clock.
                string fileName = String.Format("{0}_{1}{2}", TempData["ActivationKey"], DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss"),   REQUEST_FILE_EXTENSION);
                // The text is encoded as UTF-8 bytes and sent as text/plain under that download
                // name.
                return File(Encoding.UTF8.GetBytes(Request["ManualActivationRequest"]), "text/plain", fileName);
            }
            return RedirectToAction("Manual");
        }

        [HttpPost]
        [XSSHeaders]
        public ActionResult Upload()
        {
            // Picks the one uploaded file that has content, ignoring empty file inputs. If there
            // is none, file is null and the action just redirects. Two or more non-empty files
            // make SingleOrDefault throw InvalidOperationException, outside the try below.
            var file = Enumerable.Range(0, Request.Files.Count).Select(x => Request.Files[x]).SingleOrDefault(x => x.ContentLength != 0);

            if (file != null)
            {
                byte[] fileData;
                using (var readStream = new BinaryReader(file.InputStream))
                {
                    // Reads ContentLength bytes from the upload stream; disposing the reader also
                    // closes that stream.
                    fileData = readStream.ReadBytes(file.ContentLength);
                }

                // The catch takes every exception, including the ArgumentOutOfRangeException
                // thrown for an unlisted outcome, and reports each one as an invalid file.
                try
                {
                    var result = _licenseServices.InstallLicense(fileData);


                    switch (result.Outcome)
                    {
                        case ActivatedLicenseState.Ok:
                            this.ResponseMessageSuccess(ActivationResources.InstallSuccessMessage);
                            break;
                        case ActivatedLicenseState.ForeignVendor:
                            this.ResponseMessageError(ActivationResources.InstallLicenseState_ForeignVendorMessage);
                            break;
                        case ActivatedLicenseState.NotDistributor:
                            this.ResponseMessageError(ActivationResources.InstallLicenseState_NotDistributorLicense);
                            break;
                        case ActivatedLicenseState.Indeterminate:
                            this.ResponseMessageError(ActivationResources.InstallLicenseState_AnyNotValid);
                            break;
                        default: throw new ArgumentOutOfRangeException("LicenseState", result.Outcome, "unhandled");
                    }
                }
                catch
                {
                    this.ResponseMessageError(ActivationResources.InstallLicense_InvalidFile);
                }
            }


            // Every path, including the one with no file, ends on the Manual page.
            return RedirectToAction("Manual");
        }

        [XSSHeaders]
        public ActionResult History()
        {
            // Each ActivationSummary is mapped to an ActivationRecordModel by the static
            // AutoMapper mapper. Select is deferred, so the mapping runs as the view enumerates
            // the list.
            return View(_licenseServices.List().Select(record => AutoMapper.Mapper.Map<ActivationSummary, ActivationRecordModel>(record)));
        }
    }
}
