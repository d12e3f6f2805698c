/*
 * Checks FormMain's file list, project and capacity gauge: the start state with and without a
 * drive; the durations and gauge value after videos are added; cut, paste, remove and clear
 * keeping fileListView and the project's entries in the same order; and how the disc kind combo,
 * radioOptionE and the tab change the gauge texts and value. Videos are made in the test folder
 * and listed through ApplyFileSelection followed by UpdateCapacityInfo, and private fields are
 * read through FormDriver.Get.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    public class MainWindowTests : FolderTests
    {
        public MainWindowTests() : base("mainwindow")
        {
        }

        private static T Get<T>(FormMain form, string name)
        {
            return FormDriver.Get<T>(form, name);
        }

        private static string[] Rows(FormMain form)
        {
            // Row texts in display order; Entries returns the project's file names, so equal
            // arrays mean the list and the project agree.
            return Get<ListView>(form, "fileListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private static string[] Entries(FormMain form)
        {
            return Get<EntryList>(form, "project").Entries.Select(e => Path.GetFileName(e.SourcePath)).ToArray();
        }

        /// <summary>
        /// Opens the window and lists videos of the given lengths (seconds) through the code the
        /// add-files dialog runs.
        /// </summary>
        private FormMain OpenWithVideos(params int[] seconds)
        {
            FormMain form = FormDriver.Open();
            for (int i = 0; i < seconds.Length; i++)
            {
                string file = Path.Combine(folder, "v" + i + ".mp4");
                Tools.MakeVideo(file, seconds[i], false);
                FormDriver.Call(form, "ApplyFileSelection", file);
            }
            FormDriver.Call(form, "UpdateCapacityInfo");
            return form;
        }

        [Fact]
        public void StartsInImageModeWithoutDrivesAndInDriveModeWithOne()
        {
            FormMain form = FormDriver.Open();
            try
            {
                // With no drive, the drive combo has one item and the project stores to an image,
                // with the output path box shown and filled with the default path.
                Assert.Single(Get<ComboBox>(form, "comboDrive").Items);
                Assert.Equal(ValidationResult.Image, Get<EntryList>(form, "project").Store);
                Assert.True(Get<TextBox>(form, "outputPathBox").Visible);
                Assert.Equal(LicenseManager.Instance().GetDefaultOutputPath(), Get<TextBox>(form, "outputPathBox").Text);
                Assert.Equal(3, Get<ComboBox>(form, "discKindCombo").Items.Count);
            }
            finally
            {
                FormDriver.Close(form);
            }
            // UseDrive adds a drive before the second window opens; that window's combo then holds
            // two items, and the kind combo offers five kinds instead of three.
            environment.UseDrive("Recorder");
            try
            {
                form = FormDriver.Open();
                Assert.Equal(2, Get<ComboBox>(form, "comboDrive").Items.Count);
                Assert.Equal(ValidationResult.Drive, Get<EntryList>(form, "project").Store);
                Assert.False(Get<TextBox>(form, "outputPathBox").Visible);
                Assert.Equal(5, Get<ComboBox>(form, "discKindCombo").Items.Count);
                Assert.Equal(LicenseType.ISO_UDF, Get<EntryList>(form, "project").EntryKind);
                // With no selection the project has no drive.
                Get<ComboBox>(form, "comboDrive").SelectedIndex = -1;
                Assert.Equal(ValidationResult.Image, Get<EntryList>(form, "project").Store);
                // Selecting index 1 also leaves the store at Image and shows the output path box
                // again.
                Get<ComboBox>(form, "comboDrive").SelectedIndex = 1;
                Assert.Equal(ValidationResult.Image, Get<EntryList>(form, "project").Store);
                Assert.True(Get<TextBox>(form, "outputPathBox").Visible);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void AddListsDurationsAndMovesTheGauge()
        {
            FormMain form = OpenWithVideos(150, 66);
            try
            {
                ListView list = Get<ListView>(form, "fileListView");
                Assert.Equal(new[] { "v0.mp4", "v1.mp4" }, Rows(form));
                // Durations show as m:ss: 150 s is 2:30 and 66 s is 1:06.
                Assert.Equal("2:30", list.Items[0].SubItems[1].Text);
                Assert.Equal("1:06", list.Items[1].SubItems[1].Text);
                // DVD in mode 0: 100 is 120 minutes, so 216 s give 3.
                Assert.Equal(3, Get<LevelGaugeControl>(form, "capacityGauge").Value);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void RemoveClearAndMoveKeepListAndProjectInStep()
        {
            FormMain form = OpenWithVideos(1, 1, 1);
            try
            {
                ListView list = Get<ListView>(form, "fileListView");
                // After v0 is cut, the rows read v1, v0, v2; pasting then puts v0 back first, and
                // the project's entries must match the rows.
                list.Items[0].Selected = true;
                Get<ToolStripMenuItem>(form, "contextCutItem").PerformClick();
                Assert.Equal(new[] { "v1.mp4", "v0.mp4", "v2.mp4" }, Rows(form));
                Get<ToolStripMenuItem>(form, "contextPasteItem").PerformClick();
                Assert.Equal(new[] { "v0.mp4", "v1.mp4", "v2.mp4" }, Entries(form));
                Assert.Equal(Entries(form), Rows(form));
                // The selection is cleared first so that only the middle row, v1, is removed.
                list.SelectedItems.Clear();
                list.Items[1].Selected = true;
                Get<Button>(form, "removeButton").PerformClick();
                Assert.Equal(new[] { "v0.mp4", "v2.mp4" }, Rows(form));
                Assert.Equal(Entries(form), Rows(form));
                // Clear must empty both the list and the project.
                Get<Button>(form, "clearButton").PerformClick();
                Assert.Empty(Rows(form));
                Assert.Empty(Entries(form));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void KindRadiosAndTabChangeGaugeTextsAndControls()
        {
            // A single 216 s video; on the DVD gauge, where 100 is 120 minutes, it gives 216 /
            // 7200 × 100 = 3.
            FormMain form = OpenWithVideos(216);
            try
            {
                LevelGaugeControl gauge = Get<LevelGaugeControl>(form, "capacityGauge");
                string dvd = gauge.MinText;
                Get<ComboBox>(form, "discKindCombo").SelectedIndex = 1;
                Assert.NotEqual(dvd, gauge.MinText);
                Assert.True(Get<RadioButton>(form, "radioOptionC").Visible);
                Assert.False(Get<RadioButton>(form, "burnModeRadioB").Visible);
                // Blu-ray 25 GB in mode 0: 100 is 100 minutes.
                Assert.Equal(3, gauge.Value);
                // With 100 as 100 minutes, 216 s is 3.6, and the gauge shows 3, so the value is
                // not rounded up.
                string single = gauge.MinText, length = gauge.MidText;
                // radioOptionE changes the minimum text and brings the value for the same 216 s
                // down to 1.
                Get<RadioButton>(form, "radioOptionE").PerformClick();
                Assert.NotEqual(single, gauge.MinText);
                Assert.Equal(1, gauge.Value);
                // Tab 2 sets modeIndex to 2, changes the middle text and drops the gauge to 0,
                // even with this video still listed.
                Get<TabControl>(form, "mainTabs").SelectedIndex = 2;
                Assert.NotEqual(length, gauge.MidText);
                Assert.Equal(2, Get<int>(form, "modeIndex"));
                Assert.Equal(0, gauge.Value);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }
    }
}
