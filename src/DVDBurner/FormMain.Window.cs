using System;
using System.Threading;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Captures the UI thread's context before the burner events are joined, since every
        /// Post and every burner event handler goes through it.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            syncContext = SynchronizationContext.Current;
            InitializeDisplays();
            ApplyLocalizedMenuText();
            isLogEnabled = true;
        }

        /// <summary>
        /// The one-time notice at start: an unregistered copy is told of its trial on the first
        /// paint, a registered one is warned when its licence is about to end.
        /// </summary>
        private void OnPaintRequested(object sender, PaintEventArgs e)
        {
            Paint -= OnPaintRequested;
            if (!LicenseManager.Instance().HasLicenseKey())
            {
                BeginInvoke(new Action(ShowUnregisteredNotice));
            }
            else
            {
                CheckLicenseWarning();
            }
        }

        private void OnOptionsBrowseClicked(object sender, EventArgs e)
        {
            throw new NotImplementedException("[main-window]");
        }

        private void OnOutputBrowseClicked(object sender, EventArgs e)
        {
            throw new NotImplementedException("[main-window]");
        }

        private void RebuildListView()
        {
            throw new NotImplementedException("[main-window]");
        }

        private void RefreshSelectionView()
        {
            throw new NotImplementedException("[main-window]");
        }

        private void UpdateCapacityInfo()
        {
            throw new NotImplementedException("[main-window]");
        }

        private void UpdateCapacityDisplay()
        {
            throw new NotImplementedException("[main-window]");
        }
    }
}
