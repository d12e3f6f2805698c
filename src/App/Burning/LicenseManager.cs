using System;
using System.IO;
using System.Threading.Tasks;

namespace App.Burning
{
    /// <summary>
    /// The licence state, the settings and the help actions behind LicenseManager.
    /// </summary>
    internal partial class LicenseManager
    {
        private static bool mt;
        private static int mw;
        private static int mx;
        private static int my;
        private static int mz;
        private static int na;
        private static int nb;
        private static int nc;
        private static string nd;
        private static string ne;
        private static string nf;
        private static string ng;
        private static string nh;
        private static string ni;
        private static string nj;
        private static string nk;
        private static LicenseManager ns;
        private static object nt;
        private string mu;
        private string mv;

        private readonly ConfigStore store = new ConfigStore();

        public static int WarningDays = 3;
        public static int StandardEdition = 1;
        public static int ProfessionalEdition = 2;

        // Licence and trial.

        /// <summary>
        /// The folder the licence files are kept in: the settings' folder.
        /// </summary>
        private string agj
        {
            get { return store.Folder + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// What the last online check of the key answered: an activation type, 0 for none.
        /// </summary>
        private int activationType;

        private string nx(string name)
        {
            return GetResourceString(name);
        }

        private string aew(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
        }

        private string abf()
        {
            return agj;
        }

        /// <summary>
        /// Checks the key and serial online; the answer is the activation type.
        /// </summary>
        private async Task nai(string key, string sn)
        {
            string answer = await m.jg(GetCheckAddress() + "?Key=" + Uri.EscapeDataString(key)
                + "&SN=" + Uri.EscapeDataString(sn));
            int.TryParse(answer.Trim(), out activationType);
        }

        private Task nal(string file, string text)
        {
            return Task.Run(() => File.WriteAllText(file, text));
        }

        private string nm()
        {
            return activationType.ToString();
        }

        private string __n078c3b9187bba22ee73714f0()
        {
            return store.Get("StatusMessage", "");
        }

        private string __nebbaeff94ac306615f1cc71a()
        {
            return store.Get("LicenseInfo", "");
        }

        /// <summary>
        /// Once the trial has been seen expired it stays expired, whatever the clock says later.
        /// </summary>
        private bool __n3d83813f5056a2fed5984f66()
        {
            return store.Get("TrialExpired", "False") == "True";
        }

        /// <summary>
        /// The trial start, stored on the first run.
        /// </summary>
        private long __n4fc050ef1d0f70e6d67e7dff()
        {
            long start;
            if (!long.TryParse(store.Get("TrialStart", ""), out start))
            {
                start = q.jz();
                store.Set("TrialStart", start.ToString());
            }
            return start;
        }

        private void __n1bcfb6d09f222b7017c613ae()
        {
            store.Set("TrialExpired", "True");
        }

        /// <summary>
        /// The days of the trial that are left (rounded up), or that it has ended.
        /// </summary>
        public string GetTrialText()
        {
            if (IsTrialExpired())
            {
                return GetResourceString("TrialExpired");
            }
            return string.Format(GetResourceString("TrialDaysLeft"), (GetRemainingTrialDays() + 86399) / 86400);
        }

        /// <summary>
        /// A stored key counts only when it verifies.
        /// </summary>
        private bool of()
        {
            int edition;
            return GetPassword() != "" && KeyVerifier.Verify(GetPassword(), GetReleaseTo(), out edition);
        }

        private bool og()
        {
            return __n30bff196e7dcd18be6333129() != 0;
        }

        private int __n30bff196e7dcd18be6333129()
        {
            return activationType;
        }

        private int oz()
        {
            return int.Parse(store.Get("AspectMode", "0"));
        }

        private int pa()
        {
            return int.Parse(store.Get("PrintType", "0"));
        }

        private string po()
        {
            return GetPassword();
        }

        private string pg()
        {
            return agj;
        }

        private string pm()
        {
            return Environment.MachineName;
        }

        private string pq()
        {
            return DateTime.Now.ToString("yyyyMMdd");
        }

        public string pqju()
        {
            return typeof(LicenseManager).Assembly.GetName().Version.ToString();
        }

        public string __n16de91ec16b843f75f48de99()
        {
            return GetStatusMessage();
        }

        public bool ow()
        {
            return store.Get("TestBurn", "False") == "True";
        }

        public bool ox()
        {
            return store.Get("EjectAfterBurn", "True") == "True";
        }

        public string GetCheckAddress()
        {
            return store.Get("CheckAddress", "http://localhost/check");
        }

        public bool IsTrial()
        {
            return !IsLicensedMode();
        }

        /// <summary>
        /// A stored key that no online check has confirmed yet is checked online.
        /// </summary>
        public bool NeedsOnlineActivation()
        {
            return GetPassword() != "" && !og();
        }

        /// <summary>
        /// The grace period: nc seconds past the end of the trial.
        /// </summary>
        public long GetGraceSecondsLeft()
        {
            long remain = __n4fc050ef1d0f70e6d67e7dff() + na * 24 * 60 * 60 + nc - q.jz();
            return remain < 0 ? 0 : remain;
        }

        public void ShowLicense()
        {
            new DVDBurner.FormRegister().ShowDialog();
        }

        public string GetPassword()
        {
            return store.Get("Password", "");
        }

        public string GetReleaseTo()
        {
            return store.Get("ReleaseTo", "");
        }

        public void SetPassword(string text)
        {
            store.Set("Password", text);
        }

        public void SetReleaseTo(string text)
        {
            store.Set("ReleaseTo", text);
        }

        public void SetLicenseInfo(string text)
        {
            store.Set("LicenseInfo", text);
        }

        public void SetStatusMessage(string text)
        {
            store.Set("StatusMessage", text);
        }

        public void SetEdition(int edition)
        {
            store.Set("Edition", edition.ToString());
        }

        // The main window.

        /// <summary>
        /// The image that image mode writes unless another is chosen: in the settings' folder.
        /// </summary>
        public string GetDefaultOutputPath()
        {
            return Path.Combine(GetTempDir(), "Disc.iso");
        }

        /// <summary>
        /// The listed files' total in MB, handed over by the main window.
        /// </summary>
        public long TotalFileSize;

        public long GetTotalFileSize()
        {
            return TotalFileSize;
        }

        // Help links, about, updates and menu actions. The addresses are the fields set in
        // the constructors: mu the purchase page, mv the update page, nd to nk the help links.

        public void OpenWebsite()
        {
            OpenAddress(nd);
        }

        public void OpenForum()
        {
            OpenAddress(ne);
        }

        public void OpenDocs()
        {
            OpenAddress(nf);
        }

        /// <summary>
        /// The about box: the product's title and the program's version.
        /// </summary>
        public void ShowAbout()
        {
            ShowMessage(GetProductName() + Environment.NewLine + typeof(DVDBurner.FormMain).Assembly.GetName().Version);
        }

        public void OpenDonate()
        {
            OpenAddress(ng);
        }

        public void CheckForUpdates()
        {
            OpenAddress(mv);
        }

        public void OpenContact()
        {
            OpenAddress(nh);
        }

        public void OpenTranslate()
        {
            OpenAddress(ni);
        }

        public void OpenPurchase()
        {
            OpenAddress(mu);
        }

        public void ReportProblem()
        {
            OpenAddress(nj);
        }

        public void OpenSupport()
        {
            OpenAddress(nk);
        }

        /// <summary>
        /// Opens an address with the system's handler; where none takes it, nothing happens.
        /// </summary>
        public void OpenAddress(string address)
        {
            try
            {
                System.Diagnostics.Process.Start(address);
            }
            catch (Exception ex)
            {
            }
        }

        public void RunMenuAction1()
        {
            PromptActivate();
        }

        public void RunMenuAction2()
        {
            PromptPurchase();
        }

        public void RunMenuAction3()
        {
            ShowPromptAsync();
        }

        /// <summary>
        /// The folder the licence files are read from and written to.
        /// </summary>
        public void RunMenuAction4()
        {
            OpenAddress(abf());
        }

        // Settings, kept in the settings store.

        public bool GetRunExplorerAfterBurn()
        {
            return store.Get("RunExplorerAfterBurn", "False") == "True";
        }

        public void SetRunExplorerAfterBurn(bool value)
        {
            store.Set("RunExplorerAfterBurn", value.ToString());
        }

        public bool GetDeleteFilesAfterBurning()
        {
            return store.Get("DeleteFilesAfterBurning", "True") == "True";
        }

        public void SetDeleteFilesAfterBurning(bool value)
        {
            store.Set("DeleteFilesAfterBurning", value.ToString());
        }

        public bool GetDeletePartialFiles()
        {
            return store.Get("DeletePartialFiles", "True") == "True";
        }

        public void SetDeletePartialFiles(bool value)
        {
            store.Set("DeletePartialFiles", value.ToString());
        }

        public int GetDiscTypeIndex()
        {
            return int.Parse(store.Get("DiscTypeIndex", "0"));
        }

        public void SetDiscTypeIndex(int value)
        {
            store.Set("DiscTypeIndex", value.ToString());
        }

        public int GetDiscTitleIndex()
        {
            return int.Parse(store.Get("DiscTitleIndex", "0"));
        }

        public void SetDiscTitleIndex(int value)
        {
            store.Set("DiscTitleIndex", value.ToString());
        }

        public string GetTempDir()
        {
            return store.Get("TempDir", Path.GetTempPath());
        }

        public void SetTempDir(string value)
        {
            store.Set("TempDir", value);
        }

        public bool GetCreateNewFolder()
        {
            return store.Get("CreateNewFolder", "True") == "True";
        }

        public void SetCreateNewFolder(bool value)
        {
            store.Set("CreateNewFolder", value.ToString());
        }

        public bool GetUseFfmpeg()
        {
            return store.Get("UseFfmpeg", "True") == "True";
        }

        public void SetUseFfmpeg(bool value)
        {
            store.Set("UseFfmpeg", value.ToString());
        }
    }
}
