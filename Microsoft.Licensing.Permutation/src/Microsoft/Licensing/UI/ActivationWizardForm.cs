/*
 * Builds a fixed-size activation wizard dialog with a title strip on top, a footer holding Back,
 * Next and Close buttons, and a work area filled by a hidden tab control. That control has seven
 * pages: welcome, file, key, progress, request, renewal and farewell. Each page holds one docked
 * panel with that step's labels, inputs and spacers. InitializeComponent only creates and lays out
 * controls and attaches no event handlers; Close is the one button given a behaviour, as the
 * form's cancel button. Main runs the form as the application's message loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Microsoft.Licensing.UI
{
	internal class ActivationWizardForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// These are protected so that derived forms can reach every control. Each one stays null
		/// until InitializeComponent has run.
		/// </summary>
		protected System.Windows.Forms.Panel footerPanel;
		protected System.Windows.Forms.Button closeButton;
		protected System.Windows.Forms.Button backButton;
		protected System.Windows.Forms.Button nextButton;
		protected System.Windows.Forms.Panel titlePanel;
		protected System.Windows.Forms.Label productTitleLabel;
		protected System.Windows.Forms.Label bottomBorderLabel;
		protected System.Windows.Forms.Label topBorderLabel;
		protected System.Windows.Forms.Panel workAreaPanel;
		protected System.Windows.Forms.TabPage welcomeTabPage;
		protected System.Windows.Forms.TabPage keyTabPage;
		protected System.Windows.Forms.TabPage licenseFileTabPage;
		protected System.Windows.Forms.TabPage licenseRequestTabPage;
		protected System.Windows.Forms.TabPage progressTabPage;
		protected System.Windows.Forms.TabPage farewellTabPage;
		protected System.Windows.Forms.Panel welcomePanel;
		protected System.Windows.Forms.Panel activationKeyPanel;
		protected System.Windows.Forms.Panel licenseRequestPanel;
		protected System.Windows.Forms.Panel progressPanel;
		protected System.Windows.Forms.Panel farewellPanel;
		protected System.Windows.Forms.PictureBox artPictureBox;
		protected System.Windows.Forms.Label welcomeVerticalSpacer1Label;
		protected System.Windows.Forms.Label welcomeHorizontalSpacer1Label;
		protected System.Windows.Forms.Label welcomeVerticalSpacer2Label;
		protected System.Windows.Forms.Label welcomeHorizontalSpacer2Label;
		protected System.Windows.Forms.Panel activationModePanel;
		protected System.Windows.Forms.Label activationModeQuestionLabel;
		protected System.Windows.Forms.RadioButton licenseRequestRadioButton;
		protected System.Windows.Forms.RadioButton manualActivationRadioButton;
		protected System.Windows.Forms.RadioButton onlineActivationRadioButton;
		protected System.Windows.Forms.Label activationKeyInstructionLabel;
		protected System.Windows.Forms.Label activationKeyHorizontalSpacer2Label;
		protected System.Windows.Forms.TextBox activationKeyTextBox;
		protected System.Windows.Forms.Label farewellMessageLabel;
		protected System.Windows.Forms.Panel licenseFilePanel;
		protected System.Windows.Forms.Panel licenseFileBrowsePanel;
		protected System.Windows.Forms.TextBox licenseFileLocationTextBox;
		protected System.Windows.Forms.Button licenseFileBrowseButton;
		protected System.Windows.Forms.Label licenseFileInstructionLabel;
		protected System.Windows.Forms.Label licenseRequestInstructionLabel;
		protected System.Windows.Forms.Panel licenseRequestDataPanel;
		protected System.Windows.Forms.Label licenseRequestProceedingsLabel;
		protected System.Windows.Forms.TextBox licenseRequestInfoTextBox;
		protected System.Windows.Forms.Label progressStatusLabel;
		/// <summary>
		/// With Maximum 3, Step 1 and the default Minimum of 0, three PerformStep calls take the
		/// bar from empty to full.
		/// </summary>
		protected System.Windows.Forms.ProgressBar activationProgressBar;
		protected System.Windows.Forms.TabPage licenseRenewalTabPage;
		protected System.Windows.Forms.Panel licenseRenewalPanel;
		protected System.Windows.Forms.Label licenseRenewalHorizontalSpacer2Label;
		protected System.Windows.Forms.Label licenseRenewalConfirmationTitleLabel;
		protected System.Windows.Forms.Label licenseRenewalConfirmationMessageLabel;
		protected System.Windows.Forms.Label introductionLabel;
		/// <summary>
		/// InitializeComponent sets this control to Visible false and TabStop false, so none of its
		/// pages show by default. Each page's panel holds one step's controls.
		/// </summary>
		protected System.Windows.Forms.TabControl designRepositoryTabControl;
		protected System.Windows.Forms.Button copyLicenseRequestInfoToClipboardButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because every control field is null until it does.
		/// </summary>
		public ActivationWizardForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// On a finalizer call, where disposing is false, only the base class cleans up. The
			// null check guards the container, which InitializeComponent never assigns.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			// This runs in both cases, so the form and its child controls are always released.
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationWizardForm));
            this.footerPanel = new System.Windows.Forms.Panel();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.topBorderLabel = new System.Windows.Forms.Label();
            this.productTitleLabel = new System.Windows.Forms.Label();
            this.bottomBorderLabel = new System.Windows.Forms.Label();
            this.workAreaPanel = new System.Windows.Forms.Panel();
            this.designRepositoryTabControl = new System.Windows.Forms.TabControl();
            this.welcomeTabPage = new System.Windows.Forms.TabPage();
            this.welcomePanel = new System.Windows.Forms.Panel();
            this.activationModePanel = new System.Windows.Forms.Panel();
            this.licenseRequestRadioButton = new System.Windows.Forms.RadioButton();
            this.manualActivationRadioButton = new System.Windows.Forms.RadioButton();
            this.onlineActivationRadioButton = new System.Windows.Forms.RadioButton();
            this.activationModeQuestionLabel = new System.Windows.Forms.Label();
            this.welcomeHorizontalSpacer2Label = new System.Windows.Forms.Label();
            this.introductionLabel = new System.Windows.Forms.Label();
            this.welcomeVerticalSpacer2Label = new System.Windows.Forms.Label();
            this.welcomeHorizontalSpacer1Label = new System.Windows.Forms.Label();
            this.welcomeVerticalSpacer1Label = new System.Windows.Forms.Label();
            this.artPictureBox = new System.Windows.Forms.PictureBox();
            this.licenseFileTabPage = new System.Windows.Forms.TabPage();
            this.licenseFilePanel = new System.Windows.Forms.Panel();
            this.licenseFileBrowsePanel = new System.Windows.Forms.Panel();
            this.licenseFileLocationTextBox = new System.Windows.Forms.TextBox();
            this.licenseFileBrowseButton = new System.Windows.Forms.Button();
            this.licenseFileInstructionLabel = new System.Windows.Forms.Label();
            this.keyTabPage = new System.Windows.Forms.TabPage();
            this.activationKeyPanel = new System.Windows.Forms.Panel();
            this.activationKeyTextBox = new System.Windows.Forms.TextBox();
            this.activationKeyHorizontalSpacer2Label = new System.Windows.Forms.Label();
            this.activationKeyInstructionLabel = new System.Windows.Forms.Label();
            this.progressTabPage = new System.Windows.Forms.TabPage();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.activationProgressBar = new System.Windows.Forms.ProgressBar();
            this.progressStatusLabel = new System.Windows.Forms.Label();
            this.licenseRequestTabPage = new System.Windows.Forms.TabPage();
            this.licenseRequestPanel = new System.Windows.Forms.Panel();
            this.licenseRequestProceedingsLabel = new System.Windows.Forms.Label();
            this.licenseRequestDataPanel = new System.Windows.Forms.Panel();
            this.copyLicenseRequestInfoToClipboardButton = new System.Windows.Forms.Button();
            this.licenseRequestInfoTextBox = new System.Windows.Forms.TextBox();
            this.licenseRequestInstructionLabel = new System.Windows.Forms.Label();
            this.licenseRenewalTabPage = new System.Windows.Forms.TabPage();
            this.licenseRenewalPanel = new System.Windows.Forms.Panel();
            this.licenseRenewalConfirmationMessageLabel = new System.Windows.Forms.Label();
            this.licenseRenewalHorizontalSpacer2Label = new System.Windows.Forms.Label();
            this.licenseRenewalConfirmationTitleLabel = new System.Windows.Forms.Label();
            this.farewellTabPage = new System.Windows.Forms.TabPage();
            this.farewellPanel = new System.Windows.Forms.Panel();
            this.farewellMessageLabel = new System.Windows.Forms.Label();
            this.footerPanel.SuspendLayout();
            this.titlePanel.SuspendLayout();
            this.workAreaPanel.SuspendLayout();
            this.designRepositoryTabControl.SuspendLayout();
            this.welcomeTabPage.SuspendLayout();
            this.welcomePanel.SuspendLayout();
            this.activationModePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.artPictureBox)).BeginInit();
            this.licenseFileTabPage.SuspendLayout();
            this.licenseFilePanel.SuspendLayout();
            this.licenseFileBrowsePanel.SuspendLayout();
            this.keyTabPage.SuspendLayout();
            this.activationKeyPanel.SuspendLayout();
            this.progressTabPage.SuspendLayout();
            this.progressPanel.SuspendLayout();
            this.licenseRequestTabPage.SuspendLayout();
            this.licenseRequestPanel.SuspendLayout();
            this.licenseRequestDataPanel.SuspendLayout();
            this.licenseRenewalTabPage.SuspendLayout();
            this.licenseRenewalPanel.SuspendLayout();
            this.farewellTabPage.SuspendLayout();
            this.farewellPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // footerPanel
            // 
            this.footerPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.footerPanel.Controls.Add(this.nextButton);
            this.footerPanel.Controls.Add(this.backButton);
            this.footerPanel.Controls.Add(this.closeButton);
            this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerPanel.Location = new System.Drawing.Point(0, 326);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new System.Drawing.Size(592, 40);
            this.footerPanel.TabIndex = 0;
            // 
            // nextButton
            // 
            this.nextButton.AccessibleDescription = "Proceeds to the next wizard page";
            this.nextButton.AccessibleName = "Next";
            this.nextButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nextButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.nextButton.Location = new System.Drawing.Point(368, 7);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(80, 26);
            this.nextButton.TabIndex = 92;
            this.nextButton.Text = "&Next >";
            // 
            // backButton
            // 
            this.backButton.AccessibleDescription = "Returns to the previous wizard page";
            this.backButton.AccessibleName = "Back";
            this.backButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.backButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.backButton.Location = new System.Drawing.Point(272, 7);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(80, 26);
            this.backButton.TabIndex = 91;
            this.backButton.Text = "< &Back";
            // 
            // closeButton
            // 
            this.closeButton.AccessibleDescription = "Closes the activation wizard dialog";
            this.closeButton.AccessibleName = "Close";
            this.closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.closeButton.Location = new System.Drawing.Point(496, 7);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 26);
            this.closeButton.TabIndex = 95;
            this.closeButton.Text = "&Close";
            // 
            // titlePanel
            // 
            this.titlePanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.titlePanel.BackColor = System.Drawing.SystemColors.Window;
            this.titlePanel.Controls.Add(this.topBorderLabel);
            this.titlePanel.Controls.Add(this.productTitleLabel);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titlePanel.Location = new System.Drawing.Point(0, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(592, 56);
            this.titlePanel.TabIndex = 0;
            // 
            // topBorderLabel
            // 
            this.topBorderLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.Separator;
            this.topBorderLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.topBorderLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.topBorderLabel.Location = new System.Drawing.Point(0, 54);
            this.topBorderLabel.Name = "topBorderLabel";
            this.topBorderLabel.Size = new System.Drawing.Size(592, 2);
            this.topBorderLabel.TabIndex = 0;
            // 
            // productTitleLabel
            // 
            this.productTitleLabel.AccessibleDescription = "The name and version of the product being activated";
            this.productTitleLabel.AccessibleName = "Title";
            this.productTitleLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.productTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.productTitleLabel.BackColor = System.Drawing.SystemColors.Window;
            this.productTitleLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.productTitleLabel.Location = new System.Drawing.Point(24, 6);
            this.productTitleLabel.Name = "productTitleLabel";
            this.productTitleLabel.Size = new System.Drawing.Size(565, 45);
            this.productTitleLabel.TabIndex = 0;
            this.productTitleLabel.Text = "<Product Name> <version>";
            this.productTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bottomBorderLabel
            // 
            this.bottomBorderLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.Separator;
            this.bottomBorderLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.bottomBorderLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomBorderLabel.Location = new System.Drawing.Point(0, 324);
            this.bottomBorderLabel.Name = "bottomBorderLabel";
            this.bottomBorderLabel.Size = new System.Drawing.Size(592, 2);
            this.bottomBorderLabel.TabIndex = 0;
            // 
            // workAreaPanel
            // 
            this.workAreaPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Client;
            this.workAreaPanel.Controls.Add(this.designRepositoryTabControl);
            this.workAreaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workAreaPanel.Location = new System.Drawing.Point(0, 56);
            this.workAreaPanel.Name = "workAreaPanel";
            this.workAreaPanel.Size = new System.Drawing.Size(592, 268);
            this.workAreaPanel.TabIndex = 0;
            // 
            // designRepositoryTabControl
            // 
            this.designRepositoryTabControl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.designRepositoryTabControl.Controls.Add(this.welcomeTabPage);
            this.designRepositoryTabControl.Controls.Add(this.licenseFileTabPage);
            this.designRepositoryTabControl.Controls.Add(this.keyTabPage);
            this.designRepositoryTabControl.Controls.Add(this.progressTabPage);
            this.designRepositoryTabControl.Controls.Add(this.licenseRequestTabPage);
            this.designRepositoryTabControl.Controls.Add(this.licenseRenewalTabPage);
            this.designRepositoryTabControl.Controls.Add(this.farewellTabPage);
            this.designRepositoryTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.designRepositoryTabControl.Location = new System.Drawing.Point(0, 0);
            this.designRepositoryTabControl.Name = "designRepositoryTabControl";
            this.designRepositoryTabControl.SelectedIndex = 0;
            this.designRepositoryTabControl.Size = new System.Drawing.Size(592, 268);
            this.designRepositoryTabControl.TabIndex = 0;
            this.designRepositoryTabControl.TabStop = false;
            this.designRepositoryTabControl.Visible = false;
            // 
            // welcomeTabPage
            // 
            this.welcomeTabPage.Controls.Add(this.welcomePanel);
            this.welcomeTabPage.Location = new System.Drawing.Point(4, 25);
            this.welcomeTabPage.Name = "welcomeTabPage";
            this.welcomeTabPage.Size = new System.Drawing.Size(584, 239);
            this.welcomeTabPage.TabIndex = 0;
            this.welcomeTabPage.Text = "Welcome";
            // 
            // welcomePanel
            // 
            this.welcomePanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.welcomePanel.Controls.Add(this.activationModePanel);
            this.welcomePanel.Controls.Add(this.activationModeQuestionLabel);
            this.welcomePanel.Controls.Add(this.welcomeHorizontalSpacer2Label);
            this.welcomePanel.Controls.Add(this.introductionLabel);
            this.welcomePanel.Controls.Add(this.welcomeVerticalSpacer2Label);
            this.welcomePanel.Controls.Add(this.welcomeHorizontalSpacer1Label);
            this.welcomePanel.Controls.Add(this.welcomeVerticalSpacer1Label);
            this.welcomePanel.Controls.Add(this.artPictureBox);
            this.welcomePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.welcomePanel.Location = new System.Drawing.Point(0, 0);
            this.welcomePanel.Name = "welcomePanel";
            this.welcomePanel.Size = new System.Drawing.Size(584, 239);
            this.welcomePanel.TabIndex = 0;
            // 
            // activationModePanel
            // 
            this.activationModePanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.activationModePanel.Controls.Add(this.licenseRequestRadioButton);
            this.activationModePanel.Controls.Add(this.manualActivationRadioButton);
            this.activationModePanel.Controls.Add(this.onlineActivationRadioButton);
            this.activationModePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activationModePanel.Location = new System.Drawing.Point(180, 98);
            this.activationModePanel.Name = "activationModePanel";
            this.activationModePanel.Padding = new System.Windows.Forms.Padding(16, 16, 0, 0);
            this.activationModePanel.Size = new System.Drawing.Size(388, 141);
            this.activationModePanel.TabIndex = 0;
            // 
            // licenseRequestRadioButton
            // 
            this.licenseRequestRadioButton.AccessibleDescription = "Create a license file request";
            this.licenseRequestRadioButton.AccessibleName = "Create request";
            this.licenseRequestRadioButton.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.licenseRequestRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRequestRadioButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseRequestRadioButton.Location = new System.Drawing.Point(16, 56);
            this.licenseRequestRadioButton.Name = "licenseRequestRadioButton";
            this.licenseRequestRadioButton.Size = new System.Drawing.Size(372, 24);
            this.licenseRequestRadioButton.TabIndex = 4;
            this.licenseRequestRadioButton.Text = "I want to &request a license file.";
            // 
            // manualActivationRadioButton
            // 
            this.manualActivationRadioButton.AccessibleDescription = "Install a license file";
            this.manualActivationRadioButton.AccessibleName = "Install file";
            this.manualActivationRadioButton.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.manualActivationRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.manualActivationRadioButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.manualActivationRadioButton.Location = new System.Drawing.Point(16, 40);
            this.manualActivationRadioButton.Name = "manualActivationRadioButton";
            this.manualActivationRadioButton.Size = new System.Drawing.Size(372, 16);
            this.manualActivationRadioButton.TabIndex = 3;
            this.manualActivationRadioButton.Text = "I have a license &file I want to install.";
            // 
            // onlineActivationRadioButton
            // 
            this.onlineActivationRadioButton.AccessibleDescription = "Perform an on-line license activation";
            this.onlineActivationRadioButton.AccessibleName = "On-line activation";
            this.onlineActivationRadioButton.AccessibleRole = System.Windows.Forms.AccessibleRole.RadioButton;
            this.onlineActivationRadioButton.Checked = true;
            this.onlineActivationRadioButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.onlineActivationRadioButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.onlineActivationRadioButton.Location = new System.Drawing.Point(16, 16);
            this.onlineActivationRadioButton.Name = "onlineActivationRadioButton";
            this.onlineActivationRadioButton.Size = new System.Drawing.Size(372, 24);
            this.onlineActivationRadioButton.TabIndex = 2;
            this.onlineActivationRadioButton.TabStop = true;
            this.onlineActivationRadioButton.Text = "I want to activate the software over the &Internet.";
            // 
            // activationModeQuestionLabel
            // 
            this.activationModeQuestionLabel.AccessibleDescription = "Choose desired activation option";
            this.activationModeQuestionLabel.AccessibleName = "Wizard option selection";
            this.activationModeQuestionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.activationModeQuestionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.activationModeQuestionLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.activationModeQuestionLabel.Location = new System.Drawing.Point(180, 66);
            this.activationModeQuestionLabel.Name = "activationModeQuestionLabel";
            this.activationModeQuestionLabel.Size = new System.Drawing.Size(388, 32);
            this.activationModeQuestionLabel.TabIndex = 0;
            this.activationModeQuestionLabel.Text = "How do you want to activate your software?";
            // 
            // welcomeHorizontalSpacer2Label
            // 
            this.welcomeHorizontalSpacer2Label.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            this.welcomeHorizontalSpacer2Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.welcomeHorizontalSpacer2Label.Location = new System.Drawing.Point(180, 58);
            this.welcomeHorizontalSpacer2Label.Name = "welcomeHorizontalSpacer2Label";
            this.welcomeHorizontalSpacer2Label.Size = new System.Drawing.Size(388, 8);
            this.welcomeHorizontalSpacer2Label.TabIndex = 0;
            // 
            // introductionLabel
            // 
            this.introductionLabel.AccessibleDescription = "Activation wizard purpose";
            this.introductionLabel.AccessibleName = "Introduction";
            this.introductionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.introductionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.introductionLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.introductionLabel.Location = new System.Drawing.Point(180, 18);
            this.introductionLabel.Name = "introductionLabel";
            this.introductionLabel.Size = new System.Drawing.Size(388, 40);
            this.introductionLabel.TabIndex = 0;
            this.introductionLabel.Text = "<Product name> <version> requires activation. This wizard will guide you through" +
                " the Activation process.";
            // 
            // welcomeVerticalSpacer2Label
            // 
            this.welcomeVerticalSpacer2Label.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            this.welcomeVerticalSpacer2Label.Dock = System.Windows.Forms.DockStyle.Right;
            this.welcomeVerticalSpacer2Label.Location = new System.Drawing.Point(568, 18);
            this.welcomeVerticalSpacer2Label.Name = "welcomeVerticalSpacer2Label";
            this.welcomeVerticalSpacer2Label.Size = new System.Drawing.Size(16, 221);
            this.welcomeVerticalSpacer2Label.TabIndex = 0;
            // 
            // welcomeHorizontalSpacer1Label
            // 
            this.welcomeHorizontalSpacer1Label.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            this.welcomeHorizontalSpacer1Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.welcomeHorizontalSpacer1Label.Location = new System.Drawing.Point(180, 0);
            this.welcomeHorizontalSpacer1Label.Name = "welcomeHorizontalSpacer1Label";
            this.welcomeHorizontalSpacer1Label.Size = new System.Drawing.Size(404, 18);
            this.welcomeHorizontalSpacer1Label.TabIndex = 0;
            // 
            // welcomeVerticalSpacer1Label
            // 
            this.welcomeVerticalSpacer1Label.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            this.welcomeVerticalSpacer1Label.Dock = System.Windows.Forms.DockStyle.Left;
            this.welcomeVerticalSpacer1Label.Location = new System.Drawing.Point(164, 0);
            this.welcomeVerticalSpacer1Label.Name = "welcomeVerticalSpacer1Label";
            this.welcomeVerticalSpacer1Label.Size = new System.Drawing.Size(16, 239);
            this.welcomeVerticalSpacer1Label.TabIndex = 0;
            // 
            // artPictureBox
            // 
            this.artPictureBox.AccessibleDescription = "Activation wizard\'s logo";
            this.artPictureBox.AccessibleName = "Logo";
            this.artPictureBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Graphic;
            this.artPictureBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.artPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("artPictureBox.Image")));
            this.artPictureBox.Location = new System.Drawing.Point(0, 0);
            this.artPictureBox.Name = "artPictureBox";
            this.artPictureBox.Size = new System.Drawing.Size(164, 239);
            this.artPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.artPictureBox.TabIndex = 0;
            this.artPictureBox.TabStop = false;
            // 
            // licenseFileTabPage
            // 
            this.licenseFileTabPage.Controls.Add(this.licenseFilePanel);
            this.licenseFileTabPage.Location = new System.Drawing.Point(4, 25);
            this.licenseFileTabPage.Name = "licenseFileTabPage";
            this.licenseFileTabPage.Size = new System.Drawing.Size(584, 239);
            this.licenseFileTabPage.TabIndex = 0;
            this.licenseFileTabPage.Text = "File";
            // 
            // licenseFilePanel
            // 
            this.licenseFilePanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.licenseFilePanel.Controls.Add(this.licenseFileBrowsePanel);
            this.licenseFilePanel.Controls.Add(this.licenseFileInstructionLabel);
            this.licenseFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.licenseFilePanel.Location = new System.Drawing.Point(0, 0);
            this.licenseFilePanel.Name = "licenseFilePanel";
            this.licenseFilePanel.Padding = new System.Windows.Forms.Padding(25, 25, 72, 0);
            this.licenseFilePanel.Size = new System.Drawing.Size(584, 239);
            this.licenseFilePanel.TabIndex = 0;
            // 
            // licenseFileBrowsePanel
            // 
            this.licenseFileBrowsePanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.licenseFileBrowsePanel.Controls.Add(this.licenseFileLocationTextBox);
            this.licenseFileBrowsePanel.Controls.Add(this.licenseFileBrowseButton);
            this.licenseFileBrowsePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseFileBrowsePanel.Location = new System.Drawing.Point(25, 50);
            this.licenseFileBrowsePanel.Name = "licenseFileBrowsePanel";
            this.licenseFileBrowsePanel.Size = new System.Drawing.Size(487, 48);
            this.licenseFileBrowsePanel.TabIndex = 0;
            // 
            // licenseFileLocationTextBox
            // 
            this.licenseFileLocationTextBox.AccessibleDescription = "The location of the license file to be used";
            this.licenseFileLocationTextBox.AccessibleName = "File location";
            this.licenseFileLocationTextBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.licenseFileLocationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseFileLocationTextBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseFileLocationTextBox.Location = new System.Drawing.Point(0, 14);
            this.licenseFileLocationTextBox.Name = "licenseFileLocationTextBox";
            this.licenseFileLocationTextBox.Size = new System.Drawing.Size(376, 20);
            this.licenseFileLocationTextBox.TabIndex = 1;
            // 
            // licenseFileBrowseButton
            // 
            this.licenseFileBrowseButton.AccessibleDescription = "Browse for the license file location";
            this.licenseFileBrowseButton.AccessibleName = "Browse";
            this.licenseFileBrowseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.licenseFileBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.licenseFileBrowseButton.Location = new System.Drawing.Point(399, 12);
            this.licenseFileBrowseButton.Name = "licenseFileBrowseButton";
            this.licenseFileBrowseButton.Size = new System.Drawing.Size(80, 24);
            this.licenseFileBrowseButton.TabIndex = 2;
            this.licenseFileBrowseButton.Text = "B&rowse...";
            // 
            // licenseFileInstructionLabel
            // 
            this.licenseFileInstructionLabel.AccessibleDescription = "Prompt to enter the license file location";
            this.licenseFileInstructionLabel.AccessibleName = "License file prompt";
            this.licenseFileInstructionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.licenseFileInstructionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseFileInstructionLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseFileInstructionLabel.Location = new System.Drawing.Point(25, 25);
            this.licenseFileInstructionLabel.Name = "licenseFileInstructionLabel";
            this.licenseFileInstructionLabel.Size = new System.Drawing.Size(487, 25);
            this.licenseFileInstructionLabel.TabIndex = 0;
            this.licenseFileInstructionLabel.Text = "Enter the location of the license file:";
            // 
            // keyTabPage
            // 
            this.keyTabPage.Controls.Add(this.activationKeyPanel);
            this.keyTabPage.Location = new System.Drawing.Point(4, 25);
            this.keyTabPage.Name = "keyTabPage";
            this.keyTabPage.Size = new System.Drawing.Size(584, 239);
            this.keyTabPage.TabIndex = 0;
            this.keyTabPage.Text = "Key";
            // 
            // activationKeyPanel
            // 
            this.activationKeyPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.activationKeyPanel.Controls.Add(this.activationKeyTextBox);
            this.activationKeyPanel.Controls.Add(this.activationKeyHorizontalSpacer2Label);
            this.activationKeyPanel.Controls.Add(this.activationKeyInstructionLabel);
            this.activationKeyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activationKeyPanel.Location = new System.Drawing.Point(0, 0);
            this.activationKeyPanel.Name = "activationKeyPanel";
            this.activationKeyPanel.Padding = new System.Windows.Forms.Padding(25, 25, 180, 0);
            this.activationKeyPanel.Size = new System.Drawing.Size(584, 239);
            this.activationKeyPanel.TabIndex = 0;
            // 
            // activationKeyTextBox
            // 
            this.activationKeyTextBox.AccessibleDescription = "The activation key to be used";
            this.activationKeyTextBox.AccessibleName = "Activation key";
            this.activationKeyTextBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.activationKeyTextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.activationKeyTextBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.activationKeyTextBox.Location = new System.Drawing.Point(25, 58);
            this.activationKeyTextBox.MaxLength = 29;
            this.activationKeyTextBox.Name = "activationKeyTextBox";
            this.activationKeyTextBox.Size = new System.Drawing.Size(231, 20);
            this.activationKeyTextBox.TabIndex = 1;
            // 
            // activationKeyHorizontalSpacer2Label
            // 
            this.activationKeyHorizontalSpacer2Label.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            this.activationKeyHorizontalSpacer2Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.activationKeyHorizontalSpacer2Label.Location = new System.Drawing.Point(25, 50);
            this.activationKeyHorizontalSpacer2Label.Name = "activationKeyHorizontalSpacer2Label";
            this.activationKeyHorizontalSpacer2Label.Size = new System.Drawing.Size(379, 8);
            this.activationKeyHorizontalSpacer2Label.TabIndex = 0;
            // 
            // activationKeyInstructionLabel
            // 
            this.activationKeyInstructionLabel.AccessibleDescription = "Prompt to enter the activation key";
            this.activationKeyInstructionLabel.AccessibleName = "Activation key prompt";
            this.activationKeyInstructionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.activationKeyInstructionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.activationKeyInstructionLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.activationKeyInstructionLabel.Location = new System.Drawing.Point(25, 25);
            this.activationKeyInstructionLabel.Name = "activationKeyInstructionLabel";
            this.activationKeyInstructionLabel.Size = new System.Drawing.Size(379, 25);
            this.activationKeyInstructionLabel.TabIndex = 0;
            this.activationKeyInstructionLabel.Text = "Please enter your activation key:";
            // 
            // progressTabPage
            // 
            this.progressTabPage.Controls.Add(this.progressPanel);
            this.progressTabPage.Location = new System.Drawing.Point(4, 25);
            this.progressTabPage.Name = "progressTabPage";
            this.progressTabPage.Size = new System.Drawing.Size(584, 239);
            this.progressTabPage.TabIndex = 0;
            this.progressTabPage.Text = "Progress";
            // 
            // progressPanel
            // 
            this.progressPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.progressPanel.Controls.Add(this.activationProgressBar);
            this.progressPanel.Controls.Add(this.progressStatusLabel);
            this.progressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressPanel.Location = new System.Drawing.Point(0, 0);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Padding = new System.Windows.Forms.Padding(25, 25, 25, 0);
            this.progressPanel.Size = new System.Drawing.Size(584, 239);
            this.progressPanel.TabIndex = 0;
            // 
            // activationProgressBar
            // 
            this.activationProgressBar.AccessibleDescription = "Activation progress indicator";
            this.activationProgressBar.AccessibleName = "Activation progress";
            this.activationProgressBar.AccessibleRole = System.Windows.Forms.AccessibleRole.ProgressBar;
            this.activationProgressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.activationProgressBar.Location = new System.Drawing.Point(25, 57);
            this.activationProgressBar.Maximum = 3;
            this.activationProgressBar.Name = "activationProgressBar";
            this.activationProgressBar.Size = new System.Drawing.Size(534, 12);
            this.activationProgressBar.Step = 1;
            this.activationProgressBar.TabIndex = 0;
            // 
            // progressStatusLabel
            // 
            this.progressStatusLabel.AccessibleDescription = "Activation status";
            this.progressStatusLabel.AccessibleName = "Status";
            this.progressStatusLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.progressStatusLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressStatusLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.progressStatusLabel.Location = new System.Drawing.Point(25, 25);
            this.progressStatusLabel.Name = "progressStatusLabel";
            this.progressStatusLabel.Size = new System.Drawing.Size(534, 32);
            this.progressStatusLabel.TabIndex = 0;
            this.progressStatusLabel.Text = "Creating License Request...";
            // 
            // licenseRequestTabPage
            // 
            this.licenseRequestTabPage.Controls.Add(this.licenseRequestPanel);
            this.licenseRequestTabPage.Location = new System.Drawing.Point(4, 25);
            this.licenseRequestTabPage.Name = "licenseRequestTabPage";
            this.licenseRequestTabPage.Size = new System.Drawing.Size(584, 239);
            this.licenseRequestTabPage.TabIndex = 0;
            this.licenseRequestTabPage.Text = "Request";
            // 
            // licenseRequestPanel
            // 
            this.licenseRequestPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.licenseRequestPanel.Controls.Add(this.licenseRequestProceedingsLabel);
            this.licenseRequestPanel.Controls.Add(this.licenseRequestDataPanel);
            this.licenseRequestPanel.Controls.Add(this.licenseRequestInstructionLabel);
            this.licenseRequestPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.licenseRequestPanel.Location = new System.Drawing.Point(0, 0);
            this.licenseRequestPanel.Name = "licenseRequestPanel";
            this.licenseRequestPanel.Padding = new System.Windows.Forms.Padding(25, 25, 25, 0);
            this.licenseRequestPanel.Size = new System.Drawing.Size(584, 239);
            this.licenseRequestPanel.TabIndex = 0;
            // 
            // licenseRequestProceedingsLabel
            // 
            this.licenseRequestProceedingsLabel.AccessibleDescription = "License request header";
            this.licenseRequestProceedingsLabel.AccessibleName = "License request header";
            this.licenseRequestProceedingsLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.licenseRequestProceedingsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRequestProceedingsLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseRequestProceedingsLabel.Location = new System.Drawing.Point(25, 200);
            this.licenseRequestProceedingsLabel.Name = "licenseRequestProceedingsLabel";
            this.licenseRequestProceedingsLabel.Size = new System.Drawing.Size(534, 40);
            this.licenseRequestProceedingsLabel.TabIndex = 0;
            this.licenseRequestProceedingsLabel.Text = "After obtaining a License File, start the Product Activation Wizard to complete th" +
                "e Activation process.";
            // 
            // licenseRequestDataPanel
            // 
            this.licenseRequestDataPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.licenseRequestDataPanel.Controls.Add(this.copyLicenseRequestInfoToClipboardButton);
            this.licenseRequestDataPanel.Controls.Add(this.licenseRequestInfoTextBox);
            this.licenseRequestDataPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRequestDataPanel.Location = new System.Drawing.Point(25, 65);
            this.licenseRequestDataPanel.Name = "licenseRequestDataPanel";
            this.licenseRequestDataPanel.Padding = new System.Windows.Forms.Padding(30, 10, 30, 15);
            this.licenseRequestDataPanel.Size = new System.Drawing.Size(534, 135);
            this.licenseRequestDataPanel.TabIndex = 0;
            // 
            // copyLicenseRequestInfoToClipboardButton
            // 
            this.copyLicenseRequestInfoToClipboardButton.AccessibleDescription = "Copy the license request data to the clipboard";
            this.copyLicenseRequestInfoToClipboardButton.AccessibleName = "Copy to clipboard";
            this.copyLicenseRequestInfoToClipboardButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.copyLicenseRequestInfoToClipboardButton.Location = new System.Drawing.Point(212, 88);
            this.copyLicenseRequestInfoToClipboardButton.Name = "copyLicenseRequestInfoToClipboardButton";
            this.copyLicenseRequestInfoToClipboardButton.Size = new System.Drawing.Size(110, 36);
            this.copyLicenseRequestInfoToClipboardButton.TabIndex = 99;
            this.copyLicenseRequestInfoToClipboardButton.Text = "C&opy to clipboard";
            // 
            // licenseRequestInfoTextBox
            // 
            this.licenseRequestInfoTextBox.AccessibleDescription = "The license request data to be sent";
            this.licenseRequestInfoTextBox.AccessibleName = "License request data";
            this.licenseRequestInfoTextBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Text;
            this.licenseRequestInfoTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRequestInfoTextBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseRequestInfoTextBox.Location = new System.Drawing.Point(30, 10);
            this.licenseRequestInfoTextBox.Multiline = true;
            this.licenseRequestInfoTextBox.Name = "licenseRequestInfoTextBox";
            this.licenseRequestInfoTextBox.ReadOnly = true;
            this.licenseRequestInfoTextBox.Size = new System.Drawing.Size(474, 64);
            this.licenseRequestInfoTextBox.TabIndex = 1;
            // 
            // licenseRequestInstructionLabel
            // 
            this.licenseRequestInstructionLabel.AccessibleDescription = "The following steps to be performed after sending the license request";
            this.licenseRequestInstructionLabel.AccessibleName = "License request next step";
            this.licenseRequestInstructionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.licenseRequestInstructionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRequestInstructionLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseRequestInstructionLabel.Location = new System.Drawing.Point(25, 25);
            this.licenseRequestInstructionLabel.Name = "licenseRequestInstructionLabel";
            this.licenseRequestInstructionLabel.Size = new System.Drawing.Size(534, 40);
            this.licenseRequestInstructionLabel.TabIndex = 0;
            this.licenseRequestInstructionLabel.Text = "The following License Request Contents can be transmitted to your software vendor" +
                " to obtain a license file:";
            // 
            // licenseRenewalTabPage
            // 
            this.licenseRenewalTabPage.Controls.Add(this.licenseRenewalPanel);
            this.licenseRenewalTabPage.Location = new System.Drawing.Point(4, 25);
            this.licenseRenewalTabPage.Name = "licenseRenewalTabPage";
            this.licenseRenewalTabPage.Size = new System.Drawing.Size(584, 239);
            this.licenseRenewalTabPage.TabIndex = 0;
            this.licenseRenewalTabPage.Text = "Renewal";
            // 
            // licenseRenewalPanel
            // 
            this.licenseRenewalPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.licenseRenewalPanel.Controls.Add(this.licenseRenewalConfirmationMessageLabel);
            this.licenseRenewalPanel.Controls.Add(this.licenseRenewalHorizontalSpacer2Label);
            this.licenseRenewalPanel.Controls.Add(this.licenseRenewalConfirmationTitleLabel);
            this.licenseRenewalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.licenseRenewalPanel.Location = new System.Drawing.Point(0, 0);
            this.licenseRenewalPanel.Name = "licenseRenewalPanel";
            this.licenseRenewalPanel.Padding = new System.Windows.Forms.Padding(32, 25, 80, 0);
            this.licenseRenewalPanel.Size = new System.Drawing.Size(584, 239);
            this.licenseRenewalPanel.TabIndex = 0;
            // 
            // licenseRenewalConfirmationMessageLabel
            // 
            this.licenseRenewalConfirmationMessageLabel.AccessibleDescription = "License renewal confirmation";
            this.licenseRenewalConfirmationMessageLabel.AccessibleName = "Renewal confirmation";
            this.licenseRenewalConfirmationMessageLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.licenseRenewalConfirmationMessageLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRenewalConfirmationMessageLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseRenewalConfirmationMessageLabel.Location = new System.Drawing.Point(32, 56);
            this.licenseRenewalConfirmationMessageLabel.Name = "licenseRenewalConfirmationMessageLabel";
            this.licenseRenewalConfirmationMessageLabel.Size = new System.Drawing.Size(472, 72);
            this.licenseRenewalConfirmationMessageLabel.TabIndex = 0;
            this.licenseRenewalConfirmationMessageLabel.Text = "By pressing next on this dialog, you will confirm that you want to proceed with l" +
                "icense renewal. If you do not want to renew your license at this time, click canc" +
                "el and you will exit the wizard.";
            // 
            // licenseRenewalHorizontalSpacer2Label
            // 
            this.licenseRenewalHorizontalSpacer2Label.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            this.licenseRenewalHorizontalSpacer2Label.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRenewalHorizontalSpacer2Label.Location = new System.Drawing.Point(32, 48);
            this.licenseRenewalHorizontalSpacer2Label.Name = "licenseRenewalHorizontalSpacer2Label";
            this.licenseRenewalHorizontalSpacer2Label.Size = new System.Drawing.Size(472, 8);
            this.licenseRenewalHorizontalSpacer2Label.TabIndex = 0;
            // 
            // licenseRenewalConfirmationTitleLabel
            // 
            this.licenseRenewalConfirmationTitleLabel.AccessibleDescription = "License renewal subtitle";
            this.licenseRenewalConfirmationTitleLabel.AccessibleName = "Renewal subtitle";
            this.licenseRenewalConfirmationTitleLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.licenseRenewalConfirmationTitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.licenseRenewalConfirmationTitleLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.licenseRenewalConfirmationTitleLabel.Location = new System.Drawing.Point(32, 25);
            this.licenseRenewalConfirmationTitleLabel.Name = "licenseRenewalConfirmationTitleLabel";
            this.licenseRenewalConfirmationTitleLabel.Size = new System.Drawing.Size(472, 23);
            this.licenseRenewalConfirmationTitleLabel.TabIndex = 0;
            this.licenseRenewalConfirmationTitleLabel.Text = "A renewal license is available...";
            // 
            // farewellTabPage
            // 
            this.farewellTabPage.Controls.Add(this.farewellPanel);
            this.farewellTabPage.Location = new System.Drawing.Point(4, 25);
            this.farewellTabPage.Name = "farewellTabPage";
            this.farewellTabPage.Size = new System.Drawing.Size(584, 239);
            this.farewellTabPage.TabIndex = 0;
            this.farewellTabPage.Text = "Farewell";
            // 
            // farewellPanel
            // 
            this.farewellPanel.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            this.farewellPanel.Controls.Add(this.farewellMessageLabel);
            this.farewellPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.farewellPanel.Location = new System.Drawing.Point(0, 0);
            this.farewellPanel.Name = "farewellPanel";
            this.farewellPanel.Padding = new System.Windows.Forms.Padding(25, 25, 64, 0);
            this.farewellPanel.Size = new System.Drawing.Size(584, 239);
            this.farewellPanel.TabIndex = 0;
            // 
            // farewellMessageLabel
            // 
            this.farewellMessageLabel.AccessibleDescription = "Activation completion message";
            this.farewellMessageLabel.AccessibleName = "Completed";
            this.farewellMessageLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
            this.farewellMessageLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.farewellMessageLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.farewellMessageLabel.Location = new System.Drawing.Point(25, 25);
            this.farewellMessageLabel.Name = "farewellMessageLabel";
            this.farewellMessageLabel.Size = new System.Drawing.Size(495, 64);
            this.farewellMessageLabel.TabIndex = 0;
            this.farewellMessageLabel.Text = "License installed. Activation complete.";
            // 
            // ActivationWizardForm
            // 
            this.AccessibleDescription = "License Activation Wizard";
            this.AccessibleName = "Activation Wizard";
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.Dialog;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(592, 366);
            this.Controls.Add(this.workAreaPanel);
            this.Controls.Add(this.bottomBorderLabel);
            this.Controls.Add(this.titlePanel);
            this.Controls.Add(this.footerPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 350);
            this.Name = "ActivationWizardForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Activation Wizard";


            this.footerPanel.ResumeLayout(false);
            this.titlePanel.ResumeLayout(false);
            this.workAreaPanel.ResumeLayout(false);
            this.designRepositoryTabControl.ResumeLayout(false);
            this.welcomeTabPage.ResumeLayout(false);
            this.welcomePanel.ResumeLayout(false);
            this.activationModePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.artPictureBox)).EndInit();
            this.licenseFileTabPage.ResumeLayout(false);
            this.licenseFilePanel.ResumeLayout(false);
            this.licenseFileBrowsePanel.ResumeLayout(false);
            this.licenseFileBrowsePanel.PerformLayout();
            this.keyTabPage.ResumeLayout(false);
            this.activationKeyPanel.ResumeLayout(false);
            this.activationKeyPanel.PerformLayout();
            this.progressTabPage.ResumeLayout(false);
            this.progressPanel.ResumeLayout(false);
            this.licenseRequestTabPage.ResumeLayout(false);
            this.licenseRequestPanel.ResumeLayout(false);
            this.licenseRequestDataPanel.ResumeLayout(false);
            this.licenseRequestDataPanel.PerformLayout();
            this.licenseRenewalTabPage.ResumeLayout(false);
            this.licenseRenewalPanel.ResumeLayout(false);
            this.farewellTabPage.ResumeLayout(false);
            this.farewellPanel.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Application.Run blocks until the form closes, for example through closeButton, whose
			// DialogResult is Cancel.
			Application.Run(new ActivationWizardForm());
		}
	}
}
