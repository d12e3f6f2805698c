using System;
using System.Diagnostics;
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
    public class BurnDvdTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "burndvd-" + Guid.NewGuid().ToString("N"));
        private readonly string tempDir = LicenseManager.Instance().GetTempDir();

        public BurnDvdTests()
        {
            Directory.CreateDirectory(dir);
            LicenseManager.Instance().SetTempDir(dir);
        }

        public void Dispose()
        {
            LicenseManager.Instance().SetTempDir(tempDir);
            Directory.Delete(dir, true);
        }

        private string Run(string tool, string args)
        {
            var info = new ProcessStartInfo(tool, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["VIDEO_FORMAT"] = "PAL";
            using (Process p = Process.Start(info))
            {
                p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000) && p.ExitCode == 0, tool + " " + args);
                return output;
            }
        }

        /// <summary>
        /// Opens the window on a tab, the image at dir/out.iso, clicks Burn and waits until the form
        /// is idle again; returns the messages shown.
        /// </summary>
        private string Burn(int tab, Action<FormMain> prepare)
        {
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.Get<TabControl>(form, "mainTabs").SelectedIndex = tab;
                FormDriver.Get<TextBox>(form, "outputPathBox").Text = Path.Combine(dir, "out.iso");
                prepare(form);
                FormDriver.DialogTexts.Clear();
                FormDriver.WithDialogs(() =>
                {
                    FormDriver.Get<Button>(form, "burnButton").PerformClick();
                    Assert.True(FormDriver.Pump(() => FormDriver.Get<Button>(form, "burnButton").Enabled, 300));
                });
                return string.Join("\n", FormDriver.DialogTexts);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void ListedVideosBecomeADvdImageWithBothTitles()
        {
            Assert.Empty(Burn(0, form =>
            {
                foreach (string name in new[] { "a.mp4", "b.mp4" })
                {
                    Run("ffmpeg", "-y -v error -f lavfi -i testsrc=duration=2:size=320x240:rate=25 -f lavfi -i sine=duration=2 -shortest -c:v mpeg4 -c:a aac " + name);
                    FormDriver.Call(form, "ApplyFileSelection", Path.Combine(dir, name));
                }
                FormDriver.Call(form, "UpdateCapacityInfo");
            }));
            Assert.Contains("VTS_01_1.VOB", Run("isoinfo", "-l -i out.iso"));
            Run("sh", "-c \"isoinfo -i out.iso -x '/VIDEO_TS/VTS_01_1.VOB;1' > t.vob\"");
            string probe = Run("ffprobe", "-v error -select_streams v -count_packets -show_entries stream=codec_name,nb_read_packets -of csv=p=0 t.vob");
            Assert.StartsWith("mpeg2video,", probe);
            // Both 2 s titles (about 50 frames each) are in the titleset.
            Assert.True(int.Parse(probe.Split(',')[1]) > 75, probe);
        }

        private void MakeAuthoredFolder()
        {
            Run("ffmpeg", "-y -v error -f lavfi -i testsrc=duration=1:size=720x576:rate=25 -f lavfi -i sine=duration=1 -target pal-dvd t.mpg");
            Run("dvdauthor", "-o dvd -t t.mpg");
            Run("dvdauthor", "-o dvd -T");
        }

        /// <summary>
        /// Runs a test with one stand-in drive (a blank rewritable DVD) burning into dir/burn.
        /// </summary>
        private void OnDrive(Action<string> test)
        {
            string drive = "Dvd" + Guid.NewGuid().ToString("N");
            string[] names = { "FOXSDK_DRIVES", "FOXSDK_DEVICE_SEPARATOR", "FOXSDK_BURN_DIR", "FOXSDK_MEDIUM_TYPE", "FOXSDK_MEDIUM_STATUS" };
            string[] values = { drive, "S89", Path.Combine(dir, "burn"), "3", "0" };
            for (int i = 0; i < names.Length; i++)
            {
                string old = Environment.GetEnvironmentVariable(names[i]);
                Environment.SetEnvironmentVariable(names[i], values[i]);
                values[i] = old;
            }
            try
            {
                test(drive);
            }
            finally
            {
                for (int i = 0; i < names.Length; i++)
                {
                    Environment.SetEnvironmentVariable(names[i], values[i]);
                }
            }
        }

        [Fact]
        public void AuthoredFolderBecomesADvdImage()
        {
            MakeAuthoredFolder();
            Assert.Empty(Burn(1, form => FormDriver.Get<TextBox>(form, "optionsTextBox").Text = Path.Combine(dir, "dvd")));
            Assert.Contains("VTS_01_1.VOB", Run("isoinfo", "-l -i out.iso"));
        }

        [Fact]
        public void ImageFileIsBurnedToTheDrive()
        {
            OnDrive(drive =>
            {
                File.WriteAllText(Path.Combine(dir, "f.txt"), "disc");
                Run("genisoimage", "-quiet -o in.iso f.txt");
                string shown = Burn(2, form => FormDriver.Get<TextBox>(form, "outputTextBox").Text = Path.Combine(dir, "in.iso"));
                Assert.Contains(LicenseManager.Instance().GetResourceString(StringTable.GetString133()), shown);
                Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "in.iso")), File.ReadAllBytes(Path.Combine(dir, "burn", drive + ".iso")));
            });
        }
    }
}
