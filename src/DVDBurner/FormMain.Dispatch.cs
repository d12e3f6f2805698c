using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        private async Task<int> RunPhase20Async()
        {
            // DvdHelper is a shared instance, so these handlers stay attached only while
            // RunPhase02Async runs and are detached afterwards so no later Blu-ray job reports to
            // this form.
            DvdHelper.GetInstance().SetMakeBdMessageCallback(menuStateFour);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(scanChecker);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(quaternaryToolItem);
            int num = await RunPhase02Async();
            DvdHelper.GetInstance().SetMakeBdMessageCallback(null);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(null);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(null);
            return num;
        }

        private async Task<int> DispatchByModeAsync()
        {
            // Modes 0, 1 and 2 each map to one step; any other value yields -1, which callers see
            // as a nonzero failure code.
            switch (modeIndex)
            {
                case 0:
                    return await RunPhase04Async();
                case 1:
                    return await RunPhase05Async();
                case 2:
                    return await RunPhase06Async();
                default:
                    return -1;
            }
        }

        private async Task<int> RunPhase06Async()
        {
            string text = outputTextBox.Text;
            int num = await RunTrackAsync(text);
            // Any nonzero code from RunTrackAsync passes through unchanged; 0 means success.
            if (num != 0)
            {
                return num;
            }
            return 0;
        }

        private async Task<int> ApplyPresetsAsync()
        {
            DvdHelper.GetInstance().SetMPlexMessageCallback(menuStateOne);
            DvdHelper.GetInstance().SetMakeDvdMessageCallback(menuStateTwo);
            DvdHelper.GetInstance().SetMakeDvdIsoMessageCallback(menuStateThree);
            DvdHelper.GetInstance().SetMPlexProgressCallback(drivePoller);
            DvdHelper.GetInstance().SetMakeDvdProgressCallback(mediaChecker);
            DvdHelper.GetInstance().SetMakeDvdIsoProgressCallback(verifyChecker);
            DvdHelper.GetInstance().SetMPlexCompleteCallback(primaryToolItem);
            DvdHelper.GetInstance().SetMakeDvdCompleteCallback(secondaryToolItem);
            DvdHelper.GetInstance().SetMakeDvdIsoCompleteCallback(tertiaryToolItem);
            // The DVD message, progress and completion handlers are set before the mux run and all
            // nine are cleared after it; the mux status is kept in num so it survives the
            // clearing.
            int num = await RunMuxAsync();
            DvdHelper.GetInstance().SetMPlexMessageCallback(null);
            DvdHelper.GetInstance().SetMakeDvdMessageCallback(null);
            DvdHelper.GetInstance().SetMakeDvdIsoMessageCallback(null);
            DvdHelper.GetInstance().SetMPlexProgressCallback(null);
            DvdHelper.GetInstance().SetMakeDvdProgressCallback(null);
            DvdHelper.GetInstance().SetMakeDvdIsoProgressCallback(null);
            DvdHelper.GetInstance().SetMPlexCompleteCallback(null);
            DvdHelper.GetInstance().SetMakeDvdCompleteCallback(null);
            DvdHelper.GetInstance().SetMakeDvdIsoCompleteCallback(null);
            return num;
        }

        private async Task<int> RunPhase15Async()
        {
            int num;
            switch (modeIndex)
            {
                case 0:
                    num = await RunPhase16Async();
                    break;
                case 1:
                    num = await RunPhase17Async();
                    break;
                case 2:
                    num = await RunPhase18Async();
                    break;
                default:
                    // An unknown mode returns -1 without touching burnPhase.
                    return -1;
            }
            if (num == 0)
            {
                // The burn state returns to its default only when the chosen step reports 0; a
                // failed step leaves it as it was.
                burnPhase = default(ProductEdition);
            }
            return num;
        }

        private async Task<int> FinalizeModeAsync()
        {
            int num;
            switch (modeIndex)
            {
                case 0:
                    num = await RunPhase24Async();
                    break;
                case 1:
                    num = await RunPhase25Async();
                    break;
                case 2:
                    num = await RunPhase26Async();
                    break;
                default:
                    return -1;
            }
            if (num == 0)
            {
                burnPhase = default(ProductEdition);
            }
            return num;
        }

        private async Task<int> RunPhase26Async()
        {
            // Mode 2 finalizes by running the same step used by RunPhase15Async for that mode.
            return await RunPhase18Async();
        }

        private async Task<int> RunPhase25Async()
        {
            // Mode 1 finalizes by running the same step used by RunPhase15Async for that mode.
            return await RunPhase17Async();
        }

        private async Task<int> RunPhase07Async()
        {
            switch (modeIndex)
            {
                case 0:
                    return await RunPhase08Async();
                case 1:
                    return await RunPhase09Async();
                case 2:
                    return await RunPhase10Async();
                default:
                    return -1;
            }
        }
    }
}
