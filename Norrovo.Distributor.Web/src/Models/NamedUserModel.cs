/*
 * View model filled by AutoMapper from a NamedUser, matching members by name.
 */
namespace Norrovo.Distributor.Web.Models
{
  public class NamedUserModel
  {
    public string UserName { get; set; }
    public string Expiry { get; set; }
    public int LockDuration { get; set; }
  }
}
