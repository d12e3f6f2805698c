using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// The folder a job works in (the settings' temporary folder, or a new one in it for each
        /// job), and what the job wrote there.
        /// </summary>
        private string jobFolder;

        private readonly List<string> jobFiles = new List<string>();

        /// <summary>
        /// The trial gate and the size and medium checks come first; a refusal is told and nothing
        /// runs. The log is opened for the job, whose messages it keeps until the form closes.
        /// </summary>
        private void StartBurnJob()
        {
            if (ConfirmBlockingIssue())
            {
                return;
            }
            string refusal = null;
            if (IsOverCapacity())
            {
                refusal = "DlgOverCapacity";
            }
            else if (project.Store == ValidationResult.Drive && !CanStartBurn())
            {
                refusal = "DlgWrongMedium";
            }
            if (refusal != null)
            {
                LicenseManager.Instance().ShowMessage(LicenseManager.Instance().GetResourceString(refusal));
                return;
            }
            if (logWriter == null)
            {
                logWriter = File.AppendText(Path.Combine(LicenseManager.Instance().GetTempDir(), "DVDBurner.log"));
                logWriter.AutoFlush = true;
            }
            VideoEditor.GetInstance().SetMessageCallback(editorMessageCallback);
            statusText = StringTable.GetString9();
            LicenseManager settings = LicenseManager.Instance();
            bool newFolder = settings.GetCreateNewFolder();
            jobFolder = newFolder ? Path.Combine(settings.GetTempDir(), DateTime.Now.Ticks.ToString()) : settings.GetTempDir();
            Directory.CreateDirectory(jobFolder);
            jobFiles.Clear();
            if (newFolder)
            {
                // A folder made for the job goes whole, with all the job wrote in it.
                jobFiles.Add(jobFolder);
            }
            SetBusyState(true);
            burnPhase = ProductEdition.Burning;
            StartBurnWorkflow();
        }

        /// <summary>
        /// Deletes what the job wrote in its folder as the settings say: the converted files after
        /// a burn, the partial ones after a failure; a folder made for the job goes with them.
        /// </summary>
        private void CleanJobFolder(int result)
        {
            LicenseManager settings = LicenseManager.Instance();
            if (!(result == 0 ? settings.GetDeleteFilesAfterBurning() : settings.GetDeletePartialFiles()))
            {
                return;
            }
            foreach (string path in jobFiles)
            {
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                else if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
        }

        /// <summary>
        /// Shows the failed step's own text, else the burner's last error, and returns to idle.
        /// </summary>
        private void HandleBurnFailure()
        {
            burnPhase = ProductEdition.Idle;
            ResetProgressDisplay(0);
            SetBusyState(false);
            LicenseManager.Instance().ShowMessage(statusText != StringTable.GetString9() ? statusText : discService.GetLastErrorText());
        }

        private async Task<int> BurnVcdAsync()
        {
            return await DispatchVcdByModeAsync();
        }

        private async Task<int> BurnSvcdAsync()
        {
            return await DispatchSvcdByModeAsync();
        }

        /// <summary>
        /// VCD or SVCD from the listed videos: each is converted into the temporary folder with the
        /// streams chosen in the track picker, the results are added as tracks to a project of the
        /// kind, and the disc is burned; the step ends when the burn does. The converted files are
        /// then deleted as the settings say (after burning, or partial ones after a failure).
        /// </summary>
        private async Task<int> BurnCdFromVideosAsync()
        {
            bool vcd = GetBurnKind() == LicenseType.FileFormat;
            VideoEditor editor = VideoEditor.GetInstance();
            List<string> tracks = new List<string>();
            int result = 0;
            totalFileCount = project.Entries.Count;
            PostFileCount(totalFileCount);
            for (currentFileIndex = 0; result == 0 && currentFileIndex < totalFileCount; currentFileIndex++)
            {
                BurnParameters entry = project.Entries[currentFileIndex];
                string track = Path.Combine(jobFolder, (currentFileIndex + 1) + ".mpg");
                tracks.Add(track);
                jobFiles.Add(track);
                PostStatusMessage(Path.GetFileName(entry.SourcePath));
                IntPtr handle = editor.CreateConverter();
                editor.SetConverterMode(handle, transformMode);
                editor.SetConverterAspectRatio(handle, 4, 3);
                int count = entry.StreamIndexes == null ? 0 : entry.StreamIndexes.Length;
                if (vcd)
                {
                    vcdConverter = handle;
                    result = await editor.ConvertToVcdAsync(handle, entry.SourcePath, AppDefaults.InputIndex, track, entry.StreamIndexes, count, convertProgressCallback, convertStatusCallback);
                }
                else
                {
                    svcdConverter = handle;
                    result = await editor.ConvertToSvcdAsync(handle, entry.SourcePath, AppDefaults.InputIndex, track, entry.StreamIndexes, count, convertProgressCallback, convertStatusCallback);
                }
                vcdConverter = svcdConverter = IntPtr.Zero;
                editor.ReleaseConverter(handle);
                if (result != 0)
                {
                    statusText = string.Format(LicenseManager.Instance().GetResourceString("DlgConvertFailed"), entry.SourcePath, result);
                }
            }
            if (result != 0)
            {
                return result;
            }
            if (!discService.CreateProject(vcd ? LicenseType.de_From_Directory1 : LicenseType.de_From_Directory2))
            {
                return -1;
            }
            tracks.ForEach(pendingPaths.Enqueue);
            ProcessPendingTasks();
            return await AwaitBurnAsync(discService.BurnDisc());
        }

        /// <summary>
        /// The CD kinds hide the folder and image tabs; their modes 1 and 2 are the DVD steps'.
        /// </summary>
        private async Task<int> BurnVcdFromFolderAsync()
        {
            return await BurnSvcdFromFolderResultAsync();
        }

        private async Task<int> BurnSvcdFromVideosAsync()
        {
            return await BurnCdFromVideosAsync();
        }

        private async Task<int> BurnSvcdFromFolderAsync()
        {
            return await BurnDvdFromFolderAsync();
        }

        private async Task<int> BurnSvcdFromImageAsync()
        {
            return await BurnImageFileAsync();
        }

        /// <summary>
        /// Stop: ends the burn and any conversion or helper job that runs; the step then fails (or
        /// the burn ends with its error) and the form returns to idle.
        /// </summary>
        private async void StopBurnJob()
        {
            VideoEditor editor = VideoEditor.GetInstance();
            DvdHelper helper = DvdHelper.GetInstance();
            discService.AbortBurn();
            await Task.WhenAll(editor.StopVcdConvertAsync(vcdConverter), editor.StopSvcdConvertAsync(svcdConverter), editor.StopDvdConvertAsync(dvdSplitter), editor.StopSplitToDvdStreamAsync(dvdSplitter),
                editor.StopSplitToBd1080pStreamAsync(bd1080pSplitter), editor.StopSplitToBd4kStreamAsync(bd4kSplitter), helper.StopMPlexAsync(), helper.StopMakeDvdAsync(), helper.StopMakeDvdIsoAsync(),
                helper.StopMakeBdAsync(), helper.StopBdIsoFromFolderAsync());
        }

        /// <summary>
        /// The burner's progress: bytes written of the image size, on the upper half of the bar.
        /// </summary>
        private void UpdateProcessProgress(object state)
        {
            Reading reading = (Reading)state;
            reading.Done = (long)reading.BytesWritten;
            reading.Total = (long)reading.ImageSize;
            UpdateCopyProgressBars(reading);
        }

        private void ShowFileCount(object state)
        {
            fileStatusLabel.Text = string.Format(LicenseManager.Instance().GetResourceString("FileCountText"), state);
        }

        /// <summary>
        /// Adds the next converted track to the project; the burner scans it, and its scan-done
        /// event (OnVideoScanDone) takes it off the queue and comes back here for the next one.
        /// </summary>
        private void ProcessPendingTasks()
        {
            if (pendingPaths.Count > 0 && !discService.AddFile(pendingPaths.Peek(), Path.GetFileName(pendingPaths.Peek())))
            {
                pendingPaths.Clear();
            }
        }
    }
}
