/*
 * Checks that the settings dialog, opened from the Tools menu, writes all eight stored values on
 * OK and none on Cancel. ChangeAll changes every field and records what the dialog showed. Stored
 * reads the same eight values back through a newly built LicenseManager, so comparisons come from
 * the store and not from the dialog's instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    public class SettingsTests : FolderTests
    {
        public SettingsTests() : base("settings")
        {
        }

        private static readonly string[] Boxes = { "checkBoxRunExplorerAfterBurn", "checkBoxDeleteFilesAfterBuring", "checkBoxDeletePartialFilesWhenBurningFinished", "checkBoxCreateNewFolderEachTimeWhenBurningFinished", "checkBoxUseFfmpeg" };

        /// <summary>
        /// The eight settings as a fresh LicenseManager reads them from the store.
        /// </summary>
        private static string[] Stored()
        {
            // Passing true lets Activator reach the non-public constructor, giving an object apart
            // from Instance().
            var m = (LicenseManager)Activator.CreateInstance(typeof(LicenseManager), true);
            return new object[] { m.GetRunExplorerAfterBurn(), m.GetDeleteFilesAfterBurning(), m.GetDeletePartialFiles(), m.GetCreateNewFolder(), m.GetUseFfmpeg(), m.GetDiscTypeIndex(), m.GetDiscTitleIndex(), m.GetTempDir() }.Select(v => v.ToString()).ToArray();
        }

        /// <summary>
        /// Opens the settings from the Tools menu, changes every field (the folder through the
        /// browse button) and leaves with the given button; returns the values the dialog showed.
        /// </summary>
        private string[] ChangeAll(string button)
        {
            // A subfolder of folder, which FolderTests stored as the temporary folder, so the new
            // path always differs from the stored one.
            string dir = Directory.CreateDirectory(Path.Combine(folder, "chosen")).FullName;
            string[] shown = null;
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.WithDialogs(() => FormDriver.Get<ToolStripMenuItem>(form, "settingsItem").PerformClick(), DialogResult.OK, f =>
                {
                    var s = f as FormSettings;
                    // shown doubles as a once-only flag: the first FormSettings gets the edits,
                    // and later calls only report whether the form is a settings dialog.
                    if (s == null || shown != null)
                    {
                        return s != null;
                    }
                    shown = new string[0];
                    // BeginInvoke queues the edits on the dialog's message loop, so they run after
                    // this callback has returned.
                    s.BeginInvoke(new Action(() =>
                    {
                        foreach (string name in Boxes)
                        {
                            FormDriver.Get<CheckBox>(s, name).Checked ^= true;
                        }
                        var combos = new[] { FormDriver.Get<ComboBox>(s, "comboBox_DiscType"), FormDriver.Get<ComboBox>(s, "comboBox_DiscTitle") };
                        foreach (ComboBox combo in combos)
                        {
                            // Modulo wraps the last entry to the first, e.g. index 2 of 3 items
                            // becomes 0, so with two or more items the index always changes.
                            combo.SelectedIndex = (combo.SelectedIndex + 1) % combo.Items.Count;
                        }
                        FormDriver.Get<FolderBrowserDialog>(s, "folderBrowserDialog").SelectedPath = dir;
                        FormDriver.Get<Button>(s, "buttonBrowseSaveFolder").PerformClick();
                        // Order is five check boxes, two combo indexes, then the folder text,
                        // matching the order Stored returns.
                        shown = Boxes.Select(name => FormDriver.Get<CheckBox>(s, name).Checked.ToString()).Concat(combos.Select(c => c.SelectedIndex.ToString())).Concat(new[] { FormDriver.Get<TextBox>(s, "textBoxTempDir").Text }).ToArray();
                        FormDriver.Get<Button>(s, button).PerformClick();
                    }));
                    return true;
                });
            }
            finally
            {
                FormDriver.Close(form);
            }
            Assert.Equal(dir, shown[7]);
            return shown;
        }

        [Fact]
        public void OkSavesEveryFieldForTheNextRun()
        {
            string[] before = Stored();
            try
            {
                string[] shown = ChangeAll("btnOk");
                Assert.Equal(shown, Stored());
                // Each of the eight values must differ from before, so no field passes merely by
                // already holding its old value.
                Assert.All(Enumerable.Range(0, 8), i => Assert.NotEqual(before[i], shown[i]));
            }
            finally
            {
                // The other tests run with the settings as they were (Dispose gives the folder back).
                LicenseManager settings = LicenseManager.Instance();
                settings.SetRunExplorerAfterBurn(bool.Parse(before[0]));
                settings.SetDeleteFilesAfterBurning(bool.Parse(before[1]));
                settings.SetDeletePartialFiles(bool.Parse(before[2]));
                settings.SetCreateNewFolder(bool.Parse(before[3]));
                settings.SetUseFfmpeg(bool.Parse(before[4]));
                settings.SetDiscTypeIndex(int.Parse(before[5]));
                settings.SetDiscTitleIndex(int.Parse(before[6]));
            }
        }

        [Fact]
        public void CancelKeepsTheStoredValues()
        {
            string[] before = Stored();
            // The shown values are ignored; the store must still equal what was read before the
            // dialog opened.
            ChangeAll("btnCancel");
            Assert.Equal(before, Stored());
        }
    }
}
