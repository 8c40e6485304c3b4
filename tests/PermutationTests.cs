/*
 * Tests of types from the licensing UI library. They check the activation wizard form's resources
 * and cancel wiring, and that a license header reads its fields in the order the binary writer
 * wrote them.
 */
using System.Windows.Forms;
using Microsoft.Licensing.UI;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class PermutationTests
    {
        /// <summary>
        /// Subclass that exposes the form's protected close button and picture box so the test can
        /// inspect them.
        /// </summary>
        private class OpenWizardForm : ActivationWizardForm
        {
            public Button Close { get { return closeButton; } }

            public PictureBox Art { get { return artPictureBox; } }
        }

        [Fact]
        public void WizardScreenLoadsItsResourcesAndClosesAsCancel()
        {
            using (var form = new OpenWizardForm())
            {
                // An icon 16 pixels wide shows that the form's icon resource was loaded.
                Assert.Equal(16, form.Icon.Width);
                Assert.NotNull(form.Art.Image);
                Assert.Same(form.Close, form.CancelButton);
                // The close button is the form's cancel button, and clicking it ends the dialog
                // with Cancel.
                Assert.Equal(DialogResult.Cancel, form.Close.DialogResult);
            }
        }

        [Fact]
        public void LicenseHeaderReadsWhatTheRuntimesWriterWrote()
        {
            using (var writer = new BinaryObjectWriter())
            {
                // Field order matters: id, name, version, revision, public key, signature and
                // description, all inside one blob. The header reads them back in that same order.
                writer.BeginBlob();
                writer.WriteValue("id-1");
                writer.WriteValue("Pro");
                writer.WriteValue("2.1");
                writer.WriteValue(7);
                writer.WriteByteArray(new byte[] { 1, 2 });
                writer.WriteByteArray(new byte[] { 3 });
                writer.WriteValue("Pro licenses");
                writer.EndBlob();

                var header = new LicenseHeader();
                header.DeserializeFromBytes(writer.GetWrittenBytes());

                Assert.Equal(new object[] { "id-1", "Pro", "2.1", 7, "Pro licenses" }, new object[] { header.Id, header.Name, header.Version, header.Revision, header.Description });
                Assert.Equal(new byte[] { 1, 2 }, header.PublicKey);
                Assert.Equal(new byte[] { 3 }, header.Signature);
            }
        }
    }
}
