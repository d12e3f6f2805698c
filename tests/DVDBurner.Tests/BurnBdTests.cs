using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    /// <summary>
    /// Burns of the two Blu-ray kinds, driven through the Burn button: to an image (in the test's
    /// folder, which is also the settings' temporary folder) or to the stand-in drive.
    /// </summary>
    public class BurnBdTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "burnbd-" + Guid.NewGuid().ToString("N"));
        private readonly string tempDir = LicenseManager.Instance().GetTempDir();

        public BurnBdTests()
        {
            Directory.CreateDirectory(folder);
            LicenseManager.Instance().SetTempDir(folder);
        }

        public void Dispose()
        {
            LicenseManager.Instance().SetTempDir(tempDir);
            Directory.Delete(folder, true);
        }

        private static string Swap(string name, string value)
        {
            string old = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            return old;
        }

        private static string Tool(string name, string arguments)
        {
            var info = new ProcessStartInfo(name, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(info))
            {
                process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Opens the window with a kind (combo index) and a tab chosen, the image at folder/out.iso.
        /// </summary>
        private FormMain Open(int kindIndex, int tab)
        {
            FormMain form = FormDriver.Open();
            FormDriver.Get<ComboBox>(form, "burnDriveCombo").SelectedIndex = kindIndex;
            FormDriver.Get<TabControl>(form, "mainTabs").SelectedIndex = tab;
            FormDriver.Get<TextBox>(form, "outputPathBox").Text = Path.Combine(folder, "out.iso");
            return form;
        }

        private void AddClip(FormMain form)
        {
            string clip = Path.Combine(folder, "clip.mp4");
            Tool("ffmpeg", "-y -f lavfi -i testsrc=duration=1:size=320x240:rate=25 -f lavfi -i sine=duration=1 -shortest -c:v mpeg4 -c:a aac " + clip);
            FormDriver.Call(form, "ApplyFileSelection", clip);
            FormDriver.Call(form, "UpdateCapacityInfo");
        }

        /// <summary>
        /// Clicks Burn and waits until the form is idle again; returns the messages shown.
        /// </summary>
        private static List<string> Burn(FormMain form)
        {
            FormDriver.DialogTexts.Clear();
            FormDriver.WithDialogs(() =>
            {
                FormDriver.Get<Button>(form, "burnButton").PerformClick();
                Assert.True(FormDriver.Pump(() => FormDriver.Get<Button>(form, "burnButton").Enabled, 300));
            });
            return FormDriver.DialogTexts;
        }

        /// <summary>
        /// The streams of the image's first clip, BDMV/STREAM/00000.M2TS.
        /// </summary>
        private string StreamsOfImage()
        {
            string image = Path.Combine(folder, "out.iso");
            string clip = Path.Combine(folder, "clip.m2ts");
            Assert.Contains("00000.M2TS", Tool("isoinfo", "-l -i " + image));
            Tool("sh", "-c \"isoinfo -i " + image + " -x '/BDMV/STREAM/00000.M2TS;1' > " + clip + "\"");
            return Tool("ffprobe", "-v error -show_entries stream=codec_type,codec_name -of csv " + clip);
        }

        [Fact]
        public void Bd1080pFromVideoWritesImageWithItsStreams()
        {
            FormMain form = Open(1, 0);
            try
            {
                AddClip(form);
                Assert.Empty(Burn(form));
                string streams = StreamsOfImage();
                Assert.Contains("h264,video", streams);
                Assert.Contains("audio", streams);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void Bd4kFromVideoWritesImageWithItsOwnSplit()
        {
            FormMain form = Open(2, 0);
            try
            {
                AddClip(form);
                Assert.Empty(Burn(form));
                Assert.Contains("hevc,video", StreamsOfImage());
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void BdFromAuthoredFolderWritesImage()
        {
            FormMain form = Open(1, 1);
            try
            {
                string stream = Path.Combine(folder, "disc", "BDMV", "STREAM");
                Directory.CreateDirectory(stream);
                Tool("ffmpeg", "-y -f lavfi -i testsrc=duration=1:size=320x240:rate=25 -c:v mpeg2video -f mpegts " + Path.Combine(stream, "00000.m2ts"));
                FormDriver.Get<TextBox>(form, "optionsTextBox").Text = Path.Combine(folder, "disc", "BDMV");
                Assert.Empty(Burn(form));
                Assert.Contains("mpeg2video,video", StreamsOfImage());
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        /// <summary>
        /// A failed authoring step ends the burn with the helper's text; no image is written.
        /// </summary>
        [Fact]
        public void BdWithNothingListedStopsAtTheAuthoringStep()
        {
            FormMain form = Open(1, 0);
            try
            {
                Assert.Contains("MakeBD: no sources given", Burn(form)[0]);
                Assert.False(File.Exists(Path.Combine(folder, "out.iso")));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        /// <summary>
        /// In drive mode the folder goes to a Blu-ray project of the stand-in drive. AddDirectory
        /// takes only the files matching its pattern, the hidden placeholder "S91", so the project
        /// stays empty and the burn ends with the engine's reason.
        /// </summary>
        [Fact]
        public void BdFolderToDriveEndsWithTheEnginesReason()
        {
            string[] names = { "FOXSDK_DRIVES", "FOXSDK_DEVICE_SEPARATOR", "FOXSDK_MEDIUM_TYPE", "FOXSDK_MEDIUM_STATUS" };
            string[] values = { "Bd" + Guid.NewGuid().ToString("N"), "S89", "18", "0" };
            string bdmv = Path.Combine(folder, "disc", "BDMV");
            Directory.CreateDirectory(bdmv);
            File.WriteAllText(Path.Combine(bdmv, "index.bdmv"), "");
            for (int i = 0; i < names.Length; i++)
            {
                values[i] = Swap(names[i], values[i]);
            }
            FormMain form = Open(3, 1);
            try
            {
                FormDriver.Get<TextBox>(form, "optionsTextBox").Text = bdmv;
                Assert.Contains("The project holds no files.", Burn(form)[0]);
            }
            finally
            {
                FormDriver.Close(form);
                for (int i = 0; i < names.Length; i++)
                {
                    Swap(names[i], values[i]);
                }
            }
        }
    }
}
