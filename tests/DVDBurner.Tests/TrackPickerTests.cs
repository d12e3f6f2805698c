/*
 * Tests the stream picker opened from the file list's context menu on a generated clip with one
 * video and two audio streams. Pick drives the picker and returns the first project entry, whose
 * StreamIndexes and AudioCount show what was stored. The tests check that a choice persists and is
 * shown again, that a cancelled change leaves it, and that OK without video is refused.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    public class TrackPickerTests : FolderTests
    {
        public TrackPickerTests() : base("picker")
        {
        }

        /// <summary>
        /// Lists a 1 s video with one video and two audio streams in a fresh main window.
        /// </summary>
        private FormMain OpenWithVideo()
        {
            string path = Path.Combine(folder, "a.mp4");
            // The three -map options keep every input as its own stream, so the picker lists three
            // rows: video, then two audio tracks.
            Tools.Run("ffmpeg", "-v error -y -f lavfi -i testsrc=duration=1:size=160x120:rate=25 -f lavfi -i sine=duration=1 -f lavfi -i sine=frequency=880:duration=1 -map 0 -map 1 -map 2 -c:v mpeg4 -c:a aac -shortest " + path);
            FormMain form = FormDriver.Open();
            FormDriver.Call(form, "ApplyFileSelection", path);
            FormDriver.Get<ListView>(form, "fileListView").Items[0].Selected = true;
            return form;
        }

        /// <summary>
        /// Opens the picker from the list's context menu; act sets the stream rows and says whether
        /// to press OK. Without OK, or after a refused OK, the picker is cancelled.
        /// </summary>
        private static BurnParameters Pick(FormMain form, Func<ListView, bool> act)
        {
            bool acted = false, ok = false;
            // Dialog texts are counted now, so a message shown after OK can be detected below.
            int texts = FormDriver.DialogTexts.Count;
            FormDriver.WithDialogs(() => FormDriver.Get<ToolStripMenuItem>(form, "contextCopyItem").PerformClick(), DialogResult.Cancel, f =>
            {
                var picker = f as FormSelectTracksFFMpeg;
                if (picker == null || acted)
                {
                    // Later calls report success only for a picker after OK was asked for and with
                    // no new dialog text; a refused OK, which adds a message, makes this false.
                    return picker != null && ok && FormDriver.DialogTexts.Count == texts;
                }
                acted = true;
                ok = act(FormDriver.Get<ListView>(picker, "listViewStreams"));
                if (ok)
                {
                    // BeginInvoke queues the click on the picker's message loop, so it runs after
                    // this callback has returned.
                    picker.BeginInvoke(new Action(() => FormDriver.Get<Button>(picker, "btnOk").PerformClick()));
                }
                return true;
            });
            return FormDriver.Get<EntryList>(form, "project").Entries[0];
        }

        [Fact]
        public void ChoiceIsStoredAndShownAgain()
        {
            FormMain form = OpenWithVideo();
            try
            {
                int rows = 0;
                BurnParameters entry = Pick(form, list =>
                {
                    rows = list.Items.Count;
                    // Unchecking row 2 leaves streams 0 and 1, so one audio stream is counted.
                    list.Items[2].Checked = false;
                    return true;
                });
                Assert.Equal(3, rows);
                Assert.Equal(new[] { 0, 1 }, entry.StreamIndexes);
                Assert.Equal(1, entry.AudioCount);
                bool[] shown = null;
                // This pass returns false, so unchecking row 1 is cancelled and the stored indexes
                // must stay 0 and 1.
                Pick(form, list =>
                {
                    shown = list.Items.Cast<ListViewItem>().Select(item => item.Checked).ToArray();
                    list.Items[1].Checked = false;
                    return false;
                });
                Assert.Equal(new[] { true, true, false }, shown);
                Assert.Equal(new[] { 0, 1 }, entry.StreamIndexes);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void OkWithoutVideoIsRefused()
        {
            FormMain form = OpenWithVideo();
            try
            {
                FormDriver.DialogTexts.Clear();
                BurnParameters entry = Pick(form, list =>
                {
                    list.Items[0].Checked = false;
                    return true;
                });
                // Joining the texts lets Contains find the resource message in any of the dialogs
                // shown.
                Assert.Contains(LicenseManager.Instance().GetResourceString(StringTable.GetString539()), string.Join("\n", FormDriver.DialogTexts));
                // Nothing was stored, so the entry's StreamIndexes stays null.
                Assert.Null(entry.StreamIndexes);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }
    }
}
