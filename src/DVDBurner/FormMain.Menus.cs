using System;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private int any;

        private void ShowPlaceholder()
        {
            throw new NotImplementedException("[menus]");
        }

        private void SkipCurrentStep()
        {
            throw new NotImplementedException("[menus]");
        }

        private void StartUpdateCheck()
        {
            throw new NotImplementedException("[menus]");
        }

        private void MakeDVDAssistant()
        {
            throw new NotImplementedException("[menus]");
        }

        private void AuthorDVD()
        {
            throw new NotImplementedException("[menus]");
        }

        private void UpdateServicesInfo()
        {
            throw new NotImplementedException("[menus]");
        }

        private void ApplyTertiaryMenuIcons(ImageList icons)
        {
            throw new NotImplementedException("[menus]");
        }

        // The licence notices.

        /// <summary>
        /// The close check, once: ConfirmClose's own guard stops a second run.
        /// </summary>
        private void OnFormClosingAsync(object sender, FormClosingEventArgs e)
        {
            ConfirmClose();
        }

        /// <summary>
        /// Tells an unregistered user how much of the trial is left, and offers to buy.
        /// </summary>
        private void ShowUnregisteredNotice()
        {
            LicenseManager manager = LicenseManager.Instance();
            long days = (manager.GetRemainingTrialDays() + 86399) / 86400;
            string text = manager.IsTrialExpired() ? manager.GetResourceString("TrialExpired")
                : string.Format(manager.GetResourceString("TrialDaysLeft"), days);
            if (MessageBox.Show(text + Environment.NewLine + Environment.NewLine + manager.GetResourceString("DlgAskIsBuyPro"),
                manager.GetProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                manager.OpenPurchase();
            }
        }
    }
}
