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

        private void OnFormClosingAsync(object sender, FormClosingEventArgs e)
        {
        }

        private void ShowUnregisteredNotice()
        {
            throw new NotImplementedException("[licence]");
        }
    }
}
