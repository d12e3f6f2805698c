using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    public class BurnBdTests
    {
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

        private static int Run(FormMain form, string step)
        {
            var task = (Task<int>)FormDriver.Call(form, step);
            Assert.True(FormDriver.Pump(() => task.IsCompleted, 300));
            return task.Result;
        }

        /// <summary>
        /// Runs one Blu-ray burn in image mode with the kind at the given image-mode combo index
        /// and the given tab, then checks the image at dir/out.iso.
        /// </summary>
        private static void BurnToImage(int kindIndex, int tab, string step, Action<FormMain, string> setUp, Action<string> check)
        {
            string dir = Path.Combine(Path.GetTempPath(), "bdtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string oldTemp = LicenseManager.Instance().GetTempDir();
            LicenseManager.Instance().SetTempDir(dir);
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.Get<ComboBox>(form, "burnDriveCombo").SelectedIndex = kindIndex;
                FormDriver.Get<TabControl>(form, "mainTabs").SelectedIndex = tab;
                setUp(form, dir);
                string image = Path.Combine(dir, "out.iso");
                FormDriver.Get<TextBox>(form, "outputPathBox").Text = image;
                Assert.True(Run(form, step) == 0, FormDriver.Get<string>(form, "statusText"));
                check(dir);
            }
            finally
            {
                FormDriver.Close(form);
                LicenseManager.Instance().SetTempDir(oldTemp);
                Directory.Delete(dir, true);
            }
        }

        private static void AddClip(FormMain form, string dir)
        {
            string clip = Path.Combine(dir, "clip.mp4");
            Tool("ffmpeg", "-y -f lavfi -i testsrc=duration=1:size=320x240:rate=25 -f lavfi -i sine=duration=1 -shortest -c:v mpeg4 -c:a aac " + clip);
            FormDriver.Call(form, "ApplyFileSelection", clip);
        }

        /// <summary>
        /// The streams of the image's first clip, BDMV/STREAM/00000.M2TS.
        /// </summary>
        private static string StreamsOf(string dir)
        {
            string clip = Path.Combine(dir, "clip.m2ts");
            Assert.Contains("00000.M2TS", Tool("isoinfo", "-l -i " + Path.Combine(dir, "out.iso")));
            Tool("sh", "-c \"isoinfo -i " + Path.Combine(dir, "out.iso") + " -x '/BDMV/STREAM/00000.M2TS;1' > " + clip + "\"");
            return Tool("ffprobe", "-v error -show_entries stream=codec_type,codec_name -of csv " + clip);
        }

        [Fact]
        public void Bd1080pFromVideoWritesImageWithItsStreams()
        {
            BurnToImage(1, 0, "RunPhase15Async", AddClip, dir =>
            {
                string streams = StreamsOf(dir);
                Assert.Contains("h264,video", streams);
                Assert.Contains("audio", streams);
            });
        }

        [Fact]
        public void Bd4kFromVideoWritesImageWithItsOwnSplit()
        {
            BurnToImage(2, 0, "FinalizeModeAsync", AddClip, dir => Assert.Contains("hevc,video", StreamsOf(dir)));
        }

        [Fact]
        public void BdFromAuthoredFolderWritesImage()
        {
            BurnToImage(1, 1, "RunPhase15Async", (form, dir) =>
            {
                string stream = Path.Combine(dir, "disc", "BDMV", "STREAM");
                Directory.CreateDirectory(stream);
                Tool("ffmpeg", "-y -f lavfi -i testsrc=duration=1:size=320x240:rate=25 -c:v mpeg2video -f mpegts " + Path.Combine(stream, "00000.m2ts"));
                FormDriver.Get<TextBox>(form, "optionsTextBox").Text = Path.Combine(dir, "disc", "BDMV");
            }, dir => Assert.Contains("mpeg2video,video", StreamsOf(dir)));
        }

        /// <summary>
        /// A failed authoring step ends the burn with the helper's text; no image is written.
        /// </summary>
        [Fact]
        public void BdWithNothingListedStopsAtTheAuthoringStep()
        {
            string image = Path.Combine(Path.GetTempPath(), "bdtest-" + Guid.NewGuid().ToString("N") + ".iso");
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.Get<ComboBox>(form, "burnDriveCombo").SelectedIndex = 1;
                FormDriver.Get<TextBox>(form, "outputPathBox").Text = image;
                Assert.NotEqual(0, Run(form, "RunPhase15Async"));
                Assert.StartsWith("MakeBD", FormDriver.Get<string>(form, "statusText"));
                Assert.False(File.Exists(image));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        /// <summary>
        /// In drive mode the folder goes to a Blu-ray project of the stand-in drive. AddDirectory
        /// takes only the files matching its pattern, the hidden placeholder "S91", so the project
        /// stays empty and the engine's reason is what the failure path gets.
        /// </summary>
        [Fact]
        public void BdFolderToDriveEndsWithTheEnginesReason()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bdtest-" + Guid.NewGuid().ToString("N"), "BDMV");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "index.bdmv"), "");
            Environment.SetEnvironmentVariable("FOXSDK_DRIVES", "Recorder");
            Environment.SetEnvironmentVariable("FOXSDK_DEVICE_SEPARATOR", "S89");
            Environment.SetEnvironmentVariable("FOXSDK_MEDIUM_TYPE", "18");
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.Get<ComboBox>(form, "burnDriveCombo").SelectedIndex = 3;
                FormDriver.Get<TabControl>(form, "mainTabs").SelectedIndex = 1;
                FormDriver.Get<TextBox>(form, "optionsTextBox").Text = dir;
                Assert.NotEqual(0, Run(form, "RunPhase15Async"));
                Assert.Equal("The project holds no files.", FormDriver.Get<string>(form, "statusText"));
            }
            finally
            {
                FormDriver.Close(form);
                Environment.SetEnvironmentVariable("FOXSDK_DRIVES", null);
                Environment.SetEnvironmentVariable("FOXSDK_DEVICE_SEPARATOR", null);
                Environment.SetEnvironmentVariable("FOXSDK_MEDIUM_TYPE", null);
                Directory.Delete(Path.GetDirectoryName(dir), true);
            }
        }
    }
}
