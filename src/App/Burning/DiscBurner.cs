/*
 * Wraps one burner engine instance for the UI: choosing a drive and speed, building a project from
 * files or folders, burning that project or an ISO image, and inspecting the loaded medium. Most
 * methods pass straight through to BurnerEngine and return its result unchanged. The
 * projectCreated flag records whether this object has created an engine project, so that
 * CreateProject and CloseProject delete that project only once. Burn options come partly from
 * fixed values and partly from LicenseManager, and errors are read back from the engine's last
 * error code.
 */
namespace App.Burning
{

    public class DiscBurner
    {
        /// <summary>
        /// True only after a successful CreateProject, and until CloseProject or the next
        /// CreateProject deletes that project, so DeleteProject is called only when this object has
        /// created a project.
        /// </summary>
        private bool projectCreated = false;
        /// <summary>
        /// Created along with the object; because the field is public, callers may replace it or
        /// set it to null, and Initialize and CountActiveDevices both handle the null case.
        /// </summary>
        public FoxSDK.Burner BurnerEngine = new FoxSDK.Burner();

        /// <summary>
        /// Makes sure there is an engine to attach the event handlers to.
        /// </summary>
        public void Initialize()
        {
            if (BurnerEngine == null)
            {
                BurnerEngine = new FoxSDK.Burner();
            }
        }

        /// <summary>
        /// Deletes the engine's project, if any, and clears the flag so it is not deleted again.
        /// </summary>
        public void CloseProject()
        {
            if (projectCreated)
            {
                BurnerEngine.DeleteProject();
                projectCreated = false;
            }
        }



        /// <summary>
        /// Deletes any project this object created, then creates a project whose type depends on
        /// deType: de_From_Directory1 gives VideoCd, de_From_Directory2 SuperVideoCd,
        /// de_From_Directory3 DvdVideo, and both de_From_Disc and de_From_ISO BluRayVideo.
        /// projectCreated is set only when the engine reports success, so a failed create leaves
        /// the flag false even though the previous project has already been deleted.
        /// </summary>
        public bool CreateProject(LicenseType deType)
        {
            if (projectCreated)
            {
                BurnerEngine.DeleteProject();
                projectCreated = false;
            }
            bool created = true;
            if (deType == LicenseType.de_From_Directory1)
            {
                created = BurnerEngine.CreateProject(FoxSDK.ProjectType.VideoCd);
            }
            else if (deType == LicenseType.de_From_Directory2)
            {
                created = BurnerEngine.CreateProject(FoxSDK.ProjectType.SuperVideoCd);
            }
            else if (deType == LicenseType.de_From_Directory3)
            {
                created = BurnerEngine.CreateProject(FoxSDK.ProjectType.DvdVideo);
            }
            else if (deType == LicenseType.de_From_Disc)
            {
                created = BurnerEngine.CreateProject(FoxSDK.ProjectType.BluRayVideo);
            }
            else if (deType == LicenseType.de_From_ISO)
            {
                created = BurnerEngine.CreateProject(FoxSDK.ProjectType.BluRayVideo);
            }
            else
            {
                // An unknown kind creates nothing.
                created = false;
            }
            if (created)
            {
                projectCreated = true;
            }
            return created;
        }


        /// <summary>
        /// Returns 0 instead of querying the engine when BurnerEngine has been set to null.
        /// </summary>
        public int CountActiveDevices()
        {
            if (BurnerEngine == null)
            {
                return 0;
            }
            return BurnerEngine.GetActiveDevicesCount();
        }


        /// <summary>
        /// Rescans the engine's devices and disables the image device before asking for the list,
        /// so the result reflects that fresh scan.
        /// </summary>
        public string[] ListDevices()
        {
            BurnerEngine.RescanDevices();
            BurnerEngine.ImageDeviceEnabled = false;
            return BurnerEngine.GetDevices(true);
        }


        /// <summary>
        /// The device name is the part of strSelect before the first StringTable.GetString89
        /// separator, so strSelect must contain that separator; otherwise IndexOf returns -1 and
        /// Substring throws. Selecting a device also resets BurnSpeed to that device's maximum, so
        /// SetBurnSpeed has to be called afterwards to choose any other speed.
        /// </summary>
        public void SelectBurnDevice(string strSelect)
        {
            string burnDevice = strSelect.Substring(0, strSelect.IndexOf(StringTable.GetString89()));
            BurnerEngine.BurnDevice = burnDevice;
            int maxBurnSpeed = BurnerEngine.GetMaxBurnSpeed();
            BurnerEngine.BurnSpeed = maxBurnSpeed;
        }


        public string GetBurnDevice()
        {
            return BurnerEngine.BurnDevice;
        }


        public FoxSDK.Speed[] ListBurnSpeeds()
        {
            return BurnerEngine.GetPossibleBurnSpeeds();
        }


        public void SetBurnSpeed(int speed)
        {
            BurnerEngine.BurnSpeed = speed;
        }


