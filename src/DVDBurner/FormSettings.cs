/*
 * Edits the burning options held by LicenseManager. Load copies each stored value into its
 * control, OK writes every control back and closes, and Cancel closes without saving, so nothing
 * changes until OK is pressed.
 */
using System;
using System.Windows.Forms;

using App.Burning;

namespace DVDBurner
{
    public partial class FormSettings : Form
    {
        public FormSettings()
        {
            InitializeComponent();
        }

        private void FormSettings_Load(object sender, EventArgs e)
        {
            _loadSettings();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            _saveSettings();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonBrowseSaveFolder_Click(object sender, EventArgs e)
        {
            // A cancelled folder picker leaves the temp directory text unchanged, and a chosen
            // path is stored only when OK saves.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                textBoxTempDir.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void _loadSettings()
        {
            checkBoxRunExplorerAfterBurn.Checked = LicenseManager.Instance().GetRunExplorerAfterBurn();
            checkBoxDeleteFilesAfterBuring.Checked = LicenseManager.Instance().GetDeleteFilesAfterBurning();
            checkBoxDeletePartialFilesWhenBurningFinished.Checked = LicenseManager.Instance().GetDeletePartialFiles();

            int nIdx = -1;

            nIdx = LicenseManager.Instance().GetDiscTypeIndex();
            // SelectedIndex accepts -1, which clears the selection, or an index below the item
            // count (three disc types, four disc titles). Any other stored value throws
            // ArgumentOutOfRangeException during Load.
            comboBox_DiscType.SelectedIndex = nIdx;

            nIdx = LicenseManager.Instance().GetDiscTitleIndex();
            comboBox_DiscTitle.SelectedIndex = nIdx;

            string strTempDir = LicenseManager.Instance().GetTempDir();
            textBoxTempDir.Text = strTempDir;

            checkBoxCreateNewFolderEachTimeWhenBurningFinished.Checked = LicenseManager.Instance().GetCreateNewFolder();

            bool check_useffmpeg = LicenseManager.Instance().GetUseFfmpeg();
            checkBoxUseFfmpeg.Checked = check_useffmpeg;
        }

        private void _saveSettings()
        {
            // Every option that the load step fills is written back here, so each one round-trips
            // between LicenseManager and the form.
            bool runExplorer = checkBoxRunExplorerAfterBurn.Checked;
            LicenseManager.Instance().SetRunExplorerAfterBurn(runExplorer);

            bool deleteFile = checkBoxDeleteFilesAfterBuring.Checked;
            LicenseManager.Instance().SetDeleteFilesAfterBurning(deleteFile);

            bool bDeleteWorkPartialFiles = checkBoxDeletePartialFilesWhenBurningFinished.Checked;
            LicenseManager.Instance().SetDeletePartialFiles(bDeleteWorkPartialFiles);

            int nIdx = -1;

            // With no selection, SelectedIndex is -1 and is saved as it is; the load step accepts
            // that value the next time the form opens.
            nIdx = comboBox_DiscType.SelectedIndex;
            LicenseManager.Instance().SetDiscTypeIndex(nIdx);

            nIdx = comboBox_DiscTitle.SelectedIndex;
            LicenseManager.Instance().SetDiscTitleIndex(nIdx);

            string strTempDir = textBoxTempDir.Text;
            // Whatever text the box holds, whether typed or picked, is stored as the temp
            // directory.
            LicenseManager.Instance().SetTempDir(strTempDir);

            bool createNewFolder = checkBoxCreateNewFolderEachTimeWhenBurningFinished.Checked;
            LicenseManager.Instance().SetCreateNewFolder(createNewFolder);

            bool check_useffmpeg = checkBoxUseFfmpeg.Checked;
            LicenseManager.Instance().SetUseFfmpeg(check_useffmpeg);
        }
    }
}
