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
        private async void StartBurnWorkflow()
        {
            // Stays -1 when the kind matches no case, so an unhandled kind is treated as a
            // failure.
            int result = -1;
            LicenseType kind = GetBurnKind();
            switch (kind)
            {
                case LicenseType.Trial:
                    result = await RunProbeAsync();
                    break;
                case LicenseType.Basic:
                    result = await RunEncodeAsync();
                    break;
                case LicenseType.Standard:
                    result = await RunPhase07Async();
                    break;
                case LicenseType.Professional:
                    result = await RunPhase15Async();
                    break;
                case LicenseType.Ultimate:
                    result = await FinalizeModeAsync();
                    break;
            }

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
            if (project.Store == ValidationResult.Image && LicenseManager.Instance().GetRunExplorerAfterBurn())
            {
                LicenseManager.Instance().OpenAddress(Path.GetDirectoryName(outputPathBox.Text));
            }
        }

        private async void ConfirmClose()
        {
            // isLogEnabled is cleared before any await, so a second call made while the first is
            // still running returns at once instead of repeating the licence checks.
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

            LicenseManager.Instance().ShowPromptAsync();
            // Online validation runs only when the manager asks for activation; ShowPromptAsync is
            // not awaited, so the prompt may still be open while the key is validated.
            if (!LicenseManager.Instance().NeedsOnlineActivation())
                return;

            await ActivationClient.Instance().ValidateKeyAsync(defaultText);
        }

        private async Task<int> GetDriveStatusAsync()
        {
            switch (modeIndex)
            {
                case 0:
                    return await RunPhase12Async();
                case 1:
                    return await RunPhase13Async();
                case 2:
                    return await RunPhase14Async();
                default:
                    return -1;
            }
        }

        private async Task<int> RunTrackFromControlAsync()
        {
            string text = outputTextBox.Text;
            int result = await RunTrackAsync(text);
            if (result != 0)
                return result;
            return 0;
        }

        private async Task<int> InitialiseDevicesAsync()
        {
            // The three completion callbacks are registered only for the duration of
            // RunPhase01Async and cleared afterwards, so the library holds no reference to them
            // once device setup ends.
            DvdHelper.GetInstance().SetMakeBdMessageCallback(menuStateFour);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(scanChecker);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(quaternaryToolItem);

            int num = await RunPhase01Async();

            DvdHelper.GetInstance().SetMakeBdMessageCallback(null);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(null);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(null);
            return num;
        }

        private async Task<int> RunMediaTypeAsync()
        {
            int result;
            switch (modeIndex)
            {
                case 0:
                    result = await RunPhase20Async();
                    break;
                case 1:
                    result = await RunPhase21Async();
                    break;
                case 2:
                    result = await RunPhase22Async();
                    break;
                default:
                    return -1;
            }

            // burnPhase advances to Complete only on a zero result; an unknown modeIndex returns
            // -1 earlier and leaves it unchanged.
            if (result == 0)
                burnPhase = ProductEdition.Complete;
            return result;
        }

        private async Task<int> RunPhase14ResultAsync()
        {
            return await RunPhase14Async();
        }

        private async Task<int> RunPhase13ResultAsync()
        {
            return await RunPhase13Async();
        }
    }
}
