/*
 * Holds one activation's key and product, plus a row flag that mapping leaves unset.
 */
using System.ComponentModel.DataAnnotations;

namespace Norrovo.Distributor.Web.Models
{
  public class ActivationRecordModel
  {
    public string ActivationKey { get; set; }
    public ProductModel ProductId { get; set; }   
    public bool ForDisplayAlternateRow;
  }
}
