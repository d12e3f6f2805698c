using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Burning;
using DVDBurner;
using Xunit;

namespace DVDBurner.Tests
{
    /// <summary>
    /// Opens FormMain as the program does, pumps its messages, and reaches its private members.
    /// Message boxes and dialogs that a job opens are closed by a timer and their texts kept.
    /// </summary>
    internal static class FormDriver
    {
        private static bool configured;

        private static int dialogCallers;

        private static Timer noticeCloser;

        public static readonly List<string> DialogTexts = new List<string>();

        public static FormMain Open()
        {
            if (!configured)
            {
                AppSetup.ConfigureApplication();
                configured = true;
                // Outside WithDialogs, a licence notice (a message box) is answered No.
                noticeCloser = new Timer { Interval = 200 };
                noticeCloser.Tick += (s, e) =>
                {
                    if (dialogCallers == 0)
                    {
                        CloseNew(new HashSet<Form>(), DialogResult.No, f => f.GetType().Name == "MessageBoxForm");
                    }
                };
                noticeCloser.Start();
            }
            var form = new FormMain();
            // The start notice of a trial copy is answered No (no purchase page).
            WithDialogs(() =>
            {
                form.Show();
                Pump(() => false, 2);
            }, DialogResult.No);
            return form;
        }

        /// <summary>
        /// Closes the form, answering No to the close check's notice.
        /// </summary>
        public static void Close(Form form)
        {
            WithDialogs(() =>
            {
                form.Close();
                Pump(() => form.IsDisposed, 5);
            }, DialogResult.No);
        }

        /// <summary>
        /// Clicks Burn and waits until the condition holds (by default: the form is idle again);
        /// returns the messages shown.
        /// </summary>
        public static List<string> Burn(FormMain form, Func<bool> until = null, int seconds = 300)
        {
            DialogTexts.Clear();
            WithDialogs(() =>
            {
                Get<Button>(form, "burnButton").PerformClick();
                Assert.True(Pump(until ?? (() => Get<Button>(form, "burnButton").Enabled), seconds));
            });
            return DialogTexts;
        }

        /// <summary>
        /// Pumps messages until the condition holds or the time is up; returns the condition.
        /// </summary>
        public static bool Pump(Func<bool> until, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Application.DoEvents();
            return until();
        }

        /// <summary>
        /// Runs a call that may open modal windows, closing each (with the given result) as it
        /// appears, and keeping the texts they show. A dialog for which keep returns true is left
        /// open (keep may act on it).
        /// </summary>
        public static void WithDialogs(Action action, DialogResult answer = DialogResult.OK, Func<Form, bool> keep = null)
        {
            var timer = new Timer { Interval = 100 };
            var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            timer.Tick += (s, e) => CloseNew(known, answer, f => keep == null || !keep(f));
            dialogCallers++;
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
                dialogCallers--;
            }
        }

        private static void CloseNew(HashSet<Form> known, DialogResult answer, Func<Form, bool> which)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!known.Contains(f) && f.Modal && which(f))
                {
                    DialogTexts.Add(f.Text + "|" + TextOf(f));
                    f.DialogResult = answer;
                    f.Close();
                }
            }
        }

        private static string TextOf(Control control)
        {
            // Mono's message box draws its text itself and keeps it in a private field.
            FieldInfo message = control.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            string text = message == null ? "" : message.GetValue(control) + " ";
            foreach (Control child in control.Controls)
            {
                text += child.Text + " " + TextOf(child);
            }
            return text;
        }

        /// <summary>
        /// For Mono's file dialog: types the path as the file name and clicks Open; returns false
        /// (close as usual) for any other window.
        /// </summary>
        public static bool ChooseFile(Form dialog, string path)
        {
            Control[] controls = dialog.Controls.Cast<Control>().ToArray();
            ComboBox name = controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            Button open = controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
            if (name == null || open == null)
            {
                return false;
            }
            if (dialog.Visible && name.Text != path)
            {
                name.Text = path;
                open.PerformClick();
            }
            return true;
        }

        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return method.Invoke(target, args);
        }

        public static T Get<T>(object target, string name)
        {
            FieldInfo field = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(target);
        }
    }
}
