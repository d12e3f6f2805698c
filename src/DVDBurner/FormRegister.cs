/*
 * Shows a registration dialog that either saves a verified key and name or clears the stored
 * registration, using the LicenseManager singleton. On load, and after a release,
 * UpdateRegistrationState checks HasLicenseKey and switches the form between two views. The
 * registered view shows the stored values in locked text boxes. The unregistered view shows hint
 * labels and editable boxes, and enables a timer that refreshes usage info every second.
 * ReleaseTrialButton releases when a key exists and registers otherwise, while releaseButton opens
 * the purchase path only when the product is unregistered.
 */
using System;
using System.Windows.Forms;

namespace DVDBurner
{
    public partial class FormRegister : Form
    {
        /// <summary>
        /// Owns the timer created in InitializeComponent, so Dispose releases it with the
        /// container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox RegistryInfo;
        /// <summary>
        /// Hides Form.CancelButton with a field of the same name, so InitializeComponent must set
        /// the form property through base for Escape to click this button.
        /// </summary>
        private new Button CancelButton;
        private Button ReleaseTrialButton;
        private TextBox RegReleaseTo;
        private TextBox RegImageCreatorPassword;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private GroupBox RegRegister;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private App.Burning.GlowLabel RegPasswordLabel;
        private App.Burning.GlowLabel RegReleaseToLabel;
        private App.Burning.GlowLabel RegPasswordExample;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private App.Burning.GlowLabel RegReleaseToExample;
        /// <summary>
        /// Ticks every 1000 ms, and only the unregistered branch of UpdateRegistrationState enables
        /// it.
        /// </summary>
        private Timer tm;
        private System.Windows.Forms.Label label9;
        private GroupBox groupBox1;
        private Button releaseButton;
        private System.Windows.Forms.Label UsesInfo;
        private System.Windows.Forms.Label InstructionLabel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label RegRegisteredLabel;

        public FormRegister()
        {
            InitializeComponent();
            // Stores this form in ng.Instance once its controls exist.
            App.Burning.ng.Instance = this;
        }

