using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private int totalSeconds;

        /// <summary>
        /// Captures the UI thread's context before the burner events are joined, since every
        /// Post and every burner event handler goes through it.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            syncContext = SynchronizationContext.Current;
            InitializeDisplays();
            ApplyLocalizedMenuText();
            ApplyIconSizesForDpi();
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
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                optionsTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void OnOutputBrowseClicked(object sender, EventArgs e)
        {
            if (imageOpenDialog.ShowDialog() == DialogResult.OK)
            {
                outputTextBox.Text = imageOpenDialog.FileName;
            }
        }

        private void RebuildListView()
        {
            fileListView.Items.Clear();
            while (fileListView.Items.Count < project.Entries.Count)
            {
                AddNextListRow();
            }
        }

        /// <summary>
        /// Adds the row of the first entry not yet listed: name, duration, size and date.
        /// </summary>
        private void AddNextListRow()
        {
            int index = fileListView.Items.Count;
            FileSource source = GetListedSource(index);
            FileInfo info = new FileInfo(project.Entries[index].SourcePath);
            fileListView.Items.Add(new ListViewItem(new string[] { info.Name, String.Format("{0}:{1:00}", source.Minutes, source.Seconds),
                String.Format("{0:0.0} MB", info.Length / 1048576d), info.LastWriteTime.ToString("g") }));
        }

        /// <summary>
        /// The entry's source for the current kind; the CD kinds keep only the path, so theirs is
        /// read here.
        /// </summary>
        private FileSource GetListedSource(int index)
        {
            FileSource source = project.EntryKind == LicenseType.de_From_Directory3 ? project.DataSources[index]
                : project.EntryKind == LicenseType.de_From_Disc ? project.AudioSources[index]
                : project.EntryKind == LicenseType.de_From_ISO ? project.VideoSources[index] : null;
            if (source == null)
            {
                source = new FileSource();
                source.ParseSource(project.Entries[index].SourcePath);
            }
            return source;
        }

        /// <summary>
        /// Totals the project's playing time and size (handed to LicenseManager in MB).
        /// </summary>
        private void UpdateCapacityInfo()
        {
            long bytes = 0;
            totalSeconds = 0;
            for (int i = 0; i < project.Entries.Count; i++)
            {
                FileSource source = GetListedSource(i);
                totalSeconds += source.Minutes * 60 + source.Seconds;
                bytes += new FileInfo(project.Entries[i].SourcePath).Length;
            }
            LicenseManager.Instance().TotalFileSize = bytes / 1048576;
            UpdateCapacityDisplay();
        }

        /// <summary>
        /// 100 is the profile's capacity as ApplyMediaProfile shows it: minutes in mode 0, else
        /// MB (profiles CdStandard to BdTripleLong).
        /// </summary>
        private void UpdateCapacityDisplay()
        {
            int profile = GetMediaProfile() - ErrorCode.CdStandard;
            double capacity = modeIndex == 0 ? new[] { 60, 40, 120, 100, 200, 400, 43, 86, 172 }[profile] * 60
                : new[] { 700, 700, 4482, 23841, 47683, 95366, 23841, 47683, 95366 }[profile];
            capacityGauge.Value = (int)((modeIndex == 0 ? totalSeconds : LicenseManager.Instance().GetTotalFileSize()) * 100 / capacity);
        }
    }
}
