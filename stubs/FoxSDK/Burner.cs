// Stand-in for the FoxSDK burning SDK (a plain stand-in recorder), written from the program's
// callers (App/Burning/DiscBurner.cs, DVDBurner/FormEraseCDRW.cs, DVDBurner/FormMain*.cs).
// The recorder engine: its events, its drives and their media, and the last error.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FoxSDK
{
    /// <summary>
    /// A stand-in recorder. The drives are named by the environment variable FOXSDK_DRIVES
    /// (separated by ';', none when unset). Every drive starts with the medium described by
    /// FOXSDK_MEDIUM_TYPE (a MediumType code; a rewritable DVD when unset) and
    /// FOXSDK_MEDIUM_STATUS (a MediumStatus code; blank when unset). What a drive's medium holds
    /// is the ISO file named after the drive in the folder FOXSDK_BURN_DIR (by default "FoxSDK"
    /// under the system temp folder). Burns and erases run on a worker thread, which raises
    /// their events.
    /// </summary>
    public partial class Burner
    {
        public delegate void BurnDoneEventHandler(object sender, BurnDoneEventArgs e);
        public delegate void EraseDoneEventHandler(object sender, EraseDoneEventArgs e);
        public delegate void JobDoneEventHandler(object sender, EventArgs e);
        public delegate void ProcessEventHandler(object sender, ProcessEventArgs e);
        public delegate void FinalizeEventHandler(object sender, EventArgs e);
        public delegate void StartVerifyEventHandler(object sender, EventArgs e);
        public delegate void VerifyDoneEventHandler(object sender, VerifyDoneEventArgs e);
        public delegate void VerifyFileEventHandler(object sender, VerifyFileEventArgs e);
        public delegate void VerifyErrorEventHandler(object sender, VerifyErrorEventArgs e);
        public delegate void BurnFileEventHandler(object sender, BurnFileEventArgs e);
        public delegate bool CompareFilesForArrangementHandler(object sender, CompareFilesForArrangementEventArgs e);
        public delegate void AddFileEventHandler(object sender, AddFileEventArgs e);
        public delegate void VideoScannerEventHandler(object sender, VideoScannerEventArgs e);
        public delegate void VideoScanDoneEventHandler(object sender, VideoScanDoneEventArgs e);

        /// <summary>Raised on the worker thread when a burn ends.</summary>
        public event BurnDoneEventHandler BurnDoneEvent;
        /// <summary>Raised on the worker thread when an erase ends.</summary>
        public event EraseDoneEventHandler EraseDoneEvent;
        /// <summary>Raised on the worker thread after BurnDoneEvent.</summary>
        public event JobDoneEventHandler JobDoneEvent;
        /// <summary>Raised on the worker thread each time the written percentage changes.</summary>
        public event ProcessEventHandler ProcessEvent;
        /// <summary>Raised on the worker thread when a burn closes the medium.</summary>
        public event FinalizeEventHandler FinalizeEvent;
        /// <summary>Raised on the worker thread when the data of a file is reached.</summary>
        public event BurnFileEventHandler BurnFileEvent;
        /// <summary>Raised on the caller's thread for each file put into the project.</summary>
        public event AddFileEventHandler AddFileEvent;

        /// <summary>Raised on the caller's thread when a track put into a (S)VCD project is scanned.</summary>
        public event VideoScannerEventHandler VideoScannerEvent;
        public event VideoScanDoneEventHandler VideoScanDoneEvent;

        // The stand-in neither verifies nor arranges files itself, so these are never raised.
#pragma warning disable CS0067
        public event StartVerifyEventHandler StartVerifyEvent;
        public event VerifyDoneEventHandler VerifyDoneEvent;
        public event VerifyFileEventHandler VerifyFileEvent;
        public event VerifyErrorEventHandler VerifyErrorEvent;
        public event CompareFilesForArrangementHandler CompareFilesForArrangementEvent;
#pragma warning restore CS0067

        private const string DeviceDescription = "FoxSDK stand-in recorder";
        private const string ImageDeviceName = "ImageRecorder";

        private const int NoError = 0;
        private const int ErrorNoDevice = 1;
        private const int ErrorNoProject = 2;
        private const int ErrorNoMedium = 3;
        private const int ErrorMediumNotWritable = 4;
        private const int ErrorMediumNotRewritable = 5;
        private const int ErrorImageTooLarge = 6;
        private const int ErrorBusy = 7;
        private const int ErrorFileNotFound = 8;
        private const int ErrorImageTool = 9;
        private const int ErrorBadIndex = 10;
        private const int ErrorNotRunning = 11;
        private const int ErrorBadProjectType = 12;
        private const int ErrorEmptyProject = 13;
        private const int ErrorProjectOpen = 14;

        /// <summary>
        /// Medium of each drive. It is shared by all engines, as the drives are.
        /// </summary>
        private static readonly Dictionary<string, Medium> media = new Dictionary<string, Medium>();

        private string[] drives = new string[0];
        private int lastError = NoError;
        private string lastErrorText = string.Empty;

        public Burner()
        {
            Options = new BurnOptions();
            RescanDevices();
        }

        public BurnOptions Options { get; }

        /// <summary>
        /// The drive that burns, erases and reports its medium: a name as GetDevices(false) gives.
        /// </summary>
        public string BurnDevice { get; set; }

        /// <summary>
        /// Kept only: the stand-in writes as fast as it can.
        /// </summary>
        public int BurnSpeed { get; set; }

        /// <summary>
        /// When set, the drives also include one more stand-in recorder named "ImageRecorder".
        /// </summary>
        public bool ImageDeviceEnabled { get; set; }

        /// <summary>
        /// Reads FOXSDK_DRIVES again.
        /// </summary>
        public void RescanDevices()
        {
            string setting = Environment.GetEnvironmentVariable("FOXSDK_DRIVES") ?? string.Empty;
            drives = setting.Split(';').Select(name => name.Trim()).Where(name => name.Length > 0).Distinct().ToArray();
        }

        /// <summary>
        /// With a description each entry reads "name: FoxSDK stand-in recorder"; the text between
        /// name and description is the setting FOXSDK_DEVICE_SEPARATOR where it is set.
        /// </summary>
        public string[] GetDevices(bool withDescription)
        {
            string separator = Environment.GetEnvironmentVariable("FOXSDK_DEVICE_SEPARATOR") ?? ": ";
            return AllDevices().Select(name => withDescription ? name + separator + DeviceDescription : name).ToArray();
        }

        public int GetActiveDevicesCount()
        {
            return AllDevices().Length;
        }

        /// <summary>
        /// The speeds for the medium in the burn device; none without a medium.
        /// </summary>
        public Speed[] GetPossibleBurnSpeeds()
        {
            return SpeedsOfMedium().Select(factor => new Speed(factor)).ToArray();
        }

        public int GetMaxBurnSpeed()
        {
            return SpeedsOfMedium().DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Without a known burn device, or without a medium, the type is NoMedium, the status
        /// NoMedium and both sizes 0. A medium that is not blank holds the drive's ISO file; when
        /// there is none it counts as full.
        /// </summary>
        public MediumInfo GetMediumInfo()
        {
            string device = BurnDevice;
            if (!IsKnownDevice(device))
            {
                return new MediumInfo(MediumType.NoMedium, MediumStatus.NoMedium, 0, 0);
            }
            Medium medium = MediumOf(device);
            if (!HasMedium(medium))
            {
                return new MediumInfo(medium.Type, MediumStatus.NoMedium, 0, 0);
            }
            double size = CapacityOf(medium.Type);
            double usedSize = 0;
            if (medium.Status != MediumStatus.Empty)
            {
                string image = ImagePath(device);
                usedSize = File.Exists(image) ? new FileInfo(image).Length : size;
            }
            return new MediumInfo(medium.Type, medium.Status, size, usedSize);
        }

        /// <summary>
        /// The code of the last failure; 0 after a call that succeeded.
        /// </summary>
        public int GetLastError()
        {
            return lastError;
        }

        /// <summary>
        /// The text of the last failure for its code; a general text for any other code.
        /// </summary>
        public string GetText(int code)
        {
            if (code == lastError)
            {
                return lastErrorText;
            }
            return code == NoError ? string.Empty : "FoxSDK error " + code + ".";
        }

        private bool Fail(int code, string text)
        {
            lastError = code;
            lastErrorText = text;
            return false;
        }

        private bool Succeed()
        {
            lastError = NoError;
            lastErrorText = string.Empty;
            return true;
        }

        private string[] AllDevices()
        {
            return ImageDeviceEnabled ? drives.Concat(new[] { ImageDeviceName }).ToArray() : drives;
        }

        private bool IsKnownDevice(string device)
        {
            return !string.IsNullOrEmpty(device) && AllDevices().Contains(device);
        }

        private bool CheckDevice()
        {
            if (IsKnownDevice(BurnDevice))
            {
                return true;
            }
            return Fail(ErrorNoDevice, string.IsNullOrEmpty(BurnDevice) ? "No recorder is selected." : "There is no recorder named " + BurnDevice + ".");
        }

        private int[] SpeedsOfMedium()
        {
            if (!IsKnownDevice(BurnDevice))
            {
                return new int[0];
            }
            Medium medium = MediumOf(BurnDevice);
            if (!HasMedium(medium))
            {
                return new int[0];
            }
            switch (KindOf(medium.Type))
            {
                case MediumKind.Cd:
                    return new[] { 4, 8, 16, 24, 32, 48 };
                case MediumKind.Dvd:
                    return new[] { 2, 4, 8, 16 };
                default:
                    return new[] { 2, 4, 6 };
            }
        }

        /// <summary>
        /// The medium of a drive, read from the settings the first time the drive is asked for.
        /// </summary>
        private static Medium MediumOf(string device)
        {
            lock (media)
            {
                Medium medium;
                if (!media.TryGetValue(device, out medium))
                {
                    medium = new Medium();
                    medium.Type = (MediumType)ReadNumber("FOXSDK_MEDIUM_TYPE", (int)MediumType.DvdRewritable3);
                    medium.Status = (MediumStatus)ReadNumber("FOXSDK_MEDIUM_STATUS", (int)MediumStatus.Empty);
                    media.Add(device, medium);
                }
                return medium;
            }
        }

        private static int ReadNumber(string variable, int defaultValue)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(variable), out value) ? value : defaultValue;
        }

        private static bool HasMedium(Medium medium)
        {
            return KindOf(medium.Type) != MediumKind.None && medium.Status != MediumStatus.NoMedium;
        }

        /// <summary>
        /// The kind from the MediumType name; None for NoMedium and unnamed codes.
        /// </summary>
        private static MediumKind KindOf(MediumType type)
        {
            string name = type.ToString();
            if (name.StartsWith("Cd", StringComparison.Ordinal))
            {
                return MediumKind.Cd;
            }
            if (name.StartsWith("Dvd", StringComparison.Ordinal))
            {
                return MediumKind.Dvd;
            }
            if (name.StartsWith("Bd", StringComparison.Ordinal))
            {
                return MediumKind.Bd;
            }
            return MediumKind.None;
        }

        private static bool IsRewritable(MediumType type)
        {
            return type.ToString().Contains("Rewritable");
        }

        /// <summary>
        /// Capacity in bytes: 360000 sectors for a CD, 4.7 GB for a DVD, 25 GB for a BD.
        /// </summary>
        private static long CapacityOf(MediumType type)
        {
            switch (KindOf(type))
            {
                case MediumKind.Cd:
                    return 360000L * 2048;
                case MediumKind.Dvd:
                    return 2295104L * 2048;
                case MediumKind.Bd:
                    return 12219392L * 2048;
                default:
                    return 0;
            }
        }

        private static string BurnFolder()
        {
            string folder = Environment.GetEnvironmentVariable("FOXSDK_BURN_DIR");
            return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "FoxSDK") : folder;
        }

        /// <summary>
        /// The ISO file that holds what is on a drive's medium: the drive's name with characters
        /// that a file name cannot hold (and ':') replaced by '_', then ".iso".
        /// </summary>
        private static string ImagePath(string device)
        {
            char[] name = device.ToCharArray();
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { ':', '\\', '/' }).ToArray();
            for (int i = 0; i < name.Length; i++)
            {
                if (invalid.Contains(name[i]))
                {
                    name[i] = '_';
                }
            }
            return Path.Combine(BurnFolder(), new string(name) + ".iso");
        }

        private enum MediumKind
        {
            None,
            Cd,
            Dvd,
            Bd,
        }

        private class Medium
        {
            public MediumType Type;
            public MediumStatus Status;
        }
    }
}
