/*
 * Runs a modal Windows Forms wizard that activates a license in one of three ways. After the user
 * picks a mode on a welcome page, the wizard collects a key or a license file path, then either
 * shows license request text to copy, activates online while polling a client, or installs the
 * chosen file. Each page is a nested AWDPage subclass that names its panel, whether Next is
 * allowed and which page follows. nextButton_Click asks the current page for these and shows the
 * next page through DisplayPageAsCurrent, and tracked pages are pushed on a stack for Back. A
 * nested resource adapter supplies every caption and message, and the dialog result is OK only
 * when the form closes on the farewell page.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Microsoft.Licensing.Utils;
using Microsoft.Licensing.Utils.UI;

namespace Microsoft.Licensing.UI
{
	/// <summary>
	/// The form holds all the controls, while the nested page objects decide what is visible and
	/// enabled. The page objects reach the form's private fields through m_oWizardForm, so a page
	/// and the form share m_oCurrentPage, m_oNavigatedPages and m_oInstalledLicense.
	/// </summary>
	internal class ActivationWizardDialog :	ActivationWizardForm, IActivationWizard
	{
		#region PRIVATE DATA MEMBER SECTION

		/// <summary>
		/// Created first in the private constructor, before any page exists, because every page
		/// reads its captions, titles and error messages through this adapter.
		/// </summary>
		private AWDResourceManagerAdapter m_oResourceManagerAdapter = null;

		/// <summary>
		/// Built by InitializeKeyFormatter. It checks key format for the Next button, reformats
		/// typed text, and its formatted length becomes the key text box's MaxLength.
		/// </summary>
		private ActivationKeyFormatter m_oActivationKeyFormatter = null;
		
		/// <summary>
		/// Set only by the four-argument constructor, where null becomes empty. An empty product
		/// name switches titles and the welcome text to their product-less forms and turns off the
		/// name and version checks on installed license files.
		/// </summary>
		private readonly string m_sProductName = null;
		private readonly string m_sProductVersion = null;
		/// <summary>
		/// Shown in the welcome text when it is initialized and returned by RequiredFeatureName.
		/// </summary>
		private readonly string _triggeringFeatureName = null;
		/// <summary>
		/// Must not be null, because the constructor throws ArgumentNullException. It creates
		/// license requests, lists license stores, and opens and installs license files.
		/// </summary>
		private readonly ILicenseServicesImpl m_oLicenseServices = null;

		// IActivationWizard data members
		private ILicense m_oInstalledLicense = null;

        // History and current page markers
        private AWDPage m_oCurrentPage = null;
        /// <summary>
        /// History for the Back button, with the most recent page on top. Progress pages are never
        /// pushed. The stack is emptied on the farewell page, after the form closes, and when
        /// NavigateToPage is asked to clear history.
        /// </summary>
        private Stack m_oNavigatedPages = null;
		
		// Control status information
		private string m_sLastKnownActivationKeyText = null;
        /// <summary>
        /// Keys are the three mode radio buttons and values their operations. SelectedOperation
        /// reads and writes the checked state only through this table.
        /// </summary>
        private Hashtable m_oWizardModeLookup = null;

        // Page repository
        private AWDPageWelcome m_oWizardWelcomePage = null;
        /// <summary>
        /// Each page object is created once and reused. Navigation, the text-change handlers and
        /// the close result compare pages by reference, so these instances must not be replaced.
        /// </summary>
        private AWDPageActivationKey m_oWizardActivateKeyPage = null;
        private AWDPageLicenseFile m_oWizardLicenseFilePage = null;
        private AWDPageLicenseRequest m_oWizardLicenseRequestPage = null;
        private AWDPageRenewal m_oWizardLicenseRenewalPage = null;
        private AWDPageOnlineActivationProgress m_oWizardOnlineActivationProgressPage = null;
        private AWDPageManualActivationProgress m_oWizardManualActivationProgressPage = null;
        private AWDPageFarewell m_oWizardFarewellPage = null;

		#endregion

		#region AWDResourceManagerAdapter Class Definition

		// Custom form resource manager
		private class AWDResourceManagerAdapter : FormResourceManager
		{
			#region FormResourceManager specific member variables

			// Private members - caption strings
			private readonly string m_sCancelCaption;
            private readonly string m_sFinishCaption;
			
			// Private members - caption messages
			private readonly string m_sWizardTitleFormat;
            private readonly string m_sWizardTitleFormatWithoutProduct;
			private readonly string m_sTitleFormatWithProduct;
			private readonly string m_sTitleWhenNoProductSpecified;
			private readonly string m_sProductWelcomeMessageFormat;
			private readonly string m_sProductWelcomeMessageFormatWithMissingFeature;
			private readonly string m_sProductWelcomeMessageFormatWithoutProduct;

			// Private members - dialog messages
			private readonly string m_sLicenseFileFilter;
			private readonly string m_sLicenseFileDialogTitle;
			private readonly string m_sActivationErrorDialogTitle;

			// Private members - progress messages
			private readonly string m_sProgressStatusCreatingLicenseRequest;
			private readonly string m_sProgressStatusObtainingLicenseFromServer;
			private readonly string m_sProgressStatusInstallingLicense;
			private readonly string m_sProgressStatusRetrying;
			private readonly string m_sProgressStatusReadingLicenseFile;

			#endregion //  FormResourceManager specific member variables

			#region AWDResourceManagerAdapter Constructor

			/// <summary>
			/// Each string is looked up once here by a resource key paired with English default
			/// text and kept in a readonly field, so the members below only return or format cached
			/// values.
			/// </summary>
			public AWDResourceManagerAdapter(string sOriginalFormName, Type oOriginalFormType) : 
				base(sOriginalFormName, oOriginalFormType)
			{
				#region 'Cancel' and 'Finish '

				m_sCancelCaption = base.GetResourceString("CancelCaption",
					"Cancel");
			
                m_sFinishCaption = base.GetResourceString("FinishCaption",
                    "Finish");

				#endregion // 'Cancel' and 'Finish '

				#region All caption messages

				// The default format puts product name and version into {0} and {1}. For example,
				// "Editor" and "3.1" give "Editor 3.1 Activation Wizard".
				m_sWizardTitleFormat = base.GetResourceString("WizardTitleFormat",
					"{0} {1} Activation Wizard");

                m_sWizardTitleFormatWithoutProduct = base.GetResourceString("WizardTitleFormatWithoutProduct",
                    "Product Activation Wizard");

				m_sTitleFormatWithProduct = base.GetResourceString("ProductTitleFormat",
					"{0} {1}");

				m_sTitleWhenNoProductSpecified = base.GetResourceString("NoProductTitle",
					"License Activation");

				m_sProductWelcomeMessageFormat = base.GetResourceString("ProductWelcomeMessageFormat",
					"{0} {1} requires activation. This wizard will guide you through the Activation process.");

				m_sProductWelcomeMessageFormatWithMissingFeature = base.GetResourceString("ProductWelcomeMessageFormatWithMissingFeature",
					"{0} {1} requires activation (for feature {2}). This wizard will guide you through the Activation process.");

				m_sProductWelcomeMessageFormatWithoutProduct = base.GetResourceString("ProductWelcomeMessageFormatWithoutProduct",
					"This wizard will guide you through the Activation process.");

				#endregion // All caption messages

				#region All dialog messages

				// For a file extension E, the default becomes "(*.E)|*.E", the description and
				// pattern pair that OpenFileDialog.Filter expects.
				m_sLicenseFileFilter = base.GetResourceString("LicenseFileFilter",
					string.Format("(*{0})|*{0}", "." + SLMConstants.LICENSE_FILE_EXTENSION));

				m_sLicenseFileDialogTitle = base.GetResourceString("LicenseFileDialogTitle",
					"Please Select a License File");
	
				m_sActivationErrorDialogTitle = base.GetResourceString("ActivationErrorDialogTitle",
					"Activation Error");
				
				#endregion // All dialog messages
				
				#region All progress messages

				m_sProgressStatusCreatingLicenseRequest = base.GetResourceString("ProgressStatusCreatingLicenseRequest",
					"Creating License Request...");

				m_sProgressStatusObtainingLicenseFromServer = base.GetResourceString("ProgressStatusObtainingLicenseFromServer",
					"Obtaining License From Server...");

				m_sProgressStatusInstallingLicense = base.GetResourceString("ProgressStatusInstallingLicense",
					"Installing License...");

				m_sProgressStatusRetrying = base.GetResourceString("ProgressStatusRetrying",
					"Retrying...");
				
				m_sProgressStatusReadingLicenseFile = base.GetResourceString("ProgressStatusReadingLicenseFile",
					"Reading License File...");
				
				#endregion // All progress messages
			}

			#endregion //  AWDResourceManagerAdapter Constructor

			#region IActivationWizardResource Interface Implementation

			#region Caption Strings

			public string CancelCaption
			{
				get
				{
					return m_sCancelCaption;
				}
			}

			public string FinishCaption
			{
				get
				{
					return m_sFinishCaption;
				}
			}

			#endregion // Caption Strings

			#region Caption Messages

			/// <summary>
			/// A null or empty product name gives the fixed product-less title. Otherwise the name
			/// and version are formatted in, even when the version is empty.
			/// </summary>
			public string GetWizardTitle(string sProductName, string sProductVersion)
			{
				string sWizardTitle;

                if (StringUtil.IsNullOrEmpty(sProductName))
				{
					sWizardTitle = m_sWizardTitleFormatWithoutProduct;
				}
				else
				{
					sWizardTitle = string.Format(m_sWizardTitleFormat, sProductName, sProductVersion);
				}

				return sWizardTitle;
			}

			/// <summary>
			/// Gives the text for the title panel label and uses the same empty-name rule as
			/// GetWizardTitle. With the default format, "Editor" and "3.1" give "Editor 3.1".
			/// </summary>
			public string GetProductTitle(string sProductName, string sProductVersion)
			{
				string sProductTitle;
				
				if (StringUtil.IsNullOrEmpty(sProductName))
				{
					sProductTitle = m_sTitleWhenNoProductSpecified;
				}
				else
				{
					sProductTitle = string.Format(m_sTitleFormatWithProduct, sProductName, sProductVersion);
				}

				return sProductTitle;
			}

			
			/// <summary>
			/// Picks one of three texts. A missing product gives the generic text. A set feature
			/// name adds "(for feature X)". Otherwise the plain format is used, and string.Format
			/// ignores the unused third argument.
			/// </summary>
			public string GetProductWelcomeMessage(string sProductName, string sProductVersion, string sMissingFeature)
			{
				string sMessage = string.Empty;

				if (StringUtil.IsNullOrEmpty(sProductName))
				{
					sMessage = m_sProductWelcomeMessageFormatWithoutProduct;
				}
				else if (StringUtil.IsStringInitialized(sMissingFeature))
				{
					sMessage = string.Format(m_sProductWelcomeMessageFormatWithMissingFeature, sProductName, sProductVersion, sMissingFeature);
				}
				else
				{
					sMessage = string.Format(m_sProductWelcomeMessageFormat, sProductName, sProductVersion, sMissingFeature);
				}

				return sMessage;
			}
			
			#endregion // Caption Messages

			#region Dialog Messages

			public string LicenseFileFilter
			{
				get
				{
					return m_sLicenseFileFilter;
				}
			}

			public string LicenseFileDialogTitle
			{
				get
				{
					return m_sLicenseFileDialogTitle;
				}
			}

			public string ActivationErrorDialogTitle
			{
				get
				{
					return m_sActivationErrorDialogTitle;
				}
			}
			
			#endregion // Dialog Messages

			#region Progress Messages

			public string ProgressStatusCreatingLicenseRequest
			{
				get
				{
					return m_sProgressStatusCreatingLicenseRequest;
				}
			}

			public string ProgressStatusObtainingLicenseFromServer
			{
				get
				{
					return m_sProgressStatusObtainingLicenseFromServer;
				}
			}

			public string ProgressStatusInstallingLicense
			{
				get
				{
					return m_sProgressStatusInstallingLicense;
				}
			}
			
			public string ProgressStatusRetrying
			{
				get
				{
					return m_sProgressStatusRetrying;
				}
			}
			
			public string ProgressStatusReadingLicenseFile
			{
				get
				{
					return m_sProgressStatusReadingLicenseFile;
				}
			}

			#endregion // Progress Messages

			#region Miscellaneous Dynamic Type Messages

			/// <summary>
			/// The invalid key carried by the exception is formatted into {0}. The key page uses
			/// this when leaving and the progress pages use it for errors.
			/// </summary>
			public string GetInvalidLicenseKeyMessage(InvalidLicenseKeyException oInvalidLicenseKeyException)
			{
				string sMessage = this.GetFormattedResourceString("ErrorInvalidLicenseKey", "The provided license key '{0}' is invalid.",
					oInvalidLicenseKeyException.LicenseKey);
				return sMessage;
			}

			#endregion // Miscellaneous Dynamic Type Messages

			#endregion //  IActivationWizardResource Interface Implementation

			#region Wizard Form Processing

			/// <summary>
			/// Maps each control to the resource name equal to its field name. When the base class
			/// loaded no resource manager, the defaults from the designer stay in place.
			/// </summary>
			public void ApplyFormResources(ActivationWizardDialog oActivationWizardDialog)
			{
				if (m_oResourceManager == null)
				{
					// no resources to apply
					return;
				}

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.footerPanel, "footerPanel");

				// buttons
				base.UpdateButtonResources(oActivationWizardDialog.nextButton, "nextButton");
				base.UpdateButtonResources(oActivationWizardDialog.backButton, "backButton");
				base.UpdateButtonResources(oActivationWizardDialog.closeButton, "closeButton");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.titlePanel, "titlePanel");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.topBorderLabel, "topBorderLabel");
				base.UpdateLabelResources(oActivationWizardDialog.productTitleLabel, "productTitleLabel");
				base.UpdateLabelResources(oActivationWizardDialog.bottomBorderLabel, "bottomBorderLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.workAreaPanel, "workAreaPanel");
				base.UpdatePanelResources(oActivationWizardDialog.welcomePanel, "welcomePanel");
				base.UpdatePanelResources(oActivationWizardDialog.activationModePanel, "activationModePanel");

				// radio buttons
				base.UpdateRadioButtonResources(oActivationWizardDialog.licenseRequestRadioButton, "licenseRequestRadioButton");
				base.UpdateRadioButtonResources(oActivationWizardDialog.manualActivationRadioButton, "manualActivationRadioButton");
				base.UpdateRadioButtonResources(oActivationWizardDialog.onlineActivationRadioButton, "onlineActivationRadioButton");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.activationModeQuestionLabel, "activationModeQuestionLabel");
				base.UpdateLabelResources(oActivationWizardDialog.welcomeHorizontalSpacer2Label, "welcomeHorizontalSpacer2Label");
				base.UpdateLabelResources(oActivationWizardDialog.introductionLabel, "introductionLabel");
				base.UpdateLabelResources(oActivationWizardDialog.welcomeVerticalSpacer2Label, "welcomeVerticalSpacer2Label");
				base.UpdateLabelResources(oActivationWizardDialog.welcomeHorizontalSpacer1Label, "welcomeHorizontalSpacer1Label");
				base.UpdateLabelResources(oActivationWizardDialog.welcomeVerticalSpacer1Label, "welcomeVerticalSpacer1Label");

				// pictureboxes
				base.UpdatePictureBoxResources(oActivationWizardDialog.artPictureBox, "artPictureBox");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.activationKeyPanel, "activationKeyPanel");

				// textboxes
				base.UpdateTextBoxResources(oActivationWizardDialog.activationKeyTextBox, "activationKeyTextBox");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.activationKeyHorizontalSpacer2Label, "activationKeyHorizontalSpacer2Label");
				base.UpdateLabelResources(oActivationWizardDialog.activationKeyInstructionLabel, "activationKeyInstructionLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.licenseFilePanel, "licenseFilePanel");
				base.UpdatePanelResources(oActivationWizardDialog.licenseFileBrowsePanel, "licenseFileBrowsePanel");

				// textboxes
				base.UpdateTextBoxResources(oActivationWizardDialog.licenseFileLocationTextBox, "licenseFileLocationTextBox");

				// buttons
				base.UpdateButtonResources(oActivationWizardDialog.licenseFileBrowseButton, "licenseFileBrowseButton");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.licenseFileInstructionLabel, "licenseFileInstructionLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.progressPanel, "progressPanel");

				// progress bars
				base.UpdateProgressBarResources(oActivationWizardDialog.activationProgressBar, "activationProgressBar");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.progressStatusLabel, "progressStatusLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.licenseRequestPanel, "licenseRequestPanel");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.licenseRequestProceedingsLabel, "licenseRequestProceedingsLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.licenseRequestDataPanel, "licenseRequestDataPanel");

				// buttons
				base.UpdateButtonResources(oActivationWizardDialog.copyLicenseRequestInfoToClipboardButton, "copyLicenseRequestInfoToClipboardButton");

				// textboxes
				base.UpdateTextBoxResources(oActivationWizardDialog.licenseRequestInfoTextBox, "licenseRequestInfoTextBox");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.licenseRequestInstructionLabel, "licenseRequestInstructionLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.licenseRenewalPanel, "licenseRenewalPanel");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.licenseRenewalConfirmationMessageLabel, "licenseRenewalConfirmationMessageLabel");
				base.UpdateLabelResources(oActivationWizardDialog.licenseRenewalHorizontalSpacer2Label, "licenseRenewalHorizontalSpacer2Label");
				base.UpdateLabelResources(oActivationWizardDialog.licenseRenewalConfirmationTitleLabel, "licenseRenewalConfirmationTitleLabel");

				// panels
				base.UpdatePanelResources(oActivationWizardDialog.farewellPanel, "farewellPanel");

				// labels
				base.UpdateLabelResources(oActivationWizardDialog.farewellMessageLabel, "farewellMessageLabel");

				// form should be the last one to update
				base.UpdateFormResources(oActivationWizardDialog);
			}

			#endregion //  Wizard Form Processing
		}

		#endregion // AWDResourceManagerAdapter Class Definition

		#region AWDPage Abstract Class Definition

		/// <summary>
		/// Base class for every page. DisplayPageAsCurrent calls the hooks in a fixed order:
		/// PrePageLandingActions, the shared control update, showing the panel,
		/// PostPageLandingActions, then PostPageVisibleActions once the panel is actually visible.
		/// Subclasses supply the panel, the Next rule and the following page.
		/// </summary>
		private abstract class AWDPage
		{
			/// <summary>
			/// The nested class can reach the dialog's private controls and fields through this
			/// reference.
			/// </summary>
			protected readonly ActivationWizardDialog m_oWizardForm = null;

            public AWDPage(ActivationWizardDialog oWizardDialog)
            {
                m_oWizardForm = oWizardDialog;
            }

            // Page specific actions to perform (pure virtual functions)
            public abstract Panel GetPanel();
            public abstract bool IsNextEnabled();
            public abstract AWDPage GetNextPage();

            // Shared members and virtual behavior
            private bool m_bFirstTimeVisibleActionsRequired = false;

            /// <summary>
            /// nextButton_Click calls this only after the page has a next page and allows Next.
            /// Returning false keeps the user on the page.
            /// </summary>
            public virtual bool VerifyCanLeavePage()
			{
				return true;
			}

			/// <summary>
			/// Decides both whether this page is pushed when the user moves on and whether Back is
			/// enabled while it is shown.
			/// </summary>
			public virtual bool IsHistoryTracked()
			{
				return true;
			}

			/// <summary>
			/// Applied to the close button and the system menu. ActivationWizardDialog_FormClosing
			/// also cancels any close while the current page returns false.
			/// </summary>
			public virtual bool IsCloseEnabled()
			{
				return true;
			}

            protected virtual string GetCloseButtonCaption()
            {
                return this.m_oWizardForm.m_oResourceManagerAdapter.CancelCaption;
            }

            // Virtual behavior
			
            protected virtual bool IsProductTitleVisible()
			{
				return true;
			}

			/// <summary>
			/// Runs before the buttons and titles are refreshed, so state set here, such as key
			/// text or cleared history, is reflected in them.
			/// </summary>
			protected virtual void PrePageLandingActions()
			{}

			/// <summary>
			/// Runs after the panel is shown, still inside DisplayPageAsCurrent. The progress pages
			/// do all their work from here.
			/// </summary>
			protected virtual void PostPageLandingActions()
			{}

			/// <summary>
			/// Runs once per display, from PanelVisibleChanged, after the panel is really visible,
			/// so focus and selection calls can succeed.
			/// </summary>
			protected virtual void PostPageVisibleActions()
			{}

			// Initialization for virtual behavior below (should wait till after form handle is created)
			private void PanelVisibleChanged(object sender, EventArgs e)
			{
				// Control.Visible reads false while a parent is hidden, so for a page displayed
				// before ShowDialog these actions wait until the form appears. The flag and the
				// unsubscribe make the hook fire at most once per DisplayPage call.
				if (m_bFirstTimeVisibleActionsRequired && GetPanel().Visible)
				{
					m_bFirstTimeVisibleActionsRequired = false;
					PostPageVisibleActions();
					GetPanel().VisibleChanged -= new EventHandler(PanelVisibleChanged);
				}
			}

			/// <summary>
			/// Makes Enter press the given button. Select is skipped when the button can't take
			/// focus, for example while it is disabled or hidden.
			/// </summary>
			protected void SetAndSelectAcceptButton(Button oAcceptButton)
			{
				m_oWizardForm.AcceptButton = oAcceptButton;
				if (oAcceptButton.CanSelect)
				{
					oAcceptButton.Select();
				}
			}

            /// <summary>
            /// Next is enabled only when both a following page exists and the page allows it. The
            /// text-change handlers call this again on each edit.
            /// </summary>
            public void UpdateNextButtonStatus()
			{
				m_oWizardForm.nextButton.Enabled = (GetNextPage() != null) && IsNextEnabled();
			}

            /// <summary>
            /// AcceptButton is cleared first, so Enter does nothing until PostPageVisibleActions
            /// picks a button. Back needs both a tracked page and at least one page in history.
            /// </summary>
            private void UpdatePageRelatedControls()
			{
				// Update the default and cancel buttons
                m_oWizardForm.AcceptButton = null;

				// Page related control updates
				m_oWizardForm.backButton.Enabled = IsHistoryTracked() && (m_oWizardForm.m_oNavigatedPages.Count > 0);
				UpdateNextButtonStatus();
				m_oWizardForm.titlePanel.Visible = IsProductTitleVisible();
                
				// Common properties update
				m_oWizardForm.closeButton.Text = GetCloseButtonCaption();
				bool bCloseEnabled = IsCloseEnabled();
				m_oWizardForm.closeButton.Enabled = bCloseEnabled;
				// Keeps the system menu Close item in step with the close button.
				SystemMenuUtils.EnableClose(m_oWizardForm, bCloseEnabled);

				// Set static information for page
				m_oWizardForm.productTitleLabel.Text = m_oWizardForm.m_oResourceManagerAdapter.GetProductTitle(m_oWizardForm.m_sProductName, m_oWizardForm.m_sProductVersion);
				m_oWizardForm.Text = m_oWizardForm.m_oResourceManagerAdapter.GetWizardTitle(m_oWizardForm.m_sProductName, m_oWizardForm.m_sProductVersion);
			}

            /// <summary>
            /// m_oCurrentPage is set before DisplayPage, so the hooks and text-change handlers that
            /// run during display already see this page. Any exception is swallowed and leaves no
            /// current page, and layout is resumed in every case.
            /// </summary>
            public void DisplayPageAsCurrent()
			{
				m_oWizardForm.SuspendLayout();
				try
				{
					m_oWizardForm.m_oCurrentPage = this;
					DisplayPage();
				}
				catch
				{
					// After this, GetCurrentPage throws on the next Next click. If the form
					// closes, the result is Cancel. ShowDialog shows the welcome page instead when
					// nothing is current.
					m_oWizardForm.m_oCurrentPage = null;
				}
				finally
				{
					m_oWizardForm.ResumeLayout(true);
				}
			}

			/// <summary>
			/// Re-arms the first-visible flag on every display, so PostPageVisibleActions runs
			/// again each time the page is revisited.
			/// </summary>
			private void DisplayPage()
			{
				m_bFirstTimeVisibleActionsRequired = true;
				Panel oPanel = GetPanel();

				// Add panel if it's the first time it's used
				Panel oWorkAreaPanel = m_oWizardForm.workAreaPanel;
				// The panel is added to the work area on its first display only. Later displays
				// find it there, so the handlers and layout of the panel are kept.
				if (!(oWorkAreaPanel.Controls.Contains(oPanel)))
				{
					oWorkAreaPanel.Controls.Add(oPanel);	
					oPanel.TabStop = false;
				}

				// initialize to go off when the last panel is first initialized
				oPanel.VisibleChanged += new EventHandler(PanelVisibleChanged);
				
				// Update the form for display
				PrePageLandingActions();
				// Pre-landing actions and the control update run while all old panels are still
				// visible, and the new panel is shown only after the loop below hides every panel.
				UpdatePageRelatedControls();

				// Hide all panels 
				foreach(Control oPanelControl in oWorkAreaPanel.Controls)
				{
					// Only Panel children are hidden. Other controls in the work area keep their
					// visibility.
					if (oPanelControl is Panel)
					{
						oPanelControl.Visible = false;
					}
				}

				// Show selected panel...
				oPanel.Visible = true;
				// Puts the panel on top of the z-order so no sibling covers it.
				oPanel.BringToFront();

				// and display the page
				PostPageLandingActions();
			}

			// Core support methods
			protected void WaitWithMessagePump(int nMilliseconds)
			{
				// Accepts 0 to 2000 milliseconds. A negative or longer wait throws
				// ArgumentException, and 0 returns at once without pumping. While it waits, user
				// input such as button clicks is processed.
				if (nMilliseconds < 0)
				{
					throw new ArgumentException();
				}
				if (nMilliseconds > 2000)
				{
					throw new ArgumentException();
				}
				
				int nStartTime = Environment.TickCount;

				// Messages are pumped on each pass, so the UI stays responsive until the time has
				// passed. Subtracting TickCount values still gives the elapsed time when the
				// counter wraps past int.MaxValue, because int arithmetic wraps too.
				while ((Environment.TickCount - nStartTime) < nMilliseconds)
				{
					Application.DoEvents();
					Thread.Sleep(1);
				}
			}
		}
		#endregion

		#region Welcome Page

		/// <summary>
		/// First page. The user picks one of three activation modes here, and the product title
		/// panel is hidden.
		/// </summary>
		private sealed class AWDPageWelcome : AWDPage
		{
			public AWDPageWelcome(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

            public override Panel GetPanel()
            {
                return m_oWizardForm.welcomePanel;
            }

            public override bool IsNextEnabled()
			{
				// Counts the checked radio buttons among the mode panel's children and skips other
				// controls. Next is allowed only for a count of exactly 1, so a count of 0
				// disables it.
				int nSelectedCount = 0;
				
				foreach (Control activationModeCtrl in m_oWizardForm.activationModePanel.Controls)
				{
					RadioButton radioButton = activationModeCtrl as RadioButton;
					if (radioButton == null)
					{
						continue;
					}
					if (radioButton.Checked)
					{
						nSelectedCount++;
					}
				}

				bool bIsExactOneActivationModeSelected = (nSelectedCount == 1);
				return bIsExactOneActivationModeSelected;
			}

            /// <summary>
            /// Online activation and license request both need a key first, so both go to the key
            /// page. Manual activation goes to the file page. SelectedOperation throws when no mode
            /// is checked.
            /// </summary>
            public override AWDPage GetNextPage()
			{
				AWDPage oNextPage = null;
				
				ActivationWizardOperation enWizardOperation = m_oWizardForm.SelectedOperation;
				switch (enWizardOperation)
				{
					case ActivationWizardOperation.OnlineActivation:
						oNextPage = m_oWizardForm.m_oWizardActivateKeyPage;
						break;

					case ActivationWizardOperation.ManualActivation:
						oNextPage = m_oWizardForm.m_oWizardLicenseFilePage;
						break;

					case ActivationWizardOperation.LicenseRequest:
						oNextPage = m_oWizardForm.m_oWizardActivateKeyPage;
						break;

					default:
						throw new GenException("{D27BEB4C-AABB-41d8-B2F9-EDABE9558601}");
				}

				return oNextPage;
			}

            protected override bool IsProductTitleVisible() { return false; }

			/// <summary>
			/// Rebuilt on every landing from product, version and triggering feature, so it follows
			/// the values the constructor stored.
			/// </summary>
			protected override void PrePageLandingActions()
			{
				m_oWizardForm.introductionLabel.Text = m_oWizardForm.m_oResourceManagerAdapter.GetProductWelcomeMessage(m_oWizardForm.m_sProductName, m_oWizardForm.m_sProductVersion, m_oWizardForm._triggeringFeatureName );
			}

			protected override void PostPageVisibleActions()
			{
				SetAndSelectAcceptButton(m_oWizardForm.nextButton);
			}
		}
		#endregion // Welcome Page

		#region Activation Key Page

		/// <summary>
		/// Collects the activation key. The page after it depends on the mode radio buttons, which
		/// are read directly rather than through SelectedOperation.
		/// </summary>
		private sealed class AWDPageActivationKey : AWDPage
		{
			public AWDPageActivationKey(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			public override Panel GetPanel()
			{
				return m_oWizardForm.activationKeyPanel;
			}

			public override bool IsNextEnabled()
			{
				// Verify activation-key format
				string sLicenseKey = m_oWizardForm.LicenseKey;
				// Checks format only and runs on each text change. The fuller
				// ActivationKeyValidator check is left to VerifyCanLeavePage.
				bool bIsValidActivationKey = m_oWizardForm.m_oActivationKeyFormatter.ValidateFormatOfKey(sLicenseKey);

				return bIsValidActivationKey;
			}

			/// <summary>
			/// Runs only when Next is pressed. An InvalidLicenseKeyException becomes a message box
			/// built from the exception's key, and the user stays on this page. Other exceptions
			/// are not caught here.
			/// </summary>
			public override bool VerifyCanLeavePage()
			{
				bool bResult = true;
				
				// Verify activation-key syntax validity
				try
				{
					string sActivationKey = m_oWizardForm.LicenseKey;
					ActivationKeyValidator.ValidateKey(sActivationKey);
				}
				catch (InvalidLicenseKeyException oInvalidLicenseKeyException)
				{
					string sMessage = m_oWizardForm.m_oResourceManagerAdapter.GetInvalidLicenseKeyMessage(oInvalidLicenseKeyException);
					m_oWizardForm.DisplayActivationError(sMessage);
					bResult = false;
				}

				return bResult;
			}

			public override AWDPage GetNextPage()
			{
				AWDPage oNextPage = null;
				// Manual activation never reaches this page, so having neither radio button
				// checked throws GenException.
				if (m_oWizardForm.onlineActivationRadioButton.Checked)
				{
					oNextPage = m_oWizardForm.m_oWizardOnlineActivationProgressPage;
				}
				else if (m_oWizardForm.licenseRequestRadioButton.Checked)
				{
					oNextPage = m_oWizardForm.m_oWizardLicenseRequestPage;
				}
				else
				{
					throw new GenException("{FF3A40CA-E516-440d-A4BE-ED9043723E91}");
				}

				return oNextPage;
			}

			protected override void PrePageLandingActions()
			{
				// The unformatted text is saved first. Assigning Text below fires
				// activationKeyTextBox_TextChanged, which is active because this page is already
				// current, and that handler needs the previous text.
				m_oWizardForm.m_sLastKnownActivationKeyText = m_oWizardForm.activationKeyTextBox.Text;
				m_oWizardForm.activationKeyTextBox.Text = m_oWizardForm.m_oActivationKeyFormatter.FormatActivationKey(m_oWizardForm.activationKeyTextBox.Text);
				
			}

			protected override void PostPageVisibleActions()
			{
				SetAndSelectAcceptButton(m_oWizardForm.nextButton);
                // Focus goes to the key box after Enter has been bound to Next, so typing and
                // Enter both work right away.
                if (m_oWizardForm.activationKeyTextBox.CanFocus)
                {
                    m_oWizardForm.activationKeyTextBox.Focus();
                }
			}
		}
		#endregion // Activation Key Page

		#region License File Page

		/// <summary>
		/// Collects the path of a license file for manual activation.
		/// </summary>
		private sealed class AWDPageLicenseFile : AWDPage
		{
			public AWDPageLicenseFile(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			public override Panel GetPanel()
			{
				return m_oWizardForm.licenseFilePanel;
			}

			public override bool IsNextEnabled()
			{
				// Checked on each edit of the path box. File.Exists gives false, without throwing,
				// for empty, invalid or missing paths.
				string sLicenseFileName = m_oWizardForm.licenseFileLocationTextBox.Text;
				bool bFileExists = File.Exists(sLicenseFileName);

				return bFileExists;
			}

			public override AWDPage GetNextPage()
			{
				return m_oWizardForm.m_oWizardManualActivationProgressPage;
			}

			protected override void PostPageVisibleActions()
			{
				SetAndSelectAcceptButton(m_oWizardForm.nextButton);
                if (m_oWizardForm.licenseFileLocationTextBox.CanFocus)
                {
                    m_oWizardForm.licenseFileLocationTextBox.Focus();
                }
			}
		}
		#endregion // License File Page

		#region License Request Page

		/// <summary>
		/// Final page of the license request mode. Next is disabled and the close button reads
		/// Finish.
		/// </summary>
		private sealed class AWDPageLicenseRequest : AWDPage
		{
			public AWDPageLicenseRequest(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			public override Panel GetPanel()
			{
				return m_oWizardForm.licenseRequestPanel;
			}

			public override bool IsNextEnabled()
			{
				return false;
			}

			public override AWDPage GetNextPage()
			{
				return null;
			}

			protected override string GetCloseButtonCaption()
			{
				return m_oWizardForm.m_oResourceManagerAdapter.FinishCaption;
			}

			protected override void PrePageLandingActions()
			{
				Button oButton = m_oWizardForm.copyLicenseRequestInfoToClipboardButton;
				// Centers the copy button horizontally in its parent. A parent 400 pixels wide and
				// a button 100 wide give X = 150, and Y is kept.
				oButton.Location = new Point(((oButton.Parent.ClientRectangle.Width - oButton.Width) / 2), oButton.Location.Y);

				// The request is rebuilt on every landing, so it always reflects the key currently
				// in the text box.
				m_oWizardForm.licenseRequestInfoTextBox.Text = CreateLicenseRequestText();
			}
			
			protected override void PostPageVisibleActions()
			{
				// Enter is bound to the close button, which reads Finish here, and focus goes to
				// the copy button when it can be selected.
				SetAndSelectAcceptButton(m_oWizardForm.closeButton);
				Button oButton = m_oWizardForm.copyLicenseRequestInfoToClipboardButton;
				if (oButton.CanSelect)
				{
					oButton.Select();
				}
			}

			// License request creation methods
			private ILicenseRequest CreateLicenseRequest(bool bAllPotentialDevices)
			{
				// Lists the file-system license stores, creates a builder from the key, product
				// name and version, adds each store to it, and then creates the request. A null
				// builder throws GenException.
				ILicenseServicesImpl oLicenseServicesImpl = m_oWizardForm.m_oLicenseServices;
                // The stores returned here are the ones the builder is given below.
                ILicenseStore[] aoLicenseStoreList = oLicenseServicesImpl.GetAllFilesystemLicenseStores(bAllPotentialDevices);

                string sActivationKey = m_oWizardForm.LicenseKey;
				ILicenseRequestBuilder oLicenseRequestBuilder = m_oWizardForm.m_oLicenseServices.CreateLicenseRequestBuilder(sActivationKey, 
					m_oWizardForm.m_sProductName, m_oWizardForm.m_sProductVersion);
				if (oLicenseRequestBuilder == null)
				{
					throw new GenException("{FF72D61C-B7E6-452f-9CFB-4381F5579B73}");
				}
				foreach (ILicenseStore oLicenseStore in aoLicenseStoreList)
				{
					oLicenseRequestBuilder.AddLicenseStore(oLicenseStore);
				}

				ILicenseRequest oLicenseRequest = oLicenseRequestBuilder.CreateRequest();
				return oLicenseRequest;
			}

			private string CreateLicenseRequestText()
			{
				// Passes false, so the request is built only from the stores
				// GetAllFilesystemLicenseStores returns for that setting. The request's ToString
				// text is what the user copies.
				bool bIncludeAllPotentialDevices = false;
				ILicenseRequest oLicenseRequest = CreateLicenseRequest(bIncludeAllPotentialDevices);
				string sLicenseRequest = oLicenseRequest.ToString();

				return sLicenseRequest;
			}	
		}
		#endregion // License Request Page

		#region Renewal Page

		/// <summary>
		/// Entry page for renewals, reached through ShowLicenseRenewal. Next leads straight to
		/// online activation with the key already set.
		/// </summary>
		private sealed class AWDPageRenewal : AWDPage
		{
			public AWDPageRenewal(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			public override Panel GetPanel()
			{
				return m_oWizardForm.licenseRenewalPanel;
			}

			public override bool IsNextEnabled()
			{
				return true;
			}

			public override AWDPage GetNextPage()
			{
				return m_oWizardForm.m_oWizardOnlineActivationProgressPage;
			}

			protected override void PrePageLandingActions()
			{
				// Make sure a renewal startup state was correctly setup by client
				if (StringUtil.IsNullOrEmpty(m_oWizardForm.LicenseKey))
				{
					throw new GenException("Missing renewal activation key");
				}
			}

			protected override void PostPageVisibleActions()
			{
				SetAndSelectAcceptButton(m_oWizardForm.nextButton);
			}
		}
		#endregion // Renewal Page

		#region License Progress Page - General Progress Control Abstract Class Definition

		/// <summary>
		/// Shared base of the two progress pages. They share one progress panel, are kept out of
		/// history, and disable Next and Close while work runs.
		/// </summary>
		private abstract class AWDPageActivationProgress : AWDPage
		{
			public AWDPageActivationProgress(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			public override Panel GetPanel()
			{
				return m_oWizardForm.progressPanel;
			}

			public override bool IsNextEnabled()
			{
				return false;
			}

			public override bool IsHistoryTracked()
			{
				return false;
			}

			public override AWDPage GetNextPage()
			{
				return null;
			}

			public override bool IsCloseEnabled()
			{
				return false;
			}

			protected override void PrePageLandingActions()
			{
				// Cleared before work starts, so after a failed run InstalledLicense reads null.
				m_oWizardForm.m_oInstalledLicense = null;
			}

            protected override void PostPageLandingActions()
			{
				// Runs the activation synchronously inside DisplayPageAsCurrent, with layout
				// suspended until it returns. The 100 ms pumping waits keep the window painting.
				ProgressActions();
			}

			// Core functionality
            protected abstract void ProgressActions();

            // Progress co-routines
			protected void UpdateActivationStatus(string sStatusMessage, int nProgressValue, int nMinimumValue, int nMaximumValue)
			{
				// Throws when both maximum and value are negative, or when value is above maximum.
				// The bar's Minimum and Maximum are set before Value, and then the call waits 100
				// ms with messages pumped.
				if ((nMaximumValue < 0) && (nProgressValue < 0))
				{
					throw new ArgumentException();
				}
				if (nProgressValue > nMaximumValue)
				{
					throw new ArgumentException();
				}

				m_oWizardForm.progressStatusLabel.Text = sStatusMessage;
				m_oWizardForm.activationProgressBar.Minimum = nMinimumValue;
				m_oWizardForm.activationProgressBar.Maximum = nMaximumValue;
				m_oWizardForm.activationProgressBar.Value = nProgressValue;

				WaitWithMessagePump(100);
			}

			// Error message handling
			protected void HandleActivationError(Exception oActivationException)
			{
				// Logs the exception, turns its type into one message, and shows it in an error
				// box. The type tests run in order and the first match wins, so a type that
				// derives from a later one must stay above it.
				Log.Write(oActivationException);
				
				bool bIsFatalError = false;
				string sMessage;
				AWDResourceManagerAdapter oWizardResourceAdapter = m_oWizardForm.m_oResourceManagerAdapter;
				
				if (oActivationException is InvalidOperationException)
				{
					// InvalidOperationException, the client error BuilderFailed and
					// InvalidProgramException are the only fatal cases, and these close the
					// wizard.
					bIsFatalError = true;
					sMessage = oWizardResourceAdapter.GetResourceString("ErrorInvalidOperation", "An invalid operation or state was detected, wizard must exist.");
				}
				else if (oActivationException is InvalidLicenseKeyException)
				{
					sMessage = oWizardResourceAdapter.GetInvalidLicenseKeyMessage((InvalidLicenseKeyException) oActivationException);
				}
				else if (oActivationException is LicenseIntegrityException)
				{
					sMessage = oWizardResourceAdapter.GetResourceString("ErrorLicenseIntegrity", 
						"The obtained license has an integrity problem (data corrupted).");
				}
				else if (oActivationException is ActivationServerException)
				{
					ActivationServerException oServerException = (ActivationServerException) oActivationException;
					// Each server error code has its own message. Any other code is formatted into
					// the unknown-error text by its enum value.
					switch (oServerException.ActivationError)
					{
						case ActivationWS.ActivationError.DistributorFailed:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerCommunication",
								"Failed communicating with the activation server.");
							break;

						case ActivationWS.ActivationError.GeneratorFailed:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerFailed",
								"The activation server failed generating the requested license.");
							break;

                        case ActivationWS.ActivationError.InternalServerError:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerInternal",
								"The activation server encountered an internal error.");
							break;
	
						case ActivationWS.ActivationError.InvalidInputData:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerInvalidRequest",
								"The data provided to the activation server was invalid.");
							break;

						case ActivationWS.ActivationError.LicenseDisabled:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerLicenseDisabled",
								"The requested license is disabled.");
							break;

						case ActivationWS.ActivationError.LicenseExpired:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerLicenseExpired",
								"The requested license already expired.");
							break;

						case ActivationWS.ActivationError.QuotaExceeded:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerExceededActivations",
								"Exceeded the number of activations for the given license.");
							break;
						
						case ActivationWS.ActivationError.DeviceMismatch:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerDeviceChanged",
								"The license associated with the provided key is a Single Machine License. "
                                + "Reactivations of this license are only permitted on the machine on which it was first activated.");
							break;
						
						case ActivationWS.ActivationError.TagMismatch:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationServerTagsChanged",
								"The license being activated has unmatched Custom Tag constraints. "
                                + "Reactivations of this license are only permitted on matching machine environments.");
							break;
						
						default:
							sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorActivationServerUnknown", 
								"Unknown server activation error: {0}.", oServerException.ActivationError);
							break;
					}
				}
				else if (oActivationException is ActivationClientException)
				{
					ActivationClientException oClientException = (ActivationClientException) oActivationException;
					switch (oClientException.ActivationError)
					{
						case ActivationClientError.BuilderFailed:
							bIsFatalError = true;
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationClientCreatingRequest",
								"Failed creating a license request.");
							break;

						case ActivationClientError.InstallationFailed:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationClientInstallingLicense",
								"There has been a problem installing the license.");
							break;
							
						case ActivationClientError.InvalidLicense:
							sMessage = oWizardResourceAdapter.GetResourceString("ErrorActivationClientInvalidLicense",
								"The license received is invalid.");
							break;

						case ActivationClientError.MissingProductName:
							sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorActivationClientProductMissing", 
								"The required product name ('{0}') is missing from the license.", m_oWizardForm.m_sProductName);
							break;

						// The message shows the wizard's product name beside the name reported by
						// the exception, for example "Editor" against "Viewer".
						case ActivationClientError.ProductNameMismatch:
							sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorActivationClientProductMismatch", 
								"The required product name ('{0}') differs from the name in the license ('{1}').", 
								m_oWizardForm.m_sProductName, oClientException.LicenseProductName);
							break;

						case ActivationClientError.ProductVersionMismatch:
							sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorActivationClientVersionMismatch", 
								"The current product '{0}' version ('{1}') differs from the version in the license ('{2}').",
								m_oWizardForm.m_sProductName, m_oWizardForm.m_sProductVersion, oClientException.LicenseProductVersion);
							break;
						
						default:
							sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorActivationClientUnknown", 
								"Unknown activation client error: {0}.", oClientException.ActivationError);
							break;
					}
				}
				else if (oActivationException is VirtualMachineNotAllowedException)
				{
					sMessage = oWizardResourceAdapter.GetResourceString("ErrorLicenseRejectVirtualMachine",
						"The provided license does not support Virtualized Execution Environments.");
				}
				else if (oActivationException is InvalidProgramException)
				{
					// PerformOnlineActivation wraps unexpected exceptions in this type, so those
					// failures close the wizard.
					bIsFatalError = true;
					sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorInternal",
						"Internal activation failure. Wizard must close. Details: {0}", oActivationException.Message);
				}
				else
				{
					sMessage = oWizardResourceAdapter.GetFormattedResourceString("ErrorGeneral",
						"General activation failure. Details: {0}", oActivationException.Message);
				}

				// Display error
				m_oWizardForm.DisplayActivationError(sMessage);

				// Close the wizard or go back to the previous page
				if (bIsFatalError || (m_oWizardForm.m_oNavigatedPages.Count == 0))
				{
					// A fatal error, or an empty history, closes the form. Otherwise the last
					// tracked page is shown again. For example, welcome, then key, then online
					// progress leaves welcome and key in history, so an expired license returns to
					// the key page.
					m_oWizardForm.ExplicitClose();
				}
				else
				{
					m_oWizardForm.NavigateBack();
				}
			}
		}
		#endregion // License Progress Page - General Progress Control Abstract Class Definition

		#region License Progress Page - Online Activation Progress

		/// <summary>
		/// Runs online activation through an ActivationClient, polling its status and showing each
		/// stage on the progress bar.
		/// </summary>
		private sealed class AWDPageOnlineActivationProgress : AWDPageActivationProgress
		{
			#region Constructor

			public AWDPageOnlineActivationProgress(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			#endregion // Constructor

			#region AWDPageActivationProgress Implementation

			protected override void ProgressActions()
			{
				PerformOnlineActivation(m_oWizardForm.LicenseKey);
			}

			#endregion // AWDPageActivationProgress Implementation

			#region Online Activation Methods

			// Core methods
			private void PerformOnlineActivation(string sActivationKey)
			{
				Cursor oOriginalCursor = m_oWizardForm.Cursor;
				// The wait cursor stays until the finally block restores the saved cursor,
				// whatever the outcome.
				m_oWizardForm.Cursor = Cursors.WaitCursor;
				
				Exception oActivationException = null;
				bool bCanceled = false;
				try
				{
					string sTriggeringFeatureName = string.Empty;

					ActivationClient oActivationClient = CreateActivationClient();
					// BeginActivate is called with an empty feature name, and the loop below polls
					// until the client reports Finished. EndActivate is called only after that.
					oActivationClient.BeginActivate(sActivationKey, sTriggeringFeatureName);
				
					bool bContinue = true;
					while(bContinue)
					{
						// Each pass shows the status and waits 100 ms while activation is ongoing.
						// After a cancel or an error, the display and the wait are skipped, and
						// polling goes on until Status is Finished.
						bContinue = CheckAndDisplayOnlineActivationStatus(oActivationClient);
					}
                    oActivationClient.EndActivate();

					// Cancel state, error and installed license are read only after EndActivate.
					bCanceled = oActivationClient.Canceled;
					oActivationException = oActivationClient.ActivationException;
					m_oWizardForm.m_oInstalledLicense = oActivationClient.InstalledLicense;
				}
				catch(Exception oException)
				{
					// The exception is logged and wrapped so HandleActivationError treats it as
					// fatal, and setting bCanceled sends the code below down the close branch as
					// well.
					Log.Write(oException);
					HandleActivationError(new InvalidProgramException(oException.Message));
					bCanceled = true;
				}
				finally
				{
					m_oWizardForm.Cursor = oOriginalCursor;
				}

				// Three outcomes: a cancel closes the form, a run with no error shows the farewell
				// page, and any error is handed to HandleActivationError.
				if (bCanceled)
				{
					m_oWizardForm.ExplicitClose();
				}
				else if (oActivationException == null)
				{
					// SUCCESS! and Not canceled => theoretically we are back in the form's thread and can change the form's state (display page to go to)
					m_oWizardForm.m_oWizardFarewellPage.DisplayPageAsCurrent();
				}
				else
				{
					HandleActivationError(oActivationException);
				}
			}

            private bool CheckAndDisplayOnlineActivationStatus(ActivationClient oActivationClient)
			{
				// The status is read once, so the value shown and the value that ends the loop are
				// the same.
				ActivateStatus enActivationStatus = oActivationClient.Status;

				bool bIsActivationOngoing = !oActivationClient.Canceled && (oActivationClient.ActivationException == null);
				if (bIsActivationOngoing)
				{
					UpdateOnlineActivationStatus(enActivationStatus);
				}

				// Only Finished ends polling. Every other status continues it.
				bool bContinue = (enActivationStatus != ActivateStatus.Finished);
				return bContinue;
			}

			private void UpdateOnlineActivationStatus(ActivateStatus enStatus)
			{
				// Maps each stage onto a 0 to 4 bar: Requesting 1, Sending 2, Installing 3,
				// Finished 4, and Retrying goes back to 0. Any other status, Loading for example,
				// throws, and PerformOnlineActivation's catch makes that fatal.
				int nProgressValue = 0;
				string sProgressStatusMessage = string.Empty;
				
				switch(enStatus)
				{
					case ActivateStatus.Requesting:
						nProgressValue = 1;
						sProgressStatusMessage = m_oWizardForm.m_oResourceManagerAdapter.ProgressStatusCreatingLicenseRequest;
						break;
						
					case ActivateStatus.Sending:
						nProgressValue = 2;
						sProgressStatusMessage = m_oWizardForm.m_oResourceManagerAdapter.ProgressStatusObtainingLicenseFromServer;
						break;
						
					case ActivateStatus.Installing:
						nProgressValue = 3;
						sProgressStatusMessage = m_oWizardForm.m_oResourceManagerAdapter.ProgressStatusInstallingLicense;
						break;
						
					case ActivateStatus.Retrying:
						// Reset counter
						nProgressValue = 0;
						sProgressStatusMessage = m_oWizardForm.m_oResourceManagerAdapter.ProgressStatusRetrying;
						break;
	
					case ActivateStatus.Finished:
						nProgressValue = 4;
						sProgressStatusMessage = string.Empty;
						break;
	
					default:
						throw new GenException("{FFCAC1FB-9E7F-4b3d-8576-81CC637D26BF}");
				}

				UpdateActivationStatus(sProgressStatusMessage, nProgressValue, 0, 4);
			}

            private ActivationClient CreateActivationClient()
			{
				// The client gets the license services, product name and version, and the dialog
				// itself.
				ActivationClient oActivationClient = new ActivationClient(m_oWizardForm.m_oLicenseServices, m_oWizardForm.m_sProductName, m_oWizardForm.m_sProductVersion, m_oWizardForm);
				return oActivationClient;
			}
			#endregion // Online Activation Methods
		}
		#endregion // License Progress Page - Online Activation Progress

		#region License Progress Page - Manual Activation Progress

		/// <summary>
		/// Installs a license file chosen on the file page, checking its product name and version
		/// first.
		/// </summary>
		private sealed class AWDPageManualActivationProgress : AWDPageActivationProgress
		{
			#region Constructor

			public AWDPageManualActivationProgress(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}

			#endregion // Constructor

			#region AWDPageActivationProgress Implementation

			protected override void ProgressActions()
			{
				// Reads the path from the text box at the moment the page lands.
				InstallLicenseFile(m_oWizardForm.LicenseFileName);
			}

			#endregion // AWDPageActivationProgress Implementation

			#region Manual Activation Methods

			// Core methods
			private void InstallLicenseFile(string sLicenseFile)
			{
				// Shouldn't happen, but sanity checking anyway
				if (!StringUtil.IsStringInitialized(sLicenseFile))
				{
					// The file page enables Next only for an existing file, so an empty path here
					// means the page was reached in another way.
					return;
				}

				try
				{
					UpdateManualActivationStatus(ActivateStatus.Loading); // avoid screen flicker

					// Any failure to open or parse the file goes to the catch below and becomes an
					// error message.
					ILicense oInstalledLicense = m_oWizardForm.m_oLicenseServices.OpenLicense(sLicenseFile);

					// A license without a product name is rejected before any comparison.
					if (StringUtil.IsNullOrEmpty(oInstalledLicense.ProductName))
					{
						throw new ActivationClientException(ActivationClientError.MissingProductName, "Invalid license file. Product name missing.");
					}

                    // When the wizard has no product name, any product's license is accepted.
                    // Otherwise name and version must both match, ignoring case, so "Editor"
                    // matches "EDITOR".
                    if (StringUtil.IsStringInitialized(m_oWizardForm.m_sProductName))
                    {
                        if (!StringUtil.CompareIgnoreCase(oInstalledLicense.ProductName, m_oWizardForm.m_sProductName))
						{
							throw new ActivationClientException(ActivationClientError.ProductNameMismatch, oInstalledLicense.ProductName, oInstalledLicense.ProductVersion, "License product name mismatch");
						}
                        if (!StringUtil.CompareIgnoreCase(oInstalledLicense.ProductVersion, m_oWizardForm.m_sProductVersion))
						{
							throw new ActivationClientException(ActivationClientError.ProductVersionMismatch, oInstalledLicense.ProductName, oInstalledLicense.ProductVersion, "License product version mismatch");
						}
                    }

					UpdateManualActivationStatus(ActivateStatus.Installing);
					
					m_oWizardForm.m_oLicenseServices.InstallLicense(oInstalledLicense);

					// The installed license is recorded only after InstallLicense returns, so an
					// install failure leaves it null.
					m_oWizardForm.m_oInstalledLicense = oInstalledLicense;
					
				    UpdateManualActivationStatus(ActivateStatus.Finished);

					m_oWizardForm.m_oWizardFarewellPage.DisplayPageAsCurrent();
				}
				catch(Exception oException)
				{
					// Mismatch exceptions thrown above arrive here too, and their product name and
					// version fill in the error message.
					HandleActivationError(oException);
				}
			}

			private void UpdateManualActivationStatus(ActivateStatus enStatus)
			{
				// Uses a 0 to 3 bar: Loading 1, Installing 2, Finished 3. Any other status throws
				// GenException.
				int nProgressValue = 0;
				string sProgressStatusMessage = string.Empty;
				
				switch(enStatus)
				{
					case ActivateStatus.Loading:
						nProgressValue = 1;
						sProgressStatusMessage = m_oWizardForm.m_oResourceManagerAdapter.ProgressStatusReadingLicenseFile;
						break;
						
					case ActivateStatus.Installing:
						nProgressValue = 2;
						sProgressStatusMessage = m_oWizardForm.m_oResourceManagerAdapter.ProgressStatusInstallingLicense;
						break;
						
					case ActivateStatus.Finished:
						nProgressValue = 3;
						sProgressStatusMessage = string.Empty;
						break;

					default:
						throw new GenException("{F855D680-1290-4901-A454-053BB555026F}");
				}

                UpdateActivationStatus(sProgressStatusMessage, nProgressValue, 0, 3);
            }

			#endregion // Manual Activation Methods
        }
		#endregion // License Progress Page - Manual Activation Progress
		
		#region Farewell Page

		/// <summary>
		/// Success page. Reaching it makes the dialog result OK when the form closes.
		/// </summary>
		private sealed class AWDPageFarewell : AWDPage
		{
			public AWDPageFarewell(ActivationWizardDialog oWizardDialog) : base(oWizardDialog) {}
			
			public override Panel GetPanel()
			{
				return m_oWizardForm.farewellPanel;
			}

			public override bool IsNextEnabled()
			{
				return false;
			}

			public override AWDPage GetNextPage()
			{
				return null;
			}

			protected override string GetCloseButtonCaption()
			{
				return m_oWizardForm.m_oResourceManagerAdapter.FinishCaption;
			}

			/// <summary>
			/// History is cleared before the controls update, so Back is disabled on this page.
			/// </summary>
			protected override void PrePageLandingActions()
			{
				// Clear history
				m_oWizardForm.ClearNavigationHistory();

			}

			protected override void PostPageVisibleActions()
			{
				SetAndSelectAcceptButton(m_oWizardForm.closeButton);
			}

		}
		#endregion // Farewell Page

		#region PUBLIC METHODS SECTION

		/// <summary>
		/// Order matters here. Handlers are wired first, then resources are applied, then pages and
		/// the formatter are created. MaxLength needs the formatter, the mode table needs the radio
		/// buttons, and the history stack is created last, before any page can be displayed.
		/// </summary>
		private ActivationWizardDialog()
		{
            this.AssignEventHandlers();
			// Looks up resources under the name "ActivationWizardDialog" against the base form
			// type, where the designer-defined controls live.
			m_oResourceManagerAdapter = new AWDResourceManagerAdapter("ActivationWizardDialog", typeof(ActivationWizardForm));
			m_oResourceManagerAdapter.ApplyFormResources(this);

            this.InitializeWizardPageRepository();
			this.InitializeKeyFormatter();
			// Limits typing to the formatted key length. The TextChanged handler also truncates
			// text that goes past it after formatting.
			this.activationKeyTextBox.MaxLength = m_oActivationKeyFormatter.GetFormattedKeyLength();

            // The design-time tab control is taken out of the work area, so only page panels added
            // by DisplayPage appear there.
            this.workAreaPanel.Controls.Remove(this.designRepositoryTabControl);
            this.CreateAndFillModeLookup();

            this.m_oNavigatedPages = new Stack();
		}

        /// <summary>
        /// Entry point for callers in the assembly. It passes an empty triggering feature name.
        /// </summary>
        internal ActivationWizardDialog(string sProductName, string sProductVersion, ILicenseServicesImpl oLicenseServices) :
            this(sProductName, sProductVersion, string.Empty, oLicenseServices)
        { }

		/// <summary>
		/// this() runs first, so the form is fully built before the null check. Null strings are
		/// stored as empty strings.
		/// </summary>
		private ActivationWizardDialog(string sProductName, string sProductVersion, string triggeringFeatureName, ILicenseServicesImpl oLicenseServices) : this()
		{
			if (oLicenseServices == null)
			{
				throw new ArgumentNullException();
			}

			m_sProductName = sProductName ?? string.Empty;
            m_sProductVersion = sProductVersion ?? string.Empty;
			_triggeringFeatureName = triggeringFeatureName ?? string.Empty;
			m_oLicenseServices = oLicenseServices;
		}

		#region Event Handler Registration

        private void AssignEventHandlers()
        {
            // Buttons
            this.nextButton.Click += new EventHandler(nextButton_Click);
            this.backButton.Click += new EventHandler(backButton_Click);
            this.closeButton.Click += new EventHandler(closeButton_Click);

            // Text boxes
            this.activationKeyTextBox.KeyPress += new KeyPressEventHandler(activationKeyTextBox_KeyPress);
            this.activationKeyTextBox.TextChanged += new EventHandler(activationKeyTextBox_TextChanged);
            this.licenseFileLocationTextBox.TextChanged += new EventHandler(licenseFileLocationTextBox_TextChanged);
            this.licenseFileBrowseButton.Click += new EventHandler(licenseFileBrowseButton_Click);
            this.licenseRequestDataPanel.Resize += new EventHandler(licenseRequestDataPanel_Resize);
            this.copyLicenseRequestInfoToClipboardButton.Click += new EventHandler(copyLicenseRequestInfoToClipboardButton_Click);

            // Closing can veto the close through the current page's IsCloseEnabled. Closed sets
            // the dialog result and resets navigation.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ActivationWizardDialog_FormClosing);
            this.Closed += new EventHandler(ActivationWizardDialog_FormClosed);
        }

		#endregion // Event Handler Registration

        #region Navigation control methods

        /// <summary>
        /// The key is set before navigating because the renewal page throws on an empty key.
        /// History is cleared so Back is disabled, and the renewal page is current, so ShowDialog
        /// does not switch to the welcome page.
        /// </summary>
        internal void ShowLicenseRenewal(IWin32Window owner, string licenseKey)
        {
            LicenseKey = licenseKey;

            // Checks the online activation radio button and clears the other two through
            // SelectedOperation's setter.
            SelectedOperation = ActivationWizardOperation.OnlineActivation;
            NavigateToPage(ActivationWizardPage.LicenseRenewalPage, true /*clear history*/);
            
            ShowDialog(owner);
        }
        
        #endregion

        #region Helper Methods

		#region Form's Initialization and Setup

        private void InitializeWizardPageRepository()
        {
            this.m_oWizardWelcomePage = new AWDPageWelcome(this);
            this.m_oWizardActivateKeyPage = new AWDPageActivationKey(this);
            this.m_oWizardLicenseFilePage = new AWDPageLicenseFile(this);
            this.m_oWizardLicenseRequestPage = new AWDPageLicenseRequest(this);
            this.m_oWizardLicenseRenewalPage = new AWDPageRenewal(this);
            this.m_oWizardOnlineActivationProgressPage = new AWDPageOnlineActivationProgress(this);
            this.m_oWizardManualActivationProgressPage = new AWDPageManualActivationProgress(this);
            this.m_oWizardFarewellPage = new AWDPageFarewell(this);
        }

        /// <summary>
        /// Must be called once only. A second call throws GenException because the table already
        /// exists.
        /// </summary>
        private void CreateAndFillModeLookup()
        {
            if (this.m_oWizardModeLookup != null)
                throw new GenException("{B0C53D5A-6546-4f43-A5EE-9B6B186B51DA}");

            Hashtable oWizardModeLookup = new Hashtable();
            oWizardModeLookup.Add(this.onlineActivationRadioButton, ActivationWizardOperation.OnlineActivation);
            oWizardModeLookup.Add(this.manualActivationRadioButton, ActivationWizardOperation.ManualActivation);
            oWizardModeLookup.Add(this.licenseRequestRadioButton, ActivationWizardOperation.LicenseRequest);

            this.m_oWizardModeLookup = oWizardModeLookup;
        }

		private void InitializeKeyFormatter()
		{
			// The Standard format decides how keys are validated, formatted and limited in length.
			m_oActivationKeyFormatter = new ActivationKeyFormatter(ActivationKeyFormat.Standard);
		}

        #endregion

        #region Page history control methods

        private void ClearNavigationHistory()
        {
            this.m_oNavigatedPages.Clear();
        }

        /// <summary>
        /// Pushes only when a page is current, is not the page being shown, and is tracked. For
        /// example, redisplaying the license request page after a resize pushes nothing.
        /// </summary>
        private void PushCurrentPageToHistoryIfRequired(AWDPage oNewPage)
        {
            AWDPage oCurrentPage = this.m_oCurrentPage;
            if ((oCurrentPage != null) &&
                ! Object.ReferenceEquals(oCurrentPage, oNewPage) &&
                oCurrentPage.IsHistoryTracked())
            {
                this.m_oNavigatedPages.Push(oCurrentPage);
            }
        }
		
        /// <summary>
        /// The page is popped and shown without pushing the current one, so going back drops the
        /// page being left. An empty stack or a null entry throws GenException.
        /// </summary>
        private void NavigateBack()
        {
            if (this.m_oNavigatedPages.Count == 0)
                throw new GenException("{0F65A1A7-D925-4cdd-BFD4-1F983F532AAD}");

            AWDPage oBackPage = (AWDPage) this.m_oNavigatedPages.Pop();
            if (oBackPage == null)
                throw new GenException("{4145936A-6D06-4f52-A432-F947A1F8333D}");

            oBackPage.DisplayPageAsCurrent();
        }

        #endregion

        #region Current page access methods

        /// <summary>
        /// Throws unless a page is current, its panel is a child of the work area, and that panel
        /// is visible.
        /// </summary>
        private AWDPage GetCurrentPage()
        {
            AWDPage oCurrentPage = this.m_oCurrentPage;
            if (oCurrentPage == null)
                throw new GenException("{8CCB4B01-7025-4c98-B07E-221C4FF72AE2}");

            Panel oPanel = oCurrentPage.GetPanel();
            if (! Object.ReferenceEquals(oPanel.Parent, this.workAreaPanel))
                throw new GenException("{1B2ECD40-A447-4e38-9516-004B5144A40C}");

            if (! oPanel.Visible)
                throw new GenException("{4B8DA5CA-25AC-46a9-95EE-969BE284179E}");
            

            return oCurrentPage;
        }

        #endregion

		#region KeyCharPortion Computation

		/// <summary>
		/// Gives the character code Ctrl plus a letter produces. 'x' or 'X' gives 'X' - 'A' + 1 =
		/// 24, and likewise 'C' gives 3 and 'V' gives 22.
		/// </summary>
		private static int GetControlChar(char cControledChar)
		{
			char cUpperControlledChar = char.ToUpper(cControledChar);
			int nControlCharValue = cUpperControlledChar - 'A' + 1;

			return nControlCharValue;
		}

		#endregion // KeyCharPortion Computation

		#region Exit Wizard Handling Member Methods
		/// <summary>
		/// Re-enables the system close and clears the current page, so FormClosing does not cancel.
		/// The closed handler then finds no farewell page and sets the result to Cancel.
		/// </summary>
		private void ExplicitClose()
		{
			SystemMenuUtils.EnableClose(this, true);
			m_oCurrentPage = null;
			Close();
		}
		#endregion

		#region Error Display

        private void DisplayError(string sErrorDialogTitle, string sErrorMessage)
        {
            MessageBox.Show(this, sErrorMessage, sErrorDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

		/// <summary>
		/// Every activation error box uses the localized activation error title.
		/// </summary>
		private void DisplayActivationError(string sErrorMessage)
		{
			string sErrorDialogTitle = this.m_oResourceManagerAdapter.ActivationErrorDialogTitle;
			DisplayError(sErrorDialogTitle, sErrorMessage);
		}

		#endregion // Error Display		

		#endregion // Helper Methods

		#region Backing Events For Wizard Form

        /// <summary>
        /// FormClosing cancels this close while a progress page is current.
        /// </summary>
        private void closeButton_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        private void backButton_Click(Object sender, EventArgs e)
        {
            // With empty history there is nothing to go back to, so Back is just disabled.
            if (this.m_oNavigatedPages.Count == 0)
            {
                this.backButton.Enabled = false;
                return;
            }

            this.NavigateBack();
        }

        /// <summary>
        /// The Next button's enabled state may be stale, so the page's rules are checked again.
        /// History is pushed only after VerifyCanLeavePage succeeds.
        /// </summary>
        private void nextButton_Click(Object sender, EventArgs e)
        {
            AWDPage oCurrentPage = this.GetCurrentPage();
            AWDPage oNextPage = oCurrentPage.GetNextPage();

            bool bIsNextAllowed = false;
            if (oNextPage != null)
            {
                bIsNextAllowed = oCurrentPage.IsNextEnabled();
            }

            if (bIsNextAllowed)
            {
                bool bCanLeavePage = oCurrentPage.VerifyCanLeavePage();
                if (bCanLeavePage)
                {
                    this.PushCurrentPageToHistoryIfRequired(oNextPage);
                    oNextPage.DisplayPageAsCurrent();
                }
            }
            else
            {
                // should not have been activated...
                this.nextButton.Enabled = false;
            }
        }

		// Text boxes
		private void activationKeyTextBox_TextChanged(Object sender, EventArgs e)
		{
			// Runs only while the key page is current. Assignments made on other pages, such as
			// the LicenseKey setter, are left as set.
			if (!Object.ReferenceEquals(this.m_oCurrentPage, this.m_oWizardActivateKeyPage))
            {
                return;
            }

			// Disable event handler re-invocation
            this.activationKeyTextBox.TextChanged -= new EventHandler(activationKeyTextBox_TextChanged);
			try
			{
				// The formatter gets the new text, the text from before the edit and the caret. It
				// returns the formatted key and a caret position, which is set after Text because
				// assigning Text moves the caret.
				string sCurrentText = this.activationKeyTextBox.Text;
				int nCurrentTextCaretPosition = this.activationKeyTextBox.SelectionStart;

				ActivationKeyFormatter.FormattingInput oFormattingParameters = new ActivationKeyFormatter.FormattingInput(sCurrentText, 
					this.m_sLastKnownActivationKeyText, nCurrentTextCaretPosition);

				ActivationKeyFormatter.FormattingOutput oFormattingResult = this.m_oActivationKeyFormatter.FormatKeyToArgdPos(oFormattingParameters);

                this.activationKeyTextBox.Text = oFormattingResult.FormattedKey;
				this.activationKeyTextBox.SelectionStart = oFormattingResult.ArgdPos;

				int nExpectedLength = this.activationKeyTextBox.MaxLength;
				// Formatting can add characters, so text longer than MaxLength is cut back to it.
				if (this.activationKeyTextBox.Text.Length > nExpectedLength)
				{
					this.activationKeyTextBox.Text = this.activationKeyTextBox.Text.Substring(0, nExpectedLength);
				}

                // Next is re-evaluated against the reformatted key.
                this.m_oWizardActivateKeyPage.UpdateNextButtonStatus();
			}
			finally
			{
                // restore event handler...
                this.activationKeyTextBox.TextChanged += new EventHandler(activationKeyTextBox_TextChanged);
			}
		}

        private void activationKeyTextBox_KeyPress(Object sender, KeyPressEventArgs oKeyPressEventArgs)
        {
            // Setting Handled to true below drops the keystroke. Alt combinations are always
            // dropped.
            char cCurrentChar = oKeyPressEventArgs.KeyChar;
            bool bIsAdded = false;

            if (KeyboardModifiers.IsKeyModifierOn(Keys.Alt))
            {
                bIsAdded = false;
            }
            else if (KeyboardModifiers.IsKeyModifierOn(Keys.Control))
            {
                // With Ctrl held, only the control codes of Ctrl+X, Ctrl+C and Ctrl+V pass, 24, 3
                // and 22, so cut, copy and paste still work.
                string sControlCaseInsensitiveCharSet = "XCV";
                for (int nCharIndex = 0; nCharIndex < sControlCaseInsensitiveCharSet.Length; nCharIndex++)
                {
                    char cControledChar = sControlCaseInsensitiveCharSet[nCharIndex];
                    if (GetControlChar(cControledChar) == cCurrentChar)
                    {
                        bIsAdded = true;
                        break;
                    }
                }
            }
            else
            {
                // Without modifiers, only characters the key format supports and backspace are let
                // through.
                bIsAdded = ActivationKeyFormatter.IsSupportedChar(cCurrentChar) || (cCurrentChar == '\b');
            }

            oKeyPressEventArgs.Handled = ! bIsAdded;

            // KeyPress fires before the character is inserted, so this saves the text from before
            // the edit for the TextChanged handler.
            this.m_sLastKnownActivationKeyText = this.activationKeyTextBox.Text;
        }

		private void licenseFileLocationTextBox_TextChanged(Object sender, EventArgs e)
		{
			// Runs only while the file page is current. The wait cursor covers the File.Exists
			// check inside UpdateNextButtonStatus.
			if (!Object.ReferenceEquals(this.m_oCurrentPage, this.m_oWizardLicenseFilePage))
            {
                return;
            }

            Cursor oOriginalCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.m_oWizardLicenseFilePage.UpdateNextButtonStatus();
            }
            finally
            {
                this.Cursor = oOriginalCursor;
            }
		}

		private void licenseFileBrowseButton_Click(Object sender, EventArgs e)
		{
			OpenFileDialog oOpenFileDialog = new OpenFileDialog();
			// The dialog only returns an existing single file, with the license file filter and
			// title from resources.
			oOpenFileDialog.CheckPathExists = true;
			oOpenFileDialog.CheckFileExists = true;
			oOpenFileDialog.Multiselect = false;

			// Set form-specific stuff
			oOpenFileDialog.Filter = m_oResourceManagerAdapter.LicenseFileFilter;
			oOpenFileDialog.Title = m_oResourceManagerAdapter.LicenseFileDialogTitle;

			// By default, just stay in the same location (in case file is broken at least user will be next to it)
			string sPath = licenseFileLocationTextBox.Text;
			// An existing file is preselected. Otherwise the dialog opens in the deepest existing
			// folder of the typed path.
			if (File.Exists(sPath))
			{
				oOpenFileDialog.FileName = sPath;
			}
			else
			{
				// Find one that exists and put that one
				string sExistingDir = ExtractDeepestExistingDirectory(sPath);
				oOpenFileDialog.InitialDirectory = sExistingDir;
			}
			
			// Only OK changes the text, and that change triggers the TextChanged handler, which
			// refreshes Next.
			if (oOpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				licenseFileLocationTextBox.Text = oOpenFileDialog.FileName;
			}
		}

		/// <summary>
		/// Walks up the parent folders until one exists and returns it. For "C:\a\b\x.lic" where
		/// only "C:\a" exists, it checks the full path, then "C:\a\b", then returns "C:\a". A
		/// root's null parent, or a path that Path.GetDirectoryName rejects, ends the walk with an
		/// empty result.
		/// </summary>
		private static string ExtractDeepestExistingDirectory(string sInitialPath)
		{
			string sResult = string.Empty;
			string sPath = sInitialPath ?? string.Empty;

			while (sPath.Length > 0)
			{
				if (Directory.Exists(sPath))
				{
					sResult = sPath;
					break;
				}

				try
				{
					sPath = Path.GetDirectoryName(sPath);
					if (sPath == null)
					{
						sPath = string.Empty;
					}
				}
				catch
				{
					sPath = string.Empty;
				}
			}

			return sResult;
		}

		private void copyLicenseRequestInfoToClipboardButton_Click(Object sender, EventArgs e)
		{
			// Copies the request text as currently shown in the box.
			string sLicenseRequestText = licenseRequestInfoTextBox.Text;
			NonOleClipboard.CopyToClipboard(sLicenseRequestText);
		}

		// General
        private void ActivationWizardDialog_FormClosing(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks every close path, whether the close button, Alt+F4 or the system menu, while
            // the current page disallows closing. A close with no current page is always allowed.
            AWDPage oCurrentPage = this.m_oCurrentPage;
            if ((oCurrentPage != null) && (! oCurrentPage.IsCloseEnabled()))
            {
                e.Cancel = true;
            }
        }

        private void ActivationWizardDialog_FormClosed(Object sender, EventArgs e)
        {
            // The last page decides the result...
            DialogResult oResult;
            // Only closing on the farewell page counts as success. Any other page, or none after
            // ExplicitClose, gives Cancel.
            if (object.ReferenceEquals(this.m_oCurrentPage, m_oWizardFarewellPage))
            {
                oResult = DialogResult.OK;
            }
            else
            {
                oResult = DialogResult.Cancel;
            }
            this.DialogResult = oResult;
            // The current page and history are reset, so a later ShowDialog starts again at the
            // welcome page.
            this.m_oCurrentPage = null;
            this.ClearNavigationHistory();
        }

		private void licenseRequestDataPanel_Resize(Object sender, EventArgs e)
		{
			// Re-displaying reruns the landing actions, which re-center the copy button in the
			// resized panel and rebuild the request text.
			m_oWizardLicenseRequestPage.DisplayPageAsCurrent();
		}

        #endregion

        #region IActivationWizard Implementation

        public string RequiredFeatureName
		{
			get
			{
				return _triggeringFeatureName;
			}
		}

		public ActivationWizardOperation SelectedOperation
		{
			get
			{
                // find and return checked radio button
                foreach (DictionaryEntry oEntry in this.m_oWizardModeLookup)
                {
                    RadioButton oCandidateRadioButton = (RadioButton) oEntry.Key;
                    if (oCandidateRadioButton.Checked)
                    {
                        ActivationWizardOperation enWizardOperation = (ActivationWizardOperation) oEntry.Value;
                        return enWizardOperation;
                    }
                }
                
                // expecting at least one RadioButton to be set...
                throw new GenException("{BDFAC68E-BC44-4eb9-BD26-06B4FA47694D}");
			}

			set
			{
                // set selected RadioButton and clear the others
                foreach (DictionaryEntry oEntry in this.m_oWizardModeLookup)
                {
                    RadioButton oCandidateRadioButton = (RadioButton) oEntry.Key;
                    ActivationWizardOperation enWizardOperation = (ActivationWizardOperation) oEntry.Value;
                    bool bIsSelected = (enWizardOperation == value);
                    oCandidateRadioButton.Checked = bIsSelected;
                }
			}
		}

		public string LicenseKey
		{
			get
			{
				// Returns the text as shown, including formatting, and never returns null.
				string sKey = activationKeyTextBox.Text ?? string.Empty;
				return sKey;
			}

            set
			{
                // Null becomes empty, and the value is stored in its formatted form.
                activationKeyTextBox.Text = m_oActivationKeyFormatter.FormatActivationKey(value ?? string.Empty);
			}
		}

		public string LicenseFileName
		{
			get
			{
				return licenseFileLocationTextBox.Text;
			}

			set
			{
				// Assigning the path fires the file box's TextChanged handler, which refreshes
				// Next when the file page is current.
				licenseFileLocationTextBox.Text = value ?? string.Empty;
			}
		}

		public ILicense InstalledLicense
		{
			get
			{
				// Null until a progress page installs a license. ShowDialog and each progress
				// landing reset it.
				return m_oInstalledLicense;
			}
		}

		/// <summary>
		/// Resets the installed license and starts at the welcome page unless a page was already
		/// made current, as ShowLicenseRenewal or NavigateToPage do. This hides Form.ShowDialog
		/// rather than overriding it, so a call made through a plain Form reference skips these
		/// steps.
		/// </summary>
		public DialogResult ShowDialog(IWin32Window parent)
		{
			m_oInstalledLicense = null;

            if (m_oCurrentPage == null)
            {
                this.m_oWizardWelcomePage.DisplayPageAsCurrent();
            }

			if (parent == null)
			{
				// With no owner window, the dialog gets its own taskbar button.
				ShowInTaskbar = true;
			}

			return base.ShowDialog(parent);
		}

        /// <summary>
        /// Only the five input pages can be targeted, so the progress and farewell pages are
        /// reachable only through the wizard's own flow. Clearing history makes the target the
        /// first page, and otherwise the current page is pushed under the usual rules.
        /// </summary>
        public void NavigateToPage(ActivationWizardPage enPage, bool bClearPageHistory)
        {
            AWDPage oPage = null;
            
            switch (enPage)
            {
                case ActivationWizardPage.WelcomePage:
                    oPage = this.m_oWizardWelcomePage;
                    break;

                case ActivationWizardPage.ActivationKeyPage:
                    oPage = this.m_oWizardActivateKeyPage;
                    break;

                case ActivationWizardPage.LicenseFilePage:
                    oPage = this.m_oWizardLicenseFilePage;
                    break;

                case ActivationWizardPage.LicenseRequestPage:
                    oPage = this.m_oWizardLicenseRequestPage;
                    break;

                case ActivationWizardPage.LicenseRenewalPage:
                    oPage = this.m_oWizardLicenseRenewalPage;
                    break;

                default:
                    throw new ArgumentException();
            }

            if (bClearPageHistory)
            {
                this.ClearNavigationHistory();
            }
            else
            {
                this.PushCurrentPageToHistoryIfRequired(oPage);
            }

            oPage.DisplayPageAsCurrent();
        }

        #endregion

		#endregion
    }
}
