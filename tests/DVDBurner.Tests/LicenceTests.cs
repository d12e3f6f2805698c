/*
 * Checks the trial licence through FormRegister and FormMain: the days left shown for a trial, a
 * typed key that is refused, and an expired trial stopping the Burn click. The tests read and
 * write the state held by the LicenseManager singleton and its ConfigStore, so the expiry test
 * puts TrialStart and TrialExpired back in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void RegisterDialogShowsTheTrialDaysLeft()
        {
            var dialog = new FormRegister();
            try
            {
                dialog.Show();
                FormDriver.Pump(() => false, 1);
                Label usesInfo = FormDriver.Get<Label>(dialog, "UsesInfo");
                // The leading space keeps " 17 days" from matching, since that text contains "7
                // day" but not " 7 day".
                Assert.Contains(" 7 day", usesInfo.Text);
            }
            finally
            {
                dialog.Close();
            }
        }

        [Fact]
        public void TypedKeyIsRefused()
        {
            var dialog = new FormRegister();
            try
            {
                dialog.Show();
                FormDriver.Get<TextBox>(dialog, "RegImageCreatorPassword").Text = "ABCD-1234";
                FormDriver.Get<TextBox>(dialog, "RegReleaseTo").Text = "Someone";
                FormDriver.DialogTexts.Clear();
                // The click handler is invoked directly by reflection; the refusal is matched
                // through the resource lookup, and afterwards neither a key nor a password may be
                // stored.
                FormDriver.WithDialogs(() => FormDriver.Call(dialog, "ReleaseTrialButton_Click", dialog, EventArgs.Empty));
                Assert.Contains(FormDriver.DialogTexts, t => t.Contains(LicenseManager.Instance().GetResourceString(App.StringTable.GetString476())));
                Assert.False(LicenseManager.Instance().HasLicenseKey());
                Assert.Equal("", LicenseManager.Instance().GetPassword());
            }
            finally
            {
                dialog.Close();
            }
        }

        [Fact]
        public void ExpiredTrialStopsTheBurn()
        {
            FormMain form = FormDriver.Open();
            ConfigStore store = FormDriver.Get<ConfigStore>(LicenseManager.Instance(), "store");
            string start = store.Get("TrialStart", "");
            try
            {
                // Sets the trial start 8 days before now, in Unix seconds (8 × 86400 = 691200 s
                // earlier).
                store.Set("TrialStart", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 8 * 86400).ToString());
                FormDriver.DialogTexts.Clear();
                // OnBurnClicked is invoked directly, and any notice it shows is answered No.
                FormDriver.WithDialogs(() => FormDriver.Call(form, "OnBurnClicked", form, EventArgs.Empty), DialogResult.No);
                Assert.Contains(FormDriver.DialogTexts, t => t.Contains(LicenseManager.Instance().GetResourceString(App.StringTable.GetString225())));
                // Once seen expired, a trial start put forward again does not reopen it.
                store.Set("TrialStart", start);
                Assert.True(LicenseManager.Instance().IsTrialExpired());
            }
            finally
            {
                store.Set("TrialStart", start);
                // Both keys are put back so the expired state does not carry over into other tests
                // that share the store.
                store.Set("TrialExpired", "False");
                FormDriver.Close(form);
            }
        }
    }
}
