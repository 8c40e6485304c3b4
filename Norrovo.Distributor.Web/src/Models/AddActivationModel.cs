/*
 * Form model for adding an activation. Its key is checked by a validation attribute that asks the
 * running application's license services whether the key is valid. The attribute's error text
 * comes from the DefaultErrorMessage entry of the ActivationModels resources.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using Norrovo.Distributor.Web.Resource.Model;

namespace Norrovo.Distributor.Web.Models
{
  public class AddActivationModel
  {
    [Required, ValidateActivationKey, DisplayName("Activation Key")]
    public string ActivationKey { get; set; }

    [Required]
    public Guid PostToken { get; set; }

    [Required]
    public bool OnlineActivation { get; set; }

    public string ManualActivationRequest { get; set; }
  }

  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class ValidateActivationKeyAttribute : ValidationAttribute
  {
    public ValidateActivationKeyAttribute() : base()
    {
      ErrorMessageResourceType = typeof(ActivationModels);
      ErrorMessageResourceName = "DefaultErrorMessage";
    }
    
    public override string FormatErrorMessage(string name)
    {
      // Fills any placeholder in that message with the property's display name, here "Activation
      // Key".
      return string.Format(CultureInfo.CurrentUICulture, ErrorMessageString, name);
    }

    public override bool IsValid(object value)
    {
      string activationKey = (string)value;
      // Needs a live request, since Instance reads HttpContext.Current.
      return MvcApplication.Instance.LicenseServices.IsValidActivationKey(activationKey);
    }
  }
}