        /// <summary>
        /// Adds the file under the fixed disc folder from StringTable.GetString90 with the flag set
        /// to true; AddFileAs differs only in taking the folder from the caller and passing false.
        /// </summary>
        public bool AddFile(string path, string discName)
        {
            return BurnerEngine.AddFile(path, StringTable.GetString90(), discName, true, 0);
        }


        public bool AddFileAs(string path, string discFolder, string discName)
        {
            return BurnerEngine.AddFile(path, discFolder, discName, false, 0);
        }


        /// <summary>
        /// selIndex counts from the engine's first track, so the index passed on is FirstTrackIndex
        /// + selIndex; with FirstTrackIndex 1 and selIndex 2, index 3 is erased.
        /// </summary>
        public bool EraseTrack(int selIndex)
        {
            int firstTrackIndex = BurnerEngine.FirstTrackIndex;
            return BurnerEngine.EraseMpegByIndex(firstTrackIndex + selIndex);
        }

        public bool ClearAllFiles()
        {
            return BurnerEngine.ClearAll();
        }

        /// <summary>
        /// Adds srcPath with files of every attribute, keeping the folder's own name under
        /// discFolder; the third argument is a fixed StringTable value.
        /// </summary>
        public bool AddDirectory(string srcPath, string discFolder)
        {
            return BurnerEngine.AddDir(srcPath, discFolder, StringTable.GetString91(), FoxSDK.FileAttributes.All, true, FoxSDK.SavePathOption.WithFolderName);
        }


        /// <summary>
        /// Builds two source folder paths by formatting srcPath into the StringTable.GetString67
        /// and GetString92 templates, then adds the top-level files of each folder, keeping their
        /// names, into two fixed disc folders; GetFiles without a search option does not walk
        /// subfolders. The results of AddFileAs are not checked, so the method returns true
        /// whenever both folders can be listed, and a missing folder makes GetFiles throw.
        /// </summary>
        public bool AddDirectoryContents(string srcPath)
        {
            string path = string.Format(StringTable.GetString67(), srcPath);
            string secondPath = string.Format(StringTable.GetString92(), srcPath);
            var directoryInfo = new System.IO.DirectoryInfo(path);
            System.IO.FileInfo[] files = directoryInfo.GetFiles();
            foreach (var fileInfo in files)
            {
                string fullName = fileInfo.FullName;
                string name = fileInfo.Name;
                AddFileAs(fullName, StringTable.GetString93(), name);
            }
            var secondDirectory = new System.IO.DirectoryInfo(secondPath);
            System.IO.FileInfo[] secondFiles = secondDirectory.GetFiles();
            foreach (var fileInfo in secondFiles)
            {
                string fullName = fileInfo.FullName;
                string name = fileInfo.Name;
                AddFileAs(fullName, StringTable.GetString94(), name);
            }
            return true;
        }


        /// <summary>
        /// The engine reports a size only after Prepare succeeds; when Prepare fails, this method
        /// returns 0.0.
        /// </summary>
        public double GetPreparedImageSize()
        {
            if (BurnerEngine.Prepare())
            {
                return BurnerEngine.GetImageSize();
            }
            return 0.0d;
        }


        /// <summary>
        /// Sets the engine options before each burn: test burn and eject come from LicenseManager,
        /// and the rest are fixed values, including a 2097152-byte (2 MiB) cache, finalizing the
        /// disc, and underrun protection turned on.
        /// </summary>
        public void ApplyBurnOptions()
        {
            BurnerEngine.Options.TestBurn = LicenseManager.Instance().ow();
            BurnerEngine.Options.EjectAfterBurn = LicenseManager.Instance().ox();
            BurnerEngine.Options.FinalizeDisk = true;
            BurnerEngine.Options.PerformOPC = false;
            BurnerEngine.Options.Joliet = true;
            BurnerEngine.Options.RockRidge = false;
            BurnerEngine.Options.CacheSize = 2097152;
            BurnerEngine.Options.WriteMethod = 0;
            BurnerEngine.Options.UnderrunProtection = true;
            BurnerEngine.Options.AutoErase = false;
        }


        /// <summary>
        /// Options are set before Prepare, and Burn runs only when Prepare returns true, so a false
        /// result can come from either step.
        /// </summary>
        public bool BurnDisc()
        {
            bool result = false;
            ApplyBurnOptions();
            result = BurnerEngine.Prepare();
            if (result)
            {
                result = BurnerEngine.Burn();
            }
            return result;
        }


        public bool AbortBurn()
        {
            return BurnerEngine.Abort();
        }


