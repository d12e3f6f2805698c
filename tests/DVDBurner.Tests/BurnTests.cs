/*
 * Burns VCD and SVCD projects to a drive registered in the environment, and checks the written
 * image, the refusals that come before a burn starts, the progress display and the Stop button.
 * The constructor gives every test its own drive name and points FOXSDK_BURN_DIR at folder/discs,
 * where a finished burn appears as <drive>.iso. Tests list videos through ApplyFileSelection and
 * UpdateCapacityInfo, click Burn through FormDriver, and wait on conditions such as Done, which
 * needs the form idle and every working folder other than discs removed. The messages shown during
 * a burn are read from FormDriver.DialogTexts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    /// <summary>
    /// Burns of the CD kinds on the stand-in drive (a blank CD-RW), their refusals, progress and
    /// Stop, driven through the Burn and Stop controls.
    /// </summary>
    public class BurnTests : FolderTests
    {
        // The stand-in keeps each drive's medium for the whole run: every test has its own drive.
        private readonly string drive = "Cd" + Guid.NewGuid().ToString("N");

        public BurnTests() : base("burncd")
        {
            // The drive and the burn folder are set in the constructor, before any FormMain opens,
            // so every form a test opens finds them.
            environment.UseDrive(drive, "7");
            environment.Set("FOXSDK_BURN_DIR", Path.Combine(folder, "discs"));
        }

        /// <summary>
        /// Opens the window with a CD kind chosen (0 VCD, 1 SVCD) and videos of the given lengths
        /// (seconds) listed as the add-files dialog lists them.
        /// </summary>
        private FormMain OpenWithVideos(int kindIndex, params int[] seconds)
        {
            FormMain form = FormDriver.Open();
            FormDriver.Get<ComboBox>(form, "discKindCombo").SelectedIndex = kindIndex;
            for (int i = 0; i < seconds.Length; i++)
            {
                // Files are named a.mp4, b.mp4 and so on by index; the progress test's "File 1 of
                // 2: a.mp4" texts rely on this.
                string path = Path.Combine(folder, (char)('a' + i) + ".mp4");
                // A long one is made as a still picture at one frame a second, without sound.
                Tools.MakeVideo(path, seconds[i], seconds[i] <= 2);
                FormDriver.Call(form, "ApplyFileSelection", path);
            }
            FormDriver.Call(form, "UpdateCapacityInfo");
            return form;
        }

        /// <summary>
        /// Burn is disabled while a job runs, so its Enabled flag serves as the idle check.
        /// </summary>
        private static bool Idle(FormMain form)
        {
            return FormDriver.Get<Button>(form, "burnButton").Enabled;
        }

        /// <summary>
        /// Idle, with the job's folder of converted files deleted (as the settings say by default).
        /// </summary>
        private bool Done(FormMain form)
        {
            // Every subfolder of the test folder must end in "discs": with only folder/discs, or
            // no subfolder at all, this is true, but a job folder that is still there makes it
            // false.
            return Idle(form) && Directory.GetDirectories(folder).All(path => path.EndsWith("discs"));
        }

        private static void Close(FormMain form)
        {
            // The condition is always false, so Pump runs for the full second and lets pending UI
            // work finish before the close.
            FormDriver.Pump(() => false, 1);
            FormDriver.Close(form);
        }

        [Fact]
        public void VcdBurnLeavesTheConvertedTracksOnTheDisc()
        {
            FormMain form = OpenWithVideos(0, 2, 2);
            try
            {
                string disc = Path.Combine(folder, "discs", drive + ".iso");
                // Waits up to 120 s for the disc image to exist and the job to clean up; Single
                // then requires exactly one dialog, the success message.
                FormDriver.Burn(form, () => File.Exists(disc) && Done(form), 120);
                Assert.Contains("The disc was written successfully.", FormDriver.DialogTexts.Single());
                string listing = Tools.Run("isoinfo", "-J -f -i " + disc);
                // -J reads the Joliet names; the two converted tracks appear under /S90 as 1.mpg
                // and 2.mpg, in list order.
                Assert.Contains("/S90/1.mpg", listing);
                Assert.Contains("/S90/2.mpg", listing);
                string track = Path.Combine(folder, "track.mpg");
                // The second track is extracted and probed to confirm it was converted to MPEG-1
                // video.
                Tools.Run("sh", "-c \"isoinfo -J -i " + disc + " -x /S90/2.mpg > " + track + "\"");
                Assert.Contains("mpeg1video", Tools.Run("ffprobe", "-v error -show_entries stream=codec_name -of csv=p=0 " + track));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void BurnWithNothingListedEndsWithTheBurnersReason()
        {
            FormMain form = FormDriver.Open();
            try
            {
                // Index 1 (SVCD) is chosen with nothing listed, so the burn reaches the burner and
                // ends with its refusal; no image may be written.
                FormDriver.Get<ComboBox>(form, "discKindCombo").SelectedIndex = 1;
                FormDriver.Burn(form, () => FormDriver.DialogTexts.Count > 0 && Idle(form), 120);
                Assert.Contains("The project holds no files.", FormDriver.DialogTexts.Single());
                Assert.False(File.Exists(Path.Combine(folder, "discs", drive + ".iso")));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        /// <summary>
        /// Shared check for a burn refused before it starts: exactly one message containing the
        /// reason, the form idle again, and no subfolder in the test folder, which means neither
        /// folder/discs nor a job folder was created.
        /// </summary>
        private void Refused(FormMain form, string reason)
        {
            FormDriver.Burn(form, () => FormDriver.DialogTexts.Count > 0, 120);
            Assert.Contains(reason, FormDriver.DialogTexts.Single());
            Assert.True(Idle(form));
            Assert.Empty(Directory.GetDirectories(folder));
        }

        [Fact]
        public void BurnOverTheCapacityIsRefused()
        {
            // A single 2800 s video is listed for SVCD, and the test expects the refusal text "do
            // not fit".
            FormMain form = OpenWithVideos(1, 2800);
            try
            {
                Refused(form, "do not fit");
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void BurnOfAVcdOnADvdIsRefused()
        {
            // FOXSDK_MEDIUM_TYPE is set before the form opens, replacing the medium the
            // constructor gave; the VCD burn is then expected to be refused with "does not suit".
            environment.Set("FOXSDK_MEDIUM_TYPE", "3");
            FormMain form = OpenWithVideos(0, 2, 2);
            try
            {
                Refused(form, "does not suit");
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void BurnShowsItsProgressAndLogsTheHelpersMessages()
        {
            FormMain form = OpenWithVideos(1, 2, 2);
            try
            {
                // Each distinct text of the status and file labels is collected, so the asserts
                // only check that a text appeared at some point, not when it appeared.
                var seen = new HashSet<string>();
                int fileBar = 0, totalBar = 0;
                Label status = FormDriver.Get<Label>(form, "statusTextLabel");
                ToolStripStatusLabel files = FormDriver.Get<ToolStripStatusLabel>(form, "fileStatusLabel");
                status.TextChanged += (sender, e) => seen.Add(status.Text);
                files.TextChanged += (sender, e) => seen.Add(files.Text);
                // The bars are read whenever the progress text changes, the last time when the
                // burn's end clears it.
                FormDriver.Get<ToolStripStatusLabel>(form, "progressStatusLabel").TextChanged += (sender, e) =>
                {
                    // Math.Max keeps the highest value seen, so the reset at the burn's end cannot
                    // lower the recorded peak.
                    fileBar = Math.Max(fileBar, FormDriver.Get<ProgressBar>(form, "scanProgressBar").Value);
                    totalBar = Math.Max(totalBar, FormDriver.Get<ProgressBar>(form, "burnProgressBar").Value);
                };
                FormDriver.Burn(form, () => Done(form), 120);
                // Expected at some point: the file count, and then one line for each file in list
                // order.
                Assert.Contains("2 files", seen);
                Assert.Contains("File 1 of 2: a.mp4", seen);
                Assert.Contains("File 2 of 2: b.mp4", seen);
                Assert.Equal(100, fileBar);
                Assert.Equal(100, totalBar);
                // The log is read from the test folder and must mention ffmpeg.
                Assert.Contains("ffmpeg", File.ReadAllText(Path.Combine(folder, "DVDBurner.log")));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void StopEndsARunningConversion()
        {
            FormMain form = OpenWithVideos(0, 2, 2);
            try
            {
                // Burn returns as soon as the progress text contains "/", while the job is still
                // running; the test takes this as a sign that conversion has begun.
                FormDriver.Burn(form, () => FormDriver.Get<ToolStripStatusLabel>(form, "progressStatusLabel").Text.Contains("/"), 120);
                FormDriver.WithDialogs(() =>
                {
                    // Stop is clicked inside WithDialogs so the message that follows is closed and
                    // recorded; the form must be idle again within 30 s.
                    FormDriver.Get<Button>(form, "stopButton").PerformClick();
                    Assert.True(FormDriver.Pump(() => Idle(form), 30));
                });
                // After Stop, the first file's conversion must report error 8 in the only message,
                // and no disc image may exist.
                Assert.Contains("a.mp4 failed (error 8)", FormDriver.DialogTexts.Single());
                Assert.False(File.Exists(Path.Combine(folder, "discs", drive + ".iso")));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }
    }
}
