using System;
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
        /// Splits each listed file into DVD streams in its own folder of the temporary folder
        /// (transform mode from the mode radios, as the CD kinds read them; NTSC at the handle's
        /// 4:3, as VideoEditor's DVD sample passes), then multiplexes and authors them.
        /// </summary>
        private async Task<int> BurnDvdFromVideosAsync()
        {
            VideoEditor editor = VideoEditor.GetInstance();
            int result = 0;
            totalFileCount = project.Entries.Count;
            PostFileCount(totalFileCount);
            for (currentFileIndex = 0; result == 0 && currentFileIndex < totalFileCount; currentFileIndex++)
            {
                BurnParameters entry = project.Entries[currentFileIndex];
                string folder = Path.Combine(jobFolder, currentFileIndex.ToString());
                jobFiles.Add(folder);
                // Streams left by an earlier run would be multiplexed with the new ones.
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
                PostStatusMessage(Path.GetFileName(entry.SourcePath));
                dvdSplitter = editor.CreateSplitter();
                editor.SetSplitterMode(dvdSplitter, transformMode);
                editor.SetSplitterAspectRatio(dvdSplitter, 4, 3);
                result = await editor.SplitToDvdStreamAsync(dvdSplitter, entry.SourcePath, AppDefaults.InputIndex, folder, Path.GetFileNameWithoutExtension(entry.SourcePath), 2, 1, entry.StreamIndexes, entry.StreamIndexes == null ? 0 : entry.StreamIndexes.Length, convertProgressCallback, convertStatusCallback);
                editor.ReleaseSplitter(dvdSplitter);
                dvdSplitter = IntPtr.Zero;
                if (result != 0)
                {
                    statusText = string.Format(LicenseManager.Instance().GetResourceString("DlgConvertFailed"), entry.SourcePath, result);
                }
            }
            return result != 0 ? result : await MuxWithProgressAsync();
        }

        private async Task<int> BurnDvdFromFolderAsync()
        {
            return await WriteDvdFolderAsync(optionsTextBox.Text);
        }

        private async Task<int> BurnDvdFromImageAsync()
        {
            return await BurnImageFileAsync();
        }

        /// <summary>
        /// Multiplexes each file's streams into one title, authors the titles into a DVD-Video
        /// folder, and writes that folder.
        /// </summary>
        private async Task<int> RunMuxAsync()
        {
            DvdHelper helper = DvdHelper.GetInstance();
            string dir = jobFolder;
            string[] titles = new string[project.Entries.Count];
            int result = 0;
            for (int i = 0; result == 0 && i < titles.Length; i++)
            {
                string[] streams = Directory.GetFiles(Path.Combine(dir, i.ToString()));
                titles[i] = Path.Combine(dir, i + ".mpg");
                jobFiles.Add(titles[i]);
                result = await helper.StartMPlexAsync(streams.Length, titles[i], streams, 2);
            }
            if (result != 0)
            {
                statusText = helper.GetMPlexErrorMessage();
                return result;
            }
            string folder = Path.Combine(dir, "DVD");
            jobFiles.Add(folder);
            result = await helper.StartMakeDvdAsync(titles.Length, folder, titles, 2);
            if (result != 0)
            {
                statusText = helper.GetMakeDvdErrorMessage();
                return result;
            }
            return await WriteDvdFolderAsync(folder);
        }

        private async Task<int> BurnIsoFileAsync(string path)
        {
            return await AwaitBurnAsync(discService.BurnIsoFile(path));
        }

        /// <summary>
        /// An authored DVD folder becomes the image at the output path in image mode, or a DVD
        /// project burned to the drive.
        /// </summary>
        private async Task<int> WriteDvdFolderAsync(string folder)
        {
            if (project.Store != ValidationResult.Image)
            {
                return await AwaitBurnAsync(discService.CreateProject(LicenseType.de_From_Directory3) && discService.AddDirectoryContents(folder) && discService.BurnDisc());
            }
            int result = await DvdHelper.GetInstance().StartMakeDvdIsoAsync(folder, outputPathBox.Text);
            if (result != 0)
            {
                statusText = DvdHelper.GetInstance().GetMakeDvdIsoErrorMessage();
            }
            return result;
        }

        /// <summary>
        /// A started burn's step ends when the burn does (HandleBurnDone tells its outcome); a burn
        /// that could not start fails with the engine's text (HandleBurnFailure shows it).
        /// </summary>
        private async Task<int> AwaitBurnAsync(bool started)
        {
            if (!started)
            {
                return -1;
            }
            while (burnPhase == ProductEdition.Burning)
            {
                await Task.Delay(100);
            }
            return 0;
        }
    }
}
