/*
 * Form model for a manual activation: a required key checked by the same validator, plus the
 * request text.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Norrovo.Distributor.Web.Models
{
 public class ManualActivationModel
  {
    [Required, ValidateActivationKey, DisplayName("Activation Key")]
    public string ActivationKey { get; set; }

    public string ManualActivationRequest { get; set; }
  }
}
