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

        private string agj
        {
            get { throw new NotImplementedException("[licence]"); }
        }

        private string nx(string name)
        {
            return GetResourceString(name);
        }

        private string aew(string file)
        {
            throw new NotImplementedException("[licence]");
        }

        private string abf()
        {
            throw new NotImplementedException("[licence]");
        }

        private Task nai(string key, string sn)
        {
            throw new NotImplementedException("[licence]");
        }

        private Task nal(string file, string text)
        {
            throw new NotImplementedException("[licence]");
        }

        private string nm()
        {
            throw new NotImplementedException("[licence]");
        }

        private string __n078c3b9187bba22ee73714f0()
        {
            throw new NotImplementedException("[licence]");
        }

        private string __nebbaeff94ac306615f1cc71a()
        {
            throw new NotImplementedException("[licence]");
        }

        private bool __n3d83813f5056a2fed5984f66()
        {
            throw new NotImplementedException("[licence]");
        }

        private long __n4fc050ef1d0f70e6d67e7dff()
        {
            throw new NotImplementedException("[licence]");
        }

        private void __n1bcfb6d09f222b7017c613ae()
        {
            throw new NotImplementedException("[licence]");
        }

        private bool of()
        {
            throw new NotImplementedException("[licence]");
        }

        private bool og()
        {
            throw new NotImplementedException("[licence]");
        }

        private string __nf2b14c641490f85e4b5d80b7()
        {
            throw new NotImplementedException("[licence]");
        }

        private string __n883d1905340555c7ce0468f0()
        {
            throw new NotImplementedException("[licence]");
        }

        private int __n30bff196e7dcd18be6333129()
        {
            throw new NotImplementedException("[licence]");
        }

        private void ol()
        {
            throw new NotImplementedException("[licence]");
        }

        private int oz()
        {
            throw new NotImplementedException("[licence]");
        }

        private int pa()
        {
            throw new NotImplementedException("[licence]");
        }

        private string po()
        {
            throw new NotImplementedException("[licence]");
        }

        private string pg()
        {
            throw new NotImplementedException("[licence]");
        }

        private string pm()
        {
            throw new NotImplementedException("[licence]");
        }

        private string pq()
        {
            throw new NotImplementedException("[licence]");
        }

        public string pqju()
        {
            throw new NotImplementedException("[licence]");
        }

        public string __n16de91ec16b843f75f48de99()
        {
            throw new NotImplementedException("[licence]");
        }

        public bool ow()
        {
            throw new NotImplementedException("[licence]");
        }

        public bool ox()
        {
            throw new NotImplementedException("[licence]");
        }

        public bool IsTrial()
        {
            throw new NotImplementedException("[licence]");
        }

        public bool NeedsOnlineActivation()
        {
            throw new NotImplementedException("[licence]");
        }

        public long GetSecondsLeft()
        {
            throw new NotImplementedException("[licence]");
        }

        public long GetGraceSecondsLeft()
        {
            throw new NotImplementedException("[licence]");
        }

        public void ShowPurchasePage()
        {
            throw new NotImplementedException("[licence]");
        }

        public void RenewLicense()
        {
            throw new NotImplementedException("[licence]");
        }

        public void BuyNow()
        {
            throw new NotImplementedException("[licence]");
        }

        public void ShowLicense()
        {
            throw new NotImplementedException("[licence]");
        }

        public string GetPassword()
        {
            throw new NotImplementedException("[licence]");
        }

        public string GetReleaseTo()
        {
            throw new NotImplementedException("[licence]");
        }

        public void SetPassword(string text)
        {
            throw new NotImplementedException("[licence]");
        }

        public void SetReleaseTo(string text)
        {
            throw new NotImplementedException("[licence]");
        }

        public void SetLicenseInfo(string text)
        {
            throw new NotImplementedException("[licence]");
        }

        public void SetStatusMessage(string text)
        {
            throw new NotImplementedException("[licence]");
        }

        public void SetEdition(int edition)
        {
            throw new NotImplementedException("[licence]");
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

        // Help links, about, updates and menu actions.

        public void OpenWebsite()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenForum()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenDocs()
        {
            throw new NotImplementedException("[menus]");
        }

        public void ShowAbout()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenDonate()
        {
            throw new NotImplementedException("[menus]");
        }

        public void CheckForUpdates()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenContact()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenTranslate()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenPurchase()
        {
            throw new NotImplementedException("[menus]");
        }

        public void ReportProblem()
        {
            throw new NotImplementedException("[menus]");
        }

        public void OpenSupport()
        {
            throw new NotImplementedException("[menus]");
        }

        public void RunMenuAction1()
        {
            throw new NotImplementedException("[menus]");
        }

        public void RunMenuAction2()
        {
            throw new NotImplementedException("[menus]");
        }

        public void RunMenuAction3()
        {
            throw new NotImplementedException("[menus]");
        }

        public void RunMenuAction4()
        {
            throw new NotImplementedException("[menus]");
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
