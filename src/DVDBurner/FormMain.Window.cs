using System;
using System.Threading;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private void OnFormLoad(object sender, EventArgs e)
        {
            throw new NotImplementedException("[main-window]");
        }

        private void OnPaintRequested(object sender, PaintEventArgs e)
        {
            throw new NotImplementedException("[main-window]");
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
