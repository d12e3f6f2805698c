using System;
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
    public class BurnBdTests : FolderTests
    {
        public BurnBdTests() : base("burnbd")
        {
        }

        /// <summary>
        /// Opens the window with a kind (combo index) and a tab chosen, the image at folder/out.iso.
        /// </summary>
        private FormMain Open(int kindIndex, int tab)
        {
            FormMain form = FormDriver.Open();
            FormDriver.Get<ComboBox>(form, "discKindCombo").SelectedIndex = kindIndex;
            FormDriver.Get<TabControl>(form, "mainTabs").SelectedIndex = tab;
            FormDriver.Get<TextBox>(form, "outputPathBox").Text = Path.Combine(folder, "out.iso");
            return form;
        }

        private void AddClip(FormMain form)
        {
            string clip = Path.Combine(folder, "clip.mp4");
            Tools.MakeVideo(clip, 1);
            FormDriver.Call(form, "ApplyFileSelection", clip);
            FormDriver.Call(form, "UpdateCapacityInfo");
        }

        /// <summary>
        /// The streams of the image's first clip, BDMV/STREAM/00000.M2TS.
        /// </summary>
        private string StreamsOfImage()
        {
            string image = Path.Combine(folder, "out.iso");
            string clip = Path.Combine(folder, "clip.m2ts");
            Assert.Contains("00000.M2TS", Tools.Run("isoinfo", "-l -i " + image));
            Tools.Run("sh", "-c \"isoinfo -i " + image + " -x '/BDMV/STREAM/00000.M2TS;1' > " + clip + "\"");
            return Tools.Run("ffprobe", "-v error -show_entries stream=codec_type,codec_name -of csv " + clip);
        }

        [Fact]
        public void Bd1080pFromVideoWritesImageWithItsStreams()
        {
            FormMain form = Open(1, 0);
            try
            {
                AddClip(form);
                Assert.Empty(FormDriver.Burn(form));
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
                Assert.Empty(FormDriver.Burn(form));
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
                Tools.Run("ffmpeg", "-y -f lavfi -i testsrc=duration=1:size=320x240:rate=25 -c:v mpeg2video -f mpegts " + Path.Combine(stream, "00000.m2ts"));
                FormDriver.Get<TextBox>(form, "optionsTextBox").Text = Path.Combine(folder, "disc", "BDMV");
                Assert.Empty(FormDriver.Burn(form));
                Assert.Contains("mpeg2video,video", StreamsOfImage());
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        /// <summary>
        /// A failed authoring step ends the burn of either kind (1080p, 4K) with the helper's
        /// text; no image is written.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void BdWithNothingListedStopsAtTheAuthoringStep(int kindIndex)
        {
            FormMain form = Open(kindIndex, 0);
            try
            {
                Assert.Contains("MakeBD: no sources given", FormDriver.Burn(form)[0]);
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
            string bdmv = Path.Combine(folder, "disc", "BDMV");
            Directory.CreateDirectory(bdmv);
            File.WriteAllText(Path.Combine(bdmv, "index.bdmv"), "");
            environment.UseDrive("Bd" + Guid.NewGuid().ToString("N"), "18");
            FormMain form = Open(3, 1);
            try
            {
                FormDriver.Get<TextBox>(form, "optionsTextBox").Text = bdmv;
                Assert.Contains("The project holds no files.", FormDriver.Burn(form)[0]);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }
    }
}
