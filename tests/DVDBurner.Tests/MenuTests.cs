/*
 * Drives the main window to check that the DPI icon pass gives pictures back to menu, toolbar and
 * context items, and that the About handler shows a dialog holding the assembly version. Each test
 * closes the form in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DVDBurner.Tests
{
    public class MenuTests
    {
        [Fact]
        public void IconSizesGiveMenuToolbarAndContextItemsTheirPictures()
        {
            FormMain form = FormDriver.Open();
            try
            {
                string[] names = { "burnItem", "languageItemOne", "aboutItem", "clearLogItem", "toolAddFilesButton", "contextCopyItem" };
                foreach (string name in names)
                {
                    // Every image is cleared first, so the assertion below can only pass if
                    // ApplyIconSizesForDpi set each one again.
                    FormDriver.Get<ToolStripItem>(form, name).Image = null;
                }
                FormDriver.Call(form, "ApplyIconSizesForDpi");
                foreach (string name in names)
                {
                    Assert.NotNull(FormDriver.Get<ToolStripItem>(form, name).Image);
                }
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            FormMain form = FormDriver.Open();
            try
            {
                // Earlier dialog texts are dropped, so Contains can only match what the About
                // handler shows.
                FormDriver.DialogTexts.Clear();
                FormDriver.WithDialogs(() => FormDriver.Call(form, "OnAboutClicked", form, EventArgs.Empty));
                string version = typeof(FormMain).Assembly.GetName().Version.ToString();
                Assert.Contains(FormDriver.DialogTexts, text => text.Contains(version));
            }
            finally
            {
                FormDriver.Close(form);
            }
        }
    }
}
