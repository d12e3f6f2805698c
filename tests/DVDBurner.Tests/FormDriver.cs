using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Burning;
using DVDBurner;

namespace DVDBurner.Tests
{
    /// <summary>
    /// Opens FormMain as the program does, pumps its messages, and reaches its private members.
    /// Message boxes and dialogs that a job opens are closed by a timer and their texts kept.
    /// </summary>
    internal static class FormDriver
    {
        private static bool configured;

        public static readonly List<string> DialogTexts = new List<string>();

        public static FormMain Open()
        {
            if (!configured)
            {
                AppSetup.ConfigureApplication();
                configured = true;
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
        /// appears, and keeping the texts they show.
        /// </summary>
        public static void WithDialogs(Action action, DialogResult answer = DialogResult.OK)
        {
            var timer = new Timer { Interval = 100 };
            var known = new HashSet<Form>();
            foreach (Form f in Application.OpenForms)
            {
                known.Add(f);
            }
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!known.Contains(f) && f.Modal)
                    {
                        DialogTexts.Add(f.Text + "|" + TextOf(f));
                        f.DialogResult = answer;
                        f.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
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
