/*
 * Tests the DVD-Video kind through the window's Burn button in each source mode: listed videos
 * (tab 0), a folder authored with dvdauthor (tab 1) and an existing image written to a drive (tab
 * 2). Each test builds its inputs in the test folder with external tools (ffmpeg, dvdauthor,
 * genisoimage), drives the form through FormDriver, then reads the result back with isoinfo and
 * ffprobe. The Burn helper opens a new form for each call and closes it in finally, so no window
 * state carries from one test to the next.
 */
using System;
using System.IO;
using System.Windows.Forms;
using App;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    /// <summary>
    /// The DVD-Video kind's three source modes, driven through the Burn button; the test's folder
    /// is the settings' temporary folder.
    /// </summary>
    public class BurnDvdTests : FolderTests
    {
        public BurnDvdTests() : base("burndvd")
        {
        }

        /// <summary>
        /// Opens the window on a tab, the image at folder/out.iso, clicks Burn and waits until the
        /// form is idle again; returns the messages shown.
        /// </summary>
        private string Burn(int tab, Action<FormMain> prepare)
        {
            // The form is opened before the try, so a failure in Open leaves nothing to close;
            // after that, the finally block closes the window even when prepare or the burn
            // throws.
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.Get<TabControl>(form, "mainTabs").SelectedIndex = tab;
                FormDriver.Get<TextBox>(form, "outputPathBox").Text = Path.Combine(folder, "out.iso");
                // prepare runs after the tab and output path are set, so it can fill the fields
                // that tab needs; the messages are joined with newlines, so an empty string means
                // no dialog appeared.
                prepare(form);
                return string.Join("\n", FormDriver.Burn(form));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void ListedVideosBecomeADvdImageWithBothTitles()
        {
            // Assert.Empty on the joined text fails if the burn shows any dialog at all.
            Assert.Empty(Burn(0, form =>
            {
                foreach (string name in new[] { "a.mp4", "b.mp4" })
                {
                    Tools.MakeVideo(Path.Combine(folder, name), 2);
                    FormDriver.Call(form, "ApplyFileSelection", Path.Combine(folder, name));
                }
                // UpdateCapacityInfo is called once, after both files are listed.
                FormDriver.Call(form, "UpdateCapacityInfo");
            }));
            // isoinfo runs with the test folder as its working directory, so out.iso and t.vob are
            // paths relative to it; the first titleset's VOB is extracted so it can be probed.
            Assert.Contains("VTS_01_1.VOB", Tools.Run("isoinfo", "-l -i out.iso", folder));
            Tools.Run("sh", "-c \"isoinfo -i out.iso -x '/VIDEO_TS/VTS_01_1.VOB;1' > t.vob\"", folder);
            // With -count_packets and csv=p=0 the output reads "codec,packets", for example
            // "mpeg2video,100"; the second field is the packet count checked below.
            string probe = Tools.Run("ffprobe", "-v error -select_streams v -count_packets -show_entries stream=codec_name,nb_read_packets -of csv=p=0 t.vob", folder);
            Assert.StartsWith("mpeg2video,", probe);
            // Both 2 s titles (about 50 frames each) are in the titleset.
            Assert.True(int.Parse(probe.Split(',')[1]) > 75, probe);
        }

        [Fact]
        public void AssistantInImageModeWritesADvdImageOfTheChosenVideo()
        {
            // The video is made before the form opens, so the assistant's add-files dialog can
            // pick it by its path.
            Tools.MakeVideo(Path.Combine(folder, "a.mp4"), 2);
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.Get<TextBox>(form, "outputPathBox").Text = Path.Combine(folder, "out.iso");
                // DialogTexts is cleared here because FormDriver.Burn, which would clear it, is
                // not used: the assistant button starts the job instead.
                FormDriver.DialogTexts.Clear();
                // The add-files dialog is given the video's path and its Open button is clicked.
                FormDriver.WithDialogs(() =>
                {
                    FormDriver.Get<Button>(form, "assistantButton").PerformClick();
                    // Waits up to 300 s until uiTimer has stopped and Burn is enabled again; the
                    // test treats this as the end of the job the assistant started.
                    Assert.True(FormDriver.Pump(() => !FormDriver.Get<Timer>(form, "uiTimer").Enabled && FormDriver.Get<Button>(form, "burnButton").Enabled, 300));
                }, DialogResult.OK, dialog => FormDriver.ChooseFile(dialog, Path.Combine(folder, "a.mp4")));
                // ChooseFile returns true for the file dialog, so WithDialogs leaves it open and
                // does not record it; any text recorded here came from some other dialog.
                Assert.Empty(FormDriver.DialogTexts);
            }
            finally
            {
                FormDriver.Close(form);
            }
            // The image is listed only after the form has been closed.
            Assert.Contains("VTS_01_1.VOB", Tools.Run("isoinfo", "-l -i out.iso", folder));
        }

        private void MakeAuthoredFolder()
        {
            // Makes a 1 s PAL DVD-target MPEG file with picture and a sine tone, authors it as one
            // title into folder/dvd, then runs dvdauthor -T to write the table of contents; the -T
            // call must follow the title call.
            Tools.Run("ffmpeg", "-y -v error -f lavfi -i testsrc=duration=1:size=720x576:rate=25 -f lavfi -i sine=duration=1 -target pal-dvd t.mpg", folder);
            Tools.Run("dvdauthor", "-o dvd -t t.mpg", folder);
            Tools.Run("dvdauthor", "-o dvd -T", folder);
        }

        [Fact]
        public void AuthoredFolderBecomesADvdImage()
        {
            MakeAuthoredFolder();
            // On tab 1 the authored folder's path goes into optionsTextBox.
            Assert.Empty(Burn(1, form => FormDriver.Get<TextBox>(form, "optionsTextBox").Text = Path.Combine(folder, "dvd")));
            Assert.Contains("VTS_01_1.VOB", Tools.Run("isoinfo", "-l -i out.iso", folder));
        }

        [Fact]
        public void ImageFileIsBurnedToTheDrive()
        {
            // One stand-in drive (a blank rewritable DVD) burning into folder/burn.
            string drive = "Dvd" + Guid.NewGuid().ToString("N");
            // A new GUID-based name gives this test a drive of its own.
            environment.UseDrive(drive, "3");
            // FOXSDK_BURN_DIR sets where the burn is written; the result is read back below as
            // folder/burn/<drive>.iso.
            environment.Set("FOXSDK_BURN_DIR", Path.Combine(folder, "burn"));
            File.WriteAllText(Path.Combine(folder, "f.txt"), "disc");
            // genisoimage builds a small image holding f.txt, which is the source for the burn.
            Tools.Run("genisoimage", "-quiet -o in.iso f.txt", folder);
            string shown = Burn(2, form => FormDriver.Get<TextBox>(form, "outputTextBox").Text = Path.Combine(folder, "in.iso"));
            // The success text is looked up through the same resource call the program uses, so
            // the check does not depend on its wording; the burned bytes must then equal the
            // source image exactly.
            Assert.Contains(LicenseManager.Instance().GetResourceString(StringTable.GetString133()), shown);
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "in.iso")), File.ReadAllBytes(Path.Combine(folder, "burn", drive + ".iso")));
        }
    }
}
