using System;
using System.Drawing;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private int transformMode;

        /// <summary>
        /// The item holds the place of a feature of a higher edition: it offers the upgrade.
        /// </summary>
        private void ShowPlaceholder()
        {
            LicenseManager.Instance().PromptRenew();
        }

        /// <summary>
        /// Goes on to the DVD assistant's authoring step: the DVD-Video kind from the listed
        /// videos, authored on uiTimer's next tick. Not while a job runs (the kind is locked).
        /// </summary>
        private void StartDvdAssistantStep()
        {
            if (discKindCombo.Enabled)
            {
                discKindCombo.SelectedIndex = project.Store == ValidationResult.Drive ? 2 : 0;
                mainTabs.SelectedIndex = 0;
                uiTimer.Start();
            }
        }

        private void StartUpdateCheck()
        {
            LicenseManager.Instance().CheckForUpdates();
        }

        /// <summary>
        /// The DVD assistant: the videos asked for, then the authoring step.
        /// </summary>
        private void MakeDVDAssistant()
        {
            ShowAddFilesDialog();
            StartDvdAssistantStep();
        }

        /// <summary>
        /// The assistant's authoring step, run from the message loop once the list is shown.
        /// </summary>
        private void AuthorDVD()
        {
            uiTimer.Stop();
            if (project.Entries.Count > 0)
            {
                StartBurnJob();
            }
        }

        /// <summary>
        /// Small, medium or large icons (1, 2, 3) for the screen's DPI: 16, 24 or 32 pixels at 96.
        /// </summary>
        private void ApplyIconSizesForDpi()
        {
            float dpi;
            using (Graphics graphics = CreateGraphics())
            {
                dpi = graphics.DpiX;
            }
            int size = dpi < 120 ? 1 : dpi < 168 ? 2 : 3;
            ApplyToolbarSize(size);
            ApplyToolbarIcons(size);
            ApplyContextIcons(size);
        }

        /// <summary>
        /// The menu items the main and secondary lists leave without a picture, in menu order, as
        /// far as the list holds images.
        /// </summary>
        private void ApplyTertiaryMenuIcons(ImageList icons)
        {
            ToolStripMenuItem[] items = { stopItem, themeItemOne, aboutItem, reportItem, burnRetryItem,
                burnOptionsItem, exportItem, themeItemTwo, helpItem, checkDriveItem, updateItem, supportItem,
                verifyItem, importItem, logItem, clearLogItem, burnAbortItem };
            for (int i = 0; i < items.Length && i < icons.Images.Count; i++)
            {
                items[i].Image = icons.Images[i];
            }
        }

        // The licence notices.

        /// <summary>
        /// The close check, once: ConfirmClose's own guard stops a second run.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            ConfirmClose();
        }

        /// <summary>
        /// Tells an unregistered user how much of the trial is left, and offers to buy.
        /// </summary>
        private void ShowUnregisteredNotice()
        {
            LicenseManager manager = LicenseManager.Instance();
            if (MessageBox.Show(manager.GetTrialText() + Environment.NewLine + Environment.NewLine + manager.GetResourceString("DlgAskIsBuyPro"),
                manager.GetProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                manager.OpenPurchase();
            }
        }
    }
}
