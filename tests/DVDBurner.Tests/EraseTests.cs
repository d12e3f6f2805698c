/*
 * Drives the erase dialog, opened from the Tools menu, against a drive set up in the environment,
 * and checks the finished case and the refused case. The Erase helper uses WithDialogs' keep
 * callback to press Erase once inside the dialog, stores in busy whether the dialog showed a
 * running erase just after the click, and returns the recorded dialog texts. Each test instance
 * gets its own EnvironmentScope, which Dispose releases.
 */
using System;
using System.Windows.Forms;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    public class EraseTests : IDisposable
    {
        private readonly EnvironmentScope environment = new EnvironmentScope();

        private bool busy;

        public void Dispose()
        {
            environment.Dispose();
        }

        /// <summary>
        /// Opens the erase dialog from the Tools menu with one stand-in drive holding the given
        /// medium, clicks Erase and waits for the message that ends it; returns the dialogs' texts.
        /// </summary>
        private string Erase(string drive, string mediumType)
        {
            environment.UseDrive(drive, mediumType);
            FormMain form = FormDriver.Open();
            try
            {
                FormDriver.DialogTexts.Clear();
                bool clicked = false;
                FormDriver.WithDialogs(() => FormDriver.Get<ToolStripMenuItem>(form, "eraseItem").PerformClick(), DialogResult.OK, f =>
                {
                    // keep runs on every tick for each new modal window: any window other than the
                    // erase dialog is closed and recorded, and after the click the erase dialog
                    // stays open only until a message has been recorded.
                    if (!(f is FormEraseCDRW) || clicked)
                    {
                        return f is FormEraseCDRW && FormDriver.DialogTexts.Count == 0;
                    }
                    clicked = true;
                    // The click is posted with BeginInvoke so it runs after this tick returns;
                    // busy is read right after it, from the marquee bar and the disabled Cancel
                    // button.
                    f.BeginInvoke(new Action(() =>
                    {
                        FormDriver.Get<Button>(f, "button_Erase").PerformClick();
                        busy = FormDriver.Get<ProgressBar>(f, "progressBar_Erase").Style == ProgressBarStyle.Marquee && !FormDriver.Get<Button>(f, "button_Cancel").Enabled;
                    }));
                    return true;
                });
                return string.Join("\n", FormDriver.DialogTexts);
            }
            finally
            {
                FormDriver.Close(form);
            }
        }

        [Fact]
        public void EraseRunsToTheFinishedMessage()
        {
            string texts = Erase("Rewritable", "3");
            FormEraseCDRW erase = FormEraseCDRW.GetInstance();
            Assert.True(busy);
            Assert.Contains(LicenseManager.Instance().GetResourceString(Res.m_strEraseTitle), texts);
            // Once the finished message has been shown, m_State must be back at Idle and Erase
            // enabled again.
            Assert.Equal(ActivationMode.Idle, FormDriver.Get<ActivationMode>(erase, "m_State"));
            Assert.True(FormDriver.Get<Button>(erase, "button_Erase").Enabled);
        }

        [Fact]
        public void WriteOnceMediumIsRefused()
        {
            string texts = Erase("WriteOnce", "2");
            // On the refused medium, busy stays false and the dialog's state ends at Idle.
            Assert.False(busy);
            Assert.Contains("not rewritable", texts);
            Assert.Equal(ActivationMode.Idle, FormDriver.Get<ActivationMode>(FormEraseCDRW.GetInstance(), "m_State"));
        }
    }
}
