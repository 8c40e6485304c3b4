/*
 * Carries an uploaded license file's raw bytes from the form.
 */
namespace Norrovo.Distributor.Web.Models
{
  public class UploadActivationModel
  {
    public byte[] LicenseFile { get; set; }
  }
}
