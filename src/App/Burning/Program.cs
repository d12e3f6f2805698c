/*
 * Sets the application's visual-style and text-rendering defaults, then runs FormMain until that
 * window closes.
 */
using System;
using System.Windows.Forms;

namespace App.Burning
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // This must come before any window is created, because these defaults only apply to
            // controls made afterwards.
            AppSetup.ConfigureApplication();
            Application.Run(new DVDBurner.FormMain());
        }
    }

    static class AppSetup
    {
        public static void ConfigureApplication()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
