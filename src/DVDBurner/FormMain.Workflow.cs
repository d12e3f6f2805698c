/*
 * Runs the disc burn workflow from the main form. StartBurnWorkflow picks one burn routine from
 * the license kind, awaits it, cleans the job folder and then either hands off to failure handling
 * or returns the form to idle. Most routines return an int where 0 means success and any other
 * value means failure, with -1 used for an unknown case. The per-mode dispatchers use modeIndex 0,
 * 1 and 2 to choose between the videos, folder and image sources. ConfirmClose runs the license
 * notices once and may then validate the key online.
 */
using App.Burning;
using App.Sources;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// result starts at -1, so a license kind not covered by the switch runs no burn and goes
        /// down the failure path.
        /// </summary>
        private async void StartBurnWorkflow()
        {
            int result = -1;
            LicenseType kind = GetBurnKind();
            switch (kind)
            {
                case LicenseType.Trial:
                    result = await BurnVcdAsync();
                    break;
                case LicenseType.Basic:
                    result = await BurnSvcdAsync();
                    break;
                case LicenseType.Standard:
                    result = await BurnDvdAsync();
                    break;
                case LicenseType.Professional:
                    result = await BurnBdAsync();
                    break;
                case LicenseType.Ultimate:
                    result = await BurnBd4kAsync();
                    break;
            }

            // This runs before the result is checked, so the job folder is cleaned on both success
            // and failure.
            CleanJobFolder(result);
            if (result != 0)
            {
                HandleBurnFailure();
                return;
            }

            // Reached only when the chosen workflow returned 0; any other result goes through
            // HandleBurnFailure, which returns the window to idle.
            ResetProgressDisplay(-999999);
            SetBusyState(false);
            // Explorer opens only for image output with the setting enabled, and it shows the
            // folder that contains the path in outputPathBox.
            if (project.Store == ValidationResult.Image && LicenseManager.Instance().GetRunExplorerAfterBurn())
            {
                LicenseManager.Instance().OpenAddress(Path.GetDirectoryName(outputPathBox.Text));
            }
        }

        private async void ConfirmClose()
        {
            // isLogEnabled acts as a one-shot guard: it is cleared on the first pass, so any later
            // call returns here at once.
            if (!isLogEnabled)
                return;
            isLogEnabled = false;

            if (!LicenseManager.Instance().HasLicenseKey())
            {
                ShowUnregisteredNotice();
            }
            else
            {
                if (LicenseManager.Instance().IsTrial())
                    SetBusyState(false);
                CheckLicenseWarning();
            }

            // The prompt is not awaited, so the online check below can start before the prompt
            // finishes.
            LicenseManager.Instance().ShowPromptAsync();
            if (!LicenseManager.Instance().NeedsOnlineActivation())
                return;

            await ActivationClient.Instance().ValidateKeyAsync(defaultText);
        }

        private async Task<int> DispatchSvcdByModeAsync()
        {
            // For example, modeIndex 1 burns from a folder, and a value such as 3 returns -1
            // without burning.
            switch (modeIndex)
            {
                case 0:
                    return await BurnSvcdFromVideosAsync();
                case 1:
                    return await BurnSvcdFromFolderAsync();
                case 2:
                    return await BurnSvcdFromImageAsync();
                default:
                    return -1;
            }
        }

        private async Task<int> BurnImageFileAsync()
        {
            string text = outputTextBox.Text;
            int result = await BurnIsoFileAsync(text);
            // Any nonzero code is passed back unchanged, so the result is always the same as the
            // value from BurnIsoFileAsync.
            if (result != 0)
                return result;
            return 0;
        }

        private async Task<int> MakeBd1080pFolderWithProgressAsync()
        {
            // The three completion callbacks are registered only for the duration of
            // MakeBd1080pFolderAsync and cleared afterwards, so the library holds no reference to them
            // once the folder is made.
            DvdHelper.GetInstance().SetMakeBdMessageCallback(makeBdMessageCallback);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(makeBdProgressCallback);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(makeBdCompleteCallback);

            int result = await MakeBd1080pFolderAsync();

            DvdHelper.GetInstance().SetMakeBdMessageCallback(null);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(null);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(null);
            return result;
        }

        private async Task<int> MakeBd4kByModeAsync()
        {
            int result;
            switch (modeIndex)
            {
                case 0:
                    result = await MakeBd4kFolderWithProgressAsync();
                    break;
                case 1:
                    result = await MakeBd4kFromFolderAsync();
                    break;
                case 2:
                    result = await MakeBd4kFromImageAsync();
                    break;
                default:
                    return -1;
            }

            // burnPhase moves to Complete only on success; an unknown mode returns -1 earlier and
            // leaves it unchanged.
            if (result == 0)
                burnPhase = ProductEdition.Complete;
            return result;
        }

        private async Task<int> BurnSvcdFromImageResultAsync()
        {
            // Passes the image-based SVCD burn result straight through.
            return await BurnSvcdFromImageAsync();
        }

        private async Task<int> BurnSvcdFromFolderResultAsync()
        {
            // Passes the folder-based SVCD burn result straight through.
            return await BurnSvcdFromFolderAsync();
        }
    }
}
