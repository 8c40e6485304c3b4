using System.Windows.Forms;
using Microsoft.Licensing.UI;
using Xunit;

namespace Norrovo.Distributor.Tests
{
    public class PermutationTests
    {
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
                Assert.Equal(16, form.Icon.Width);
                Assert.NotNull(form.Art.Image);
                Assert.Same(form.Close, form.CancelButton);
                Assert.Equal(DialogResult.Cancel, form.Close.DialogResult);
            }
        }
    }
}
