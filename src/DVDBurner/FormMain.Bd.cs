using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private async Task<int> MakeBd1080pFolderAsync()
        {
            return await MakeBdFolderAsync(false);
        }

        private async Task<int> MakeBd4kFolderAsync()
        {
            return await MakeBdFolderAsync(true);
        }

        private async Task<int> BurnBdFromVideosAsync()
        {
            int result = await MakeBd1080pFolderWithProgressAsync();
            // The write runs only when making the folder returned 0; otherwise that nonzero code
            // is returned as it is.
            return result != 0 ? result : await WriteBdFolderAsync(Path.Combine(GetBdFolder(), "BDMV"));
        }

        private async Task<int> BurnBdFromFolderAsync()
        {
            return await WriteBdFolderAsync(optionsTextBox.Text);
        }

        private async Task<int> BurnBdFromImageAsync()
        {
            return await BurnImageFileAsync();
        }

        /// <summary>
        /// The 4K folder and image paths reuse the plain Blu-ray steps unchanged.
        /// </summary>
        private async Task<int> MakeBd4kFromFolderAsync()
        {
            return await BurnBdFromFolderAsync();
        }

        private async Task<int> MakeBd4kFromImageAsync()
        {
            return await BurnBdFromImageAsync();
        }

        private async Task<int> BurnBd4kFromVideosAsync()
        {
            int result = await MakeBd4kByModeAsync();
            // This writes the same BDMV folder as the 1080p path; only the making step differs.
            return result != 0 ? result : await WriteBdFolderAsync(Path.Combine(GetBdFolder(), "BDMV"));
        }

        private string GetBdFolder()
        {
            return Path.Combine(jobFolder, "BD");
        }

        /// <summary>
        /// Makes the BDMV structure in GetBdFolder from the listed videos: from their stream lists
        /// when every entry can be muxed as it is, otherwise from their Blu-ray streams (4K when
        /// uhd), split into a folder beside it.
        /// </summary>
        private async Task<int> MakeBdFolderAsync(bool uhd)
        {
            VideoEditor editor = VideoEditor.GetInstance();
            // No separator is added, so the stream folder is a sibling such as jobFolder/BDSTREAM,
            // not a folder inside BD.
            string streamFolder = GetBdFolder() + "STREAM";
            // Both folders are recorded before anything is written, so they are listed even when a
            // later step fails.
            jobFiles.Add(streamFolder);
            jobFiles.Add(GetBdFolder());
            List<string> sources = new List<string>();
            bool useFfmpeg = LicenseManager.Instance().GetUseFfmpeg();
            bool direct = useFfmpeg ? AllTracksUseFfmpeg() : AllTracksUseTsMuxer();
            // Streams left by an earlier run are removed so that the listing below holds only this
            // run's files.
            if (Directory.Exists(streamFolder))
            {
                Directory.Delete(streamFolder, true);
            }
            totalFileCount = project.Entries.Count;
            for (currentFileIndex = 0; currentFileIndex < totalFileCount; currentFileIndex++)
            {
                BurnParameters entry = project.Entries[currentFileIndex];
                if (direct)
                {
                    // On this path a meta file per entry is the source, and no splitter is
                    // created.
                    Tuple<string, int> meta = useFfmpeg ? WriteFfmpegMeta(entry) : WriteTsMuxerMeta(entry);
                    if (meta.Item2 != 0)
                    {
                        // The first failing entry ends the job, and currentFileIndex still points
                        // at it.
                        return meta.Item2;
                    }
                    sources.Add(meta.Item1);
                    continue;
                }
                // Each entry gets its own splitter, released before its status is checked, so a
                // failure does not leave it open.
                IntPtr handle = editor.CreateSplitter();
                editor.SetSplitterMode(handle, VideoEditor.ModeLetterbox);
                editor.SetSplitterAspectRatio(handle, 16, 9);
                // Zero-padded names (index 7 gives "007") keep ordinal order equal to list order
                // for up to 1000 entries.
                string name = currentFileIndex.ToString("D3");
                int[] tracks = entry.StreamIndexes;
                // A null track list is passed with a count of 0.
                int count = tracks == null ? 0 : tracks.Length;
                int status;
                if (uhd)
                {
                    // The field keeps the handle while the split runs, and it is not cleared after
                    // release.
                    bd4kSplitter = handle;
                    status = await editor.SplitToBd4kStreamAsync(handle, entry.SourcePath, streamFolder, name, 2, 2, tracks, count, convertProgressCallback, convertStatusCallback);
                }
                else
                {
                    bd1080pSplitter = handle;
                    status = await editor.SplitToBd1080pStreamAsync(handle, entry.SourcePath, streamFolder, name, 2, 2, tracks, count, convertProgressCallback, convertStatusCallback);
                }
                editor.ReleaseSplitter(handle);
                if (status != 0)
                {
                    return status;
                }
            }
            if (!direct)
            {
                // Ordinal sorting of the padded names puts the split streams in entry order.
                sources.AddRange(Directory.GetFiles(streamFolder).OrderBy(path => path, StringComparer.Ordinal));
            }
            int result = await DvdHelper.GetInstance().StartMakeBdAsync(sources.ToArray(), sources.Count, GetBdFolder(), false, false);
            if (result != 0)
            {
                // The helper's error text is fetched only on failure.
                statusText = DvdHelper.GetInstance().GetMakeBdErrorMessage();
            }
            return result;
        }

        /// <summary>
        /// Writes a BDMV folder as the image at outputPathBox in image mode, or burns it as a
        /// Blu-ray project in drive mode (the step ends when the burn does). A failure of the helper
        /// leaves its text in statusText.
        /// </summary>
        private async Task<int> WriteBdFolderAsync(string folder)
        {
            // Image mode writes an ISO file, and every other store burns to the drive.
            if (project.Store == ValidationResult.Image)
            {
                int result = await DvdHelper.GetInstance().StartBdIsoFromFolderAsync(folder, outputPathBox.Text, bdIsoProgressCallback, bdIsoCompleteCallback);
                if (result != 0)
                {
                    statusText = DvdHelper.GetInstance().GetMakeBdErrorMessage();
                }
                return result;
            }
            // && stops at the first false, so when the project cannot be created no directory is
            // added and nothing is burned.
            return await AwaitBurnAsync(discService.CreateProject(GetBurnKind()) && discService.AddDirectory(folder, StringTable.GetString9()) && discService.BurnDisc());
        }
    }
}
