/*
 * Shows the streams of MediaPath in a checkable list so the user can choose which ones to keep.
 * The caller sets MediaPath, IncludeSubtitles and, if wanted, SelectedTrackIds before showing the
 * form. Load then fills m_streamInfoList through VideoEditor.ReadStreamInfos and adds one row per
 * stream. On OK, the tags of the checked rows become SelectedTrackIds, and the type counts come
 * from looking each tag up again in m_streamInfoList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormSelectTracksFFMpeg : Form
    {
        public FormSelectTracksFFMpeg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When false, type 3 streams get no row, so they can never be selected or counted.
        /// </summary>
        public bool IncludeSubtitles = true;
        public string MediaPath;
        /// <summary>
        /// This field is both input and output. If it is null on entry, every row starts checked;
        /// otherwise only rows whose index is in the array start checked. OK replaces it with the
        /// checked indices in row order.
        /// </summary>
        public int[] SelectedTrackIds = null;
        public int AudioTrackCount = 0;
        public int SubtitleTrackCount = 0;

        /// <summary>
        /// Filled by ReadStreamInfos. Each entry is matched to its list row through StreamIndex,
        /// which is stored in the row's Tag.
        /// </summary>
        List<MediumDetails> m_streamInfoList = new List<MediumDetails>();

        private void FormSelectTracks_Load(object sender, EventArgs e)
        {
            _loadStreamInfo();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // If no video (type 1) or no audio (type 2) stream is checked, the message is shown
            // and the dialog stays open. SelectedTrackIds and the counts are left unchanged.
            if (!_checkTracks())
            {
                string msg = LicenseManager.Instance().GetResourceString(StringTable.GetString539());
                LicenseManager.Instance().ShowMessage(msg);
                return;
            }

            // The modal dialog closes only after this handler returns, so the fields below are
            // filled before the caller reads them.
            DialogResult = DialogResult.OK;

            int nCheckedCount = 0;
            int nItemCount = listViewStreams.Items.Count;
            for (int i = 0; i < nItemCount; i++)
            {
                if (listViewStreams.Items[i].Checked) nCheckedCount++;
            }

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

            // Example: rows 0 video, 1 audio, 2 audio and 3 subtitle, with row 2 unchecked, give
            // SelectedTrackIds {0, 1, 3}, AudioTrackCount 1 and SubtitleTrackCount 1.
            AudioTrackCount = _getSelectedTypeCount(2);
            SubtitleTrackCount = _getSelectedTypeCount(3);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        private void _loadStreamInfo()
        {
            // If MediaPath equals the StringTable.GetString9() value, the method returns with no
            // rows, and OK then always fails the video and audio check.
            if (MediaPath == StringTable.GetString9()) return;

            String filename = MediaPath;
            labelFilename.Text = filename;

            // The counting methods use this list as their lookup table, so it must hold only this
            // file's streams.
            m_streamInfoList.Clear();

            int nRet = VideoEditor.GetInstance().ReadStreamInfos(filename, m_streamInfoList);
            // A nonzero return, or a file with no streams, leaves the list empty without any error
            // message.
            if (nRet == 0)
            {
                if (m_streamInfoList.Count > 0)
                {
                    foreach (MediumDetails iter in m_streamInfoList)
                    {
                        // The stream type is 1, 2 or 3.
                        int idx = iter.StreamIndex;
                        String idxStr = string.Format(StringTable.GetString532(), idx);

                        int type = iter.StreamType;
                        // A stream whose type is not 1, 2 or 3 still gets a row, and these
                        // defaults fill its type and label columns.
                        string typeName = StringTable.GetString9();
                        string labelStr = StringTable.GetString9();
                        if (type == 1)
                        {
                            String lang = iter.Language;
                            int width = iter.Width;
                            int height = iter.Height;
                            double frameRate = iter.FrameRate;

                            typeName = LicenseManager.Instance().GetResourceString(StringTable.GetString533());
                            // The resource format string receives the language, width, height and
                            // frame rate as arguments 0 to 3.
                            labelStr = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString534()), lang, width, height, frameRate);
                        }
                        else if (type == 2)
                        {
                            String lang = iter.Language;
                            int channels = iter.Channels;
                            int sampleRate = iter.SampleRate;
                            double frameRate = iter.FrameRate;

                            typeName = LicenseManager.Instance().GetResourceString(StringTable.GetString535());
                            labelStr = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString536()), lang, channels, sampleRate, frameRate);
                        }
                        else if (type == 3)
                        {
                            if (!IncludeSubtitles) continue;

                            String lang = iter.Language;

                            typeName = LicenseManager.Instance().GetResourceString(StringTable.GetString537());
                            labelStr = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString538()), lang);
                        }

                        ListViewItem item = new ListViewItem();
                        // Reopening with the previous SelectedTrackIds restores the earlier
                        // choice; array entries that match no stream are ignored.
                        if (SelectedTrackIds == null)
                        {
                            item.Checked = true;
                        }
                        else
                        {
                            if (Array.IndexOf(SelectedTrackIds, idx) >= 0) item.Checked = true;
                            else item.Checked = false;
                        }

                        item.Text = idxStr;      // stream index
                        item.SubItems.Add(typeName);
                        item.SubItems.Add(labelStr);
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
            // Counts checked rows whose looked-up stream has the given type. Unchecked rows and
            // rows whose tag finds no entry add nothing.
            for (int i = 0, sz = listViewStreams.Items.Count; i < sz; i++)
            {
                ListViewItem item = listViewStreams.Items[i];
                if (item.Checked)
                {
                    int? idx = (item.Tag as int?);
                    // A row without an int tag looks up -1, which matches nothing unless a stream
                    // has that index.
                    if (!idx.HasValue) idx = -1;

                    MediumDetails info = _findStreamInfo(idx.Value);
                    if (info != null && info.StreamType == type) ret++;
                }
            }
            return ret;
        }

        private MediumDetails _findStreamInfo(int idx)
        {
            // This is a linear search in which the first entry with a matching index wins, so rows
            // that share an index all count with that entry's type.
            foreach (MediumDetails iter in m_streamInfoList)
            {
                if (iter.StreamIndex == idx) return iter;
            }
            return null;
        }
    }
}
