/*
 * Lets the user choose which streams of SourcePath to keep, following the same flow as the FFmpeg
 * track dialog but keyed by Pid. Load fills m_streamInfoList with ConnectionInfo entries. It adds
 * one row per entry showing the type, the codec text from Attributes and the language, and tags
 * the row with its Pid. No stream type is stored: each count recomputes it from CodecType, so the
 * type column and the counts agree only through GetStreamKind.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormSelectTracksTSMuxer : Form
    {
        /// <summary>
        /// Blu-ray counterpart of the FFmpeg dialog. It reads streams through
        /// DvdHelper.GetBdFileStreams and maps each codec to a type with GetStreamKind.
        /// </summary>
        public FormSelectTracksTSMuxer()
        {
            InitializeComponent();
        }

        public bool IncludeSubtitles = true;
        public String SourcePath;
        /// <summary>
        /// If this is null on entry, every row starts checked; otherwise only Pids in the array
        /// start checked. OK replaces it with the checked Pids in row order.
        /// </summary>
        public int[] SelectedTrackIds = null;
        public int AudioTrackCount = 0;
        public int SubtitleTrackCount = 0;

        List<ConnectionInfo> m_streamInfoList = new List<ConnectionInfo>();

        private void FormSelectTracksTSMuxer_Load(object sender, EventArgs e)
        {
            _loadStreamInfoFromTSM();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // At least one video and one audio stream, by GetStreamKind types 1 and 2, must be
            // checked before the dialog can close with OK.
            if (!_checkTracks())
            {
                string msg = LicenseManager.Instance().GetResourceString(StringTable.GetString539());
                LicenseManager.Instance().ShowMessage(msg);
                return;
            }

            // Setting DialogResult closes the modal dialog only after this handler returns, so the
            // fields below are ready for the caller.
            DialogResult = DialogResult.OK;

            int nCheckedCount = 0;
            int nItemCount = listViewStreams.Items.Count;
            for (int i = 0; i < nItemCount; i++)
            {
                if (listViewStreams.Items[i].Checked) nCheckedCount++;
            }

            // The first pass sizes the array, and the second fills it in list order.
            SelectedTrackIds = new int[nCheckedCount];
            int n = 0;
            for (int i = 0; i < nItemCount; i++)
            {
                ListViewItem item = listViewStreams.Items[i];
                if (item.Checked && n < nCheckedCount)
                {
                    SelectedTrackIds[n] = (int)item.Tag;
                    n++;
                }
            }

            // Example: Pids 10 video, 20 audio, 21 audio and 30 subtitle, all checked, give
            // AudioTrackCount 2 and SubtitleTrackCount 1.
            AudioTrackCount = _getSelectAudioCount();
            SubtitleTrackCount = _getSelectedTypeCount(3);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void _loadStreamInfoFromTSM()
        {
            // If SourcePath equals the StringTable.GetString9() value, the method returns with no
            // rows, so OK then always fails the video and audio check.
            if (SourcePath == StringTable.GetString9()) return;

            String filename = SourcePath;
            labelFilename.Text = filename;

            m_streamInfoList.Clear();

            int nRet = DvdHelper.GetInstance().GetBdFileStreams(filename, m_streamInfoList);
            // A nonzero result, or no streams, leaves the list empty without an error message.
            if (nRet == 0)
            {
                if (m_streamInfoList.Count > 0)
                {
                    foreach (ConnectionInfo streaminfo in m_streamInfoList)
                    {
                        int idx = streaminfo.Pid;
                        String idxStr = string.Format(StringTable.GetString532(), idx);

                        int codecType = streaminfo.CodecType;
                        // Kinds other than 1, 2 or 3 keep the default type text and are never
                        // counted by the OK checks.
                        int streamType = DvdHelper.GetStreamKind(codecType);

                        string typeName = StringTable.GetString9();
                        if (streamType == 1) typeName = LicenseManager.Instance().GetResourceString(StringTable.GetString533());
                        if (streamType == 2) typeName = LicenseManager.Instance().GetResourceString(StringTable.GetString535());
                        if (streamType == 3) typeName = LicenseManager.Instance().GetResourceString(StringTable.GetString537());

                        string codecName = streaminfo.Attributes;

                        string langstr = streaminfo.Language;

                        ListViewItem item = new ListViewItem();
                        if (SelectedTrackIds == null)
                        {
                            item.Checked = true;
                        }
                        else
                        {
                            // Pids missing from SelectedTrackIds start unchecked, and array
                            // entries that match no Pid are ignored.
                            if (Array.IndexOf(SelectedTrackIds, idx) >= 0) item.Checked = true;
                            else item.Checked = false;
                        }

                        item.Text = idxStr;      // stream index
                        item.SubItems.Add(typeName);
                        item.SubItems.Add(codecName);
                        // The fourth column holds the language, matching the four headers set in
                        // the designer.
                        item.SubItems.Add(langstr);
                        item.Tag = idx;

                        listViewStreams.Items.Add(item);
                    }
                }
            }
        }

        private bool _checkTracks()
        {
            int nSelectedVideoCount = _getSelectedTypeCount(1);
            int nSelectedAudioCount = _getSelectedTypeCount(2);
            if (nSelectedVideoCount >= 1 && nSelectedAudioCount >= 1) return true;
            return false;
        }

        private int _getSelectedTypeCount(int type)
        {
            int ret = 0;
            for (int i = 0, sz = listViewStreams.Items.Count; i < sz; i++)
            {
                ListViewItem item = listViewStreams.Items[i];
                if (item.Checked)
                {
                    int? idx = (item.Tag as int?);
                    if (!idx.HasValue) idx = -1;

                    // Rows whose tag matches no Pid add nothing, and that includes untagged rows,
                    // which are looked up as -1.
                    ConnectionInfo info = _findStreamInfo(idx.Value);
                    if (info != null && DvdHelper.GetStreamKind(info.CodecType) == type) ret++;
                }
            }
            return ret;
        }

        private int _getSelectAudioCount()
        {
            return _getSelectedTypeCount(2);
        }

        private ConnectionInfo _findStreamInfo(int idx)
        {
            foreach (ConnectionInfo iter in m_streamInfoList)
            {
                // If Pids repeat, the first entry with that Pid wins.
                if (iter.Pid == idx) return iter;
            }
            return null;
        }
    }
}