        /// <summary>
        /// Builds a separate BurnIsoOptions object and passes it directly to BurnISO; its values
        /// match ApplyBurnOptions except for a 4194304-byte (4 MiB) cache, and it sets no Joliet or
        /// RockRidge fields.
        /// </summary>
        public bool BurnIsoFile(string path)
        {
            FoxSDK.BurnIsoOptions burnIsoOptions = new FoxSDK.BurnIsoOptions();
            burnIsoOptions.WriteMethod = 0;
            burnIsoOptions.FinalizeDisk = true;
            burnIsoOptions.TestBurn = LicenseManager.Instance().ow();
            burnIsoOptions.PerformOPC = false;
            burnIsoOptions.CacheSize = 4194304;
            burnIsoOptions.UnderrunProtection = true;
            burnIsoOptions.EjectAfterBurn = LicenseManager.Instance().ox();
            burnIsoOptions.AutoErase = false;
            return BurnerEngine.BurnISO(path, burnIsoOptions);
        }


        /// <summary>
        /// Reads fresh medium info and returns UsedSize as a percentage of Size, rounded up by
        /// Math.Ceiling before the cast to int, which would otherwise truncate the fraction.
        /// </summary>
        public int GetUsedPercent()
        {
            FoxSDK.MediumInfo mediumInfo = BurnerEngine.GetMediumInfo();
            double usedPercent = mediumInfo.UsedSize / mediumInfo.Size * 100.0d;
            return (int)System.Math.Ceiling(usedPercent);
        }


        /// <summary>
        /// A medium counts as writable when its status is 0, or when its status is 2 and its type
        /// code is one of the ten listed codes; every other combination returns false.
        /// </summary>
        public bool IsWritableMedium()
        {
            FoxSDK.MediumInfo mediumInfo = BurnerEngine.GetMediumInfo();
            if (mediumInfo.Status == 0)
            {
                return true;
            }
            if (mediumInfo.Status == (FoxSDK.MediumStatus)2 && (mediumInfo.TypeCode == (FoxSDK.MediumType)3 || mediumInfo.TypeCode == (FoxSDK.MediumType)7 || mediumInfo.TypeCode == (FoxSDK.MediumType)8 || mediumInfo.TypeCode == (FoxSDK.MediumType)9 || mediumInfo.TypeCode == (FoxSDK.MediumType)10 || mediumInfo.TypeCode == (FoxSDK.MediumType)16 || mediumInfo.TypeCode == (FoxSDK.MediumType)14 || mediumInfo.TypeCode == (FoxSDK.MediumType)23 || mediumInfo.TypeCode == (FoxSDK.MediumType)27 || mediumInfo.TypeCode == (FoxSDK.MediumType)19))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Each Is...Medium method queries the engine again and tests the type code against its own
        /// fixed set; here codes 2, 3, 13 and 14 count.
        /// </summary>
        public bool IsDvdMedium()
        {
            FoxSDK.MediumInfo mediumInfo = BurnerEngine.GetMediumInfo();
            if (mediumInfo.TypeCode == (FoxSDK.MediumType)2 || mediumInfo.TypeCode == (FoxSDK.MediumType)3)
            {
                return true;
            }
            if (mediumInfo.TypeCode == (FoxSDK.MediumType)13 || mediumInfo.TypeCode == (FoxSDK.MediumType)14)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Fifteen type codes count here, and several of them (7, 8, 9, 10, 16, 23, 27) also appear
        /// in the status-2 set of IsWritableMedium.
        /// </summary>
        public bool IsCdMedium()
        {
            FoxSDK.MediumInfo mediumInfo = BurnerEngine.GetMediumInfo();
            if (mediumInfo.TypeCode == (FoxSDK.MediumType)5 || mediumInfo.TypeCode == (FoxSDK.MediumType)6 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)7 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)8 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)9 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)10 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)11 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)15 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)16 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)17 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)22 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)23 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)25 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)26 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)27)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Codes 18, 19 and 21 count here; 19 is also in the status-2 set of IsWritableMedium.
        /// </summary>
        public bool IsBdMedium()
        {
            FoxSDK.MediumInfo mediumInfo = BurnerEngine.GetMediumInfo();
            if (mediumInfo.TypeCode == (FoxSDK.MediumType)18 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)19 ||
                mediumInfo.TypeCode == (FoxSDK.MediumType)21)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// A last error of 0 means there is none, and the StringTable.GetString9 value is returned
        /// instead of engine text.
        /// </summary>
        public string GetLastErrorText()
        {
            if (BurnerEngine.GetLastError() != 0)
            {
                return BurnerEngine.GetText(BurnerEngine.GetLastError());
            }
            return StringTable.GetString9();
        }



        /// <summary>
        /// Makes the same check as GetLastErrorText but shows the text in a message box captioned
        /// with the product name, and returns true only when a box was shown.
        /// </summary>
        public bool ShowLastError()
        {
            if (BurnerEngine.GetLastError() != 0)
            {
                string text = BurnerEngine.GetText(BurnerEngine.GetLastError());
                string caption = LicenseManager.Instance().GetProductName();
                System.Windows.Forms.MessageBox.Show(text, caption);
                return true;
            }
            return false;
        }
    }
}