        /// <summary>
        /// Runs layout, then usage info, then the registration view, which also decides whether the
        /// timer starts.
        /// </summary>
        private void FormRegister_Load(object sender, EventArgs e)
        {
            AdjustLayout();
            UpdateUsageInfo();
            UpdateRegistrationState();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ReleaseTrialButton_Click(object sender, EventArgs e)
        {
            string keyWord, serialNo;
            int verifiRes;
            string tmpMsg;

            // With a stored key this button releases: the password, release-to, license info and
            // status message are all overwritten with the string table entry that also resets the
            // text boxes, and then the view is rebuilt.
            if (App.Burning.LicenseManager.Instance().HasLicenseKey())
                //release registry info
            {
                App.Burning.LicenseManager.Instance().SetPassword(App.StringTable.GetString9());
                App.Burning.LicenseManager.Instance().SetReleaseTo(App.StringTable.GetString9());
                App.Burning.LicenseManager.Instance().SetLicenseInfo(App.StringTable.GetString9());
                App.Burning.LicenseManager.Instance().SetStatusMessage(App.StringTable.GetString9());
                tmpMsg = App.Burning.LicenseManager.Instance().GetProductName();
                MessageBox.Show(App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString475()), tmpMsg,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                UpdateRegistrationState();
            }
            else
                //trying to register
            {
                // Both boxes are trimmed before verification, so surrounding spaces never reach
                // Verify or the stored values.
                keyWord = RegImageCreatorPassword.Text;
                serialNo = RegReleaseTo.Text;
                keyWord = keyWord.Trim();
                serialNo = serialNo.Trim();
                verifiRes = 0;
                // On failure nothing is saved and the form keeps its current state; verifiRes is
                // read only after success.
                if (!App.Burning.KeyVerifier.Verify(keyWord, serialNo, out verifiRes))
                {
                    tmpMsg = App.Burning.LicenseManager.Instance().GetProductName();
                    MessageBox.Show(App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString476()), tmpMsg,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Save info
                int ver = 7;
                // Maps the verified edition to a stored code: StandardEdition gives 7,
                // ProfessionalEdition gives 32, and anything else gives 7. For example, a key
                // verified as ProfessionalEdition leads to SetEdition(32) before the key and name
                // are saved.
                if (verifiRes == App.Burning.LicenseManager.StandardEdition)
                    ver = 7;
                else
                    if (verifiRes == App.Burning.LicenseManager.ProfessionalEdition)
                    ver = 32;
                else
                        if (verifiRes == App.Burning.LicenseManager.ProfessionalEdition)
                    ver = 33;
                else
                            ver = 7;

                App.Burning.LicenseManager.Instance().SetEdition(ver);
                App.Burning.LicenseManager.Instance().IsAllowedKey(keyWord);
                App.Burning.LicenseManager.Instance().SetPassword(keyWord);
                App.Burning.LicenseManager.Instance().SetReleaseTo(serialNo);

                tmpMsg = App.Burning.LicenseManager.Instance().GetProductName();
                MessageBox.Show(App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString477()),
                    tmpMsg, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void releaseButton_Click(object sender, EventArgs e)
        {
            // When a key is stored, UpdateRegistrationState also disables this button, so the
            // purchase path opens only while unregistered.
            if (!App.Burning.LicenseManager.Instance().HasLicenseKey())
            {
                App.Burning.LicenseManager.Instance().OpenPurchase();
            }
        }

        internal void UpdateRegistrationState()
        {
            string creatorPassword, releaseToes;

            // The registered view hides the four plain hint labels and the four glow labels, shows
            // the registered label, and locks both boxes after filling them with the stored key
            // and name.
            if (App.Burning.LicenseManager.Instance().HasLicenseKey())
                //Registered
            {
                label5.Visible = false;
                label4.Visible = false;
                label3.Visible = false;
                label2.Visible = false;
                RegReleaseToExample.Visible = false;
                RegPasswordExample.Visible = false;
                RegReleaseToLabel.Visible = false;
                RegPasswordLabel.Visible = false;
                RegRegisteredLabel.Visible = true;

                creatorPassword = App.Burning.LicenseManager.Instance().GetPassword();
                releaseToes = App.Burning.LicenseManager.Instance().GetReleaseTo();
                RegImageCreatorPassword.Text = creatorPassword;
                RegReleaseTo.Text = releaseToes;
                RegImageCreatorPassword.Enabled = false;
                RegReleaseTo.Enabled = false;

                releaseButton.Enabled = false;
                string t1 = App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString478());
                string t2 = App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString479());
                releaseButton.Text = t1;
                ReleaseTrialButton.Text = t2;
            }
            else
                //Not Register
            {
                // The unregistered view reverses every visibility, resets and unlocks both boxes,
                // and starts the usage timer.
                RegRegisteredLabel.Visible = false;
                label5.Visible = true;
                label4.Visible = true;
                label3.Visible = true;
                label2.Visible = true;
                RegReleaseToExample.Visible = true;
                RegPasswordExample.Visible = true;
                RegReleaseToLabel.Visible = true;
                RegPasswordLabel.Visible = true;

                RegImageCreatorPassword.Text = App.StringTable.GetString9();
                RegReleaseTo.Text = App.StringTable.GetString9();
                RegImageCreatorPassword.Enabled = true;
                RegReleaseTo.Enabled = true;

                string t1 = App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString480());
                string t2 = App.Burning.LicenseManager.Instance().GetResourceString(App.StringTable.GetString481());
                releaseButton.Text = t1;
                ReleaseTrialButton.Text = t2;
                releaseButton.Enabled = true;
                tm.Enabled = true;
            }
        }

        /// <summary>
        /// Refreshes usage info once per Interval while the timer is enabled.
        /// </summary>
        private void tm_Tick(object sender, EventArgs e)
        {
            UpdateUsageInfo();
        }

        /// <summary>
        /// Recomputes the layout when the window moves to a display with a different DPI.
        /// </summary>
        private void FormRegister_DpiChanged(object sender, DpiChangedEventArgs e)
        {
            AdjustLayout();
        }

        /// <summary>
        /// Disposes the container, and the timer with it, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control while layout is suspended, applies each localized resource under a
        /// key that also becomes the control's Name, and wires the click, tick and load handlers.
        /// It makes releaseButton the Enter button and subscribes DpiChanged only if reflection
        /// finds that event on Form.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(FormRegister));
            RegistryInfo = new GroupBox();
            label1 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            CancelButton = new Button();
            ReleaseTrialButton = new Button();
            RegReleaseTo = new TextBox();
            RegImageCreatorPassword = new TextBox();
            label11 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            RegRegister = new GroupBox();
            label8 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            tm = new Timer(components);
            groupBox1 = new GroupBox();
            releaseButton = new Button();
            UsesInfo = new System.Windows.Forms.Label();
            InstructionLabel = new System.Windows.Forms.Label();
            RegPasswordLabel = new App.Burning.GlowLabel();
            RegReleaseToLabel = new App.Burning.GlowLabel();
            RegPasswordExample = new App.Burning.GlowLabel();
            RegReleaseToExample = new App.Burning.GlowLabel();
            RegRegisteredLabel = new System.Windows.Forms.Label();
            RegistryInfo.SuspendLayout();
            RegRegister.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)RegPasswordLabel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RegReleaseToLabel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RegPasswordExample).BeginInit();
            ((System.ComponentModel.ISupportInitialize)RegReleaseToExample).BeginInit();
            SuspendLayout();
            // 
            // RegistryInfo
            // 
            RegistryInfo.Controls.Add(label1);
            RegistryInfo.Controls.Add(label12);
            RegistryInfo.Controls.Add(CancelButton);
            RegistryInfo.Controls.Add(ReleaseTrialButton);
            RegistryInfo.Controls.Add(RegReleaseTo);
            RegistryInfo.Controls.Add(RegImageCreatorPassword);
            RegistryInfo.Controls.Add(label11);
            RegistryInfo.Controls.Add(label10);
            resources.ApplyResources(RegistryInfo, App.StringTable.GetString483());
            RegistryInfo.Name = App.StringTable.GetString483();
            RegistryInfo.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, App.StringTable.GetString484());
            label1.Name = App.StringTable.GetString484();
            // 
            // label12
            // 
            resources.ApplyResources(label12, App.StringTable.GetString485());
            label12.Name = App.StringTable.GetString485();
            // 
            // CancelButton
            // 
            CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(CancelButton, App.StringTable.GetString486());
            CancelButton.Name = App.StringTable.GetString486();
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // ReleaseTrialButton
            // 
            resources.ApplyResources(ReleaseTrialButton, App.StringTable.GetString487());
            ReleaseTrialButton.Name = App.StringTable.GetString487();
            ReleaseTrialButton.UseVisualStyleBackColor = true;
            ReleaseTrialButton.Click += new EventHandler(ReleaseTrialButton_Click);
            // 
            // RegReleaseTo
            // 
            resources.ApplyResources(RegReleaseTo, App.StringTable.GetString488());
            RegReleaseTo.Name = App.StringTable.GetString488();
            // 
            // RegImageCreatorPassword
            // 
            resources.ApplyResources(RegImageCreatorPassword, App.StringTable.GetString489());
            RegImageCreatorPassword.Name = App.StringTable.GetString489();
            // 
            // label11
            // 
            resources.ApplyResources(label11, App.StringTable.GetString490());
            label11.Name = App.StringTable.GetString490();
            // 
            // label10
            // 
            resources.ApplyResources(label10, App.StringTable.GetString491());
            label10.Name = App.StringTable.GetString491();
            // 
            // RegRegister
            // 
            RegRegister.Controls.Add(label8);
            RegRegister.Controls.Add(label7);
            RegRegister.Controls.Add(label9);
            resources.ApplyResources(RegRegister, App.StringTable.GetString492());
            RegRegister.Name = App.StringTable.GetString492();
            RegRegister.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(label8, App.StringTable.GetString493());
            label8.Name = App.StringTable.GetString493();
            // 
            // label7
            // 
            resources.ApplyResources(label7, App.StringTable.GetString494());
            label7.Name = App.StringTable.GetString494();
            // 
            // label9
            // 
            resources.ApplyResources(label9, App.StringTable.GetString495());
            label9.ForeColor = System.Drawing.Color.Red;
            label9.Name = App.StringTable.GetString495();
            // 
            // label2
            // 
            resources.ApplyResources(label2, App.StringTable.GetString496());
            label2.Name = App.StringTable.GetString496();
            // 
            // label3
            // 
            resources.ApplyResources(label3, App.StringTable.GetString497());
            label3.Name = App.StringTable.GetString497();
            // 
            // label4
            // 
            resources.ApplyResources(label4, App.StringTable.GetString498());
            label4.Name = App.StringTable.GetString498();
            // 
            // label5
            // 
            resources.ApplyResources(label5, App.StringTable.GetString499());
            label5.Name = App.StringTable.GetString499();
            // 
            // tm
            // 
            tm.Interval = 1000;
            tm.Tick += new EventHandler(tm_Tick);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(releaseButton);
            groupBox1.Controls.Add(UsesInfo);
            resources.ApplyResources(groupBox1, App.StringTable.GetString500());
            groupBox1.Name = App.StringTable.GetString500();
            groupBox1.TabStop = false;
            // 
            // releaseButton
            // 
            resources.ApplyResources(releaseButton, App.StringTable.GetString501());
            releaseButton.Image = (System.Drawing.Image)DVDBurner.Properties.Resources.GetBitmap1();
            releaseButton.Name = App.StringTable.GetString501();
            releaseButton.UseVisualStyleBackColor = true;
            releaseButton.Click += new EventHandler(releaseButton_Click);
            // 
            // UsesInfo
            // 
            resources.ApplyResources(UsesInfo, App.StringTable.GetString502());
            UsesInfo.Name = App.StringTable.GetString502();
            // 
            // InstructionLabel
            // 
            resources.ApplyResources(InstructionLabel, App.StringTable.GetString503());
            InstructionLabel.Name = App.StringTable.GetString503();
            // 
            // RegPasswordLabel
            // 
            RegPasswordLabel.BackColor = System.Drawing.Color.Transparent;
            RegPasswordLabel.OutlineColor = System.Drawing.Color.Black;
            RegPasswordLabel.ShadowColor = System.Drawing.Color.DimGray;
            RegPasswordLabel.ShadowOpacity = 0.5F;
            RegPasswordLabel.TextColor = System.Drawing.SystemColors.ControlText;
            RegPasswordLabel.ForeColor = System.Drawing.Color.LimeGreen;
            RegPasswordLabel.GlowAlpha = 50;
            resources.ApplyResources(RegPasswordLabel, App.StringTable.GetString504());
            RegPasswordLabel.Name = App.StringTable.GetString504();
            RegPasswordLabel.OutlineWidth = 2;
            // 
            // RegReleaseToLabel
            // 
            RegReleaseToLabel.BackColor = System.Drawing.Color.Transparent;
            RegReleaseToLabel.OutlineColor = System.Drawing.Color.Black;
            RegReleaseToLabel.ShadowColor = System.Drawing.Color.DimGray;
            RegReleaseToLabel.ShadowOpacity = 0.5F;
            RegReleaseToLabel.TextColor = System.Drawing.SystemColors.ControlText;
            RegReleaseToLabel.ForeColor = System.Drawing.Color.LimeGreen;
            RegReleaseToLabel.GlowAlpha = 50;
            resources.ApplyResources(RegReleaseToLabel, App.StringTable.GetString505());
            RegReleaseToLabel.Name = App.StringTable.GetString505();
            RegReleaseToLabel.OutlineWidth = 2;
            // 
            // RegPasswordExample
            // 
            RegPasswordExample.BackColor = System.Drawing.Color.Transparent;
            RegPasswordExample.OutlineColor = System.Drawing.Color.Black;
            RegPasswordExample.ShadowColor = System.Drawing.Color.DimGray;
            RegPasswordExample.ShadowOpacity = 0.5F;
            RegPasswordExample.TextColor = System.Drawing.SystemColors.ControlText;
            RegPasswordExample.ForeColor = System.Drawing.Color.LimeGreen;
            RegPasswordExample.GlowAlpha = 50;
            resources.ApplyResources(RegPasswordExample, App.StringTable.GetString506());
            RegPasswordExample.Name = App.StringTable.GetString506();
            RegPasswordExample.OutlineWidth = 2;
            // 
            // RegReleaseToExample
            // 
            RegReleaseToExample.BackColor = System.Drawing.Color.Transparent;
            RegReleaseToExample.OutlineColor = System.Drawing.Color.Black;
            RegReleaseToExample.ShadowColor = System.Drawing.Color.DimGray;
            RegReleaseToExample.ShadowOpacity = 0.5F;
            RegReleaseToExample.TextColor = System.Drawing.SystemColors.ControlText;
            RegReleaseToExample.ForeColor = System.Drawing.Color.LimeGreen;
            RegReleaseToExample.GlowAlpha = 50;
            resources.ApplyResources(RegReleaseToExample, App.StringTable.GetString507());
            RegReleaseToExample.Name = App.StringTable.GetString507();
            RegReleaseToExample.OutlineWidth = 2;
            // 
            // RegRegisteredLabel
            // 
            resources.ApplyResources(RegRegisteredLabel, App.StringTable.GetString508());
            RegRegisteredLabel.Name = App.StringTable.GetString508();
            // 
            // FormRegister
            // 
            AcceptButton = releaseButton;
            resources.ApplyResources(this, App.StringTable.GetString23());
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = CancelButton;
            Controls.Add(InstructionLabel);
            Controls.Add(groupBox1);
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(RegPasswordLabel);
            Controls.Add(RegReleaseToLabel);
            Controls.Add(RegPasswordExample);
            Controls.Add(label4);
            Controls.Add(label5);
            Controls.Add(RegReleaseToExample);
            Controls.Add(RegRegister);
            Controls.Add(RegistryInfo);
            Controls.Add(RegRegisteredLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = App.StringTable.GetString509();
            Load += new EventHandler(FormRegister_Load);
            if (typeof(Form).GetEvent("DpiChanged") != null)
                SubscribeDpiChanged();
            RegistryInfo.ResumeLayout(false);
            RegistryInfo.PerformLayout();
            RegRegister.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)RegPasswordLabel).EndInit();
            ((System.ComponentModel.ISupportInitialize)RegReleaseToLabel).EndInit();
            ((System.ComponentModel.ISupportInitialize)RegPasswordExample).EndInit();
            ((System.ComponentModel.ISupportInitialize)RegReleaseToExample).EndInit();
            ResumeLayout(false);
        }

        // Kept apart from InitializeComponent: a runtime whose Form has no DpiChanged event
        // fails only if this method runs.
        private void SubscribeDpiChanged()
        {
            // Called only from InitializeComponent, so the handler is attached once per form.
            DpiChanged += new DpiChangedEventHandler(FormRegister_DpiChanged);
        }
    }
}
