using System;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormRegister : Form
    {
        /// <summary>
        /// The usage text takes the room left of the buy button, whatever the scale made of it.
        /// </summary>
        private void AdjustLayout()
        {
            UsesInfo.Width = releaseButton.Left - UsesInfo.Left - 6;
        }

        /// <summary>
        /// Shows the days of the trial that are left, or that it has ended.
        /// </summary>
        private void UpdateUsageInfo()
        {
            UsesInfo.Text = LicenseManager.Instance().GetTrialText();
        }
    }
}
