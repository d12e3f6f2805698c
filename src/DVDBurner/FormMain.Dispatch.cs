/*
 * Runs the burn step that matches the current disc kind and modeIndex, where 0 burns from videos,
 * 1 from a folder and 2 from an image, and returns an int status that callers check against 0. Any
 * modeIndex outside 0–2 yields -1 without running a step. The Blu-ray 4K folder build and the mux
 * run attach handlers to the shared DvdHelper instance first, await the work, then set each
 * handler back to null. The two Blu-ray dispatchers also reset burnPhase after a zero result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Returns the status from MakeBd4kFolderAsync unchanged, after the Blu-ray message,
        /// progress and completion handlers have been cleared.
        /// </summary>
        private async Task<int> MakeBd4kFolderWithProgressAsync()
        {
            // DvdHelper is a shared instance, so these handlers stay attached only while
            // MakeBd4kFolderAsync runs and are detached afterwards so no later Blu-ray job reports to
            // this form.
            DvdHelper.GetInstance().SetMakeBdMessageCallback(makeBdMessageCallback);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(makeBdProgressCallback);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(makeBdCompleteCallback);
            int result = await MakeBd4kFolderAsync();
            DvdHelper.GetInstance().SetMakeBdMessageCallback(null);
            DvdHelper.GetInstance().SetMakeBdProgressCallback(null);
            DvdHelper.GetInstance().SetMakeBdCompleteCallback(null);
            return result;
        }

        /// <summary>
        /// Chooses the VCD step from modeIndex; for example, modeIndex 1 awaits
        /// BurnVcdFromFolderAsync and returns its code as is.
        /// </summary>
        private async Task<int> DispatchVcdByModeAsync()
        {
            switch (modeIndex)
            {
                case 0:
                    return await BurnCdFromVideosAsync();
                case 1:
                    return await BurnVcdFromFolderAsync();
                case 2:
                    return await BurnVcdFromImageAsync();
                default:
                    return -1;
            }
        }

        private async Task<int> BurnVcdFromImageAsync()
        {
            // The output box's text goes to BurnIsoFileAsync as it stands, with no empty check at
            // this point.
            string text = outputTextBox.Text;
            int result = await BurnIsoFileAsync(text);
            // Any nonzero code from BurnIsoFileAsync passes through unchanged; 0 means success.
            if (result != 0)
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Wires nine handlers, a message, progress and completion handler for each of the MPlex,
        /// MakeDvd and MakeDvdIso stages, so every stage RunMuxAsync drives can report to this
        /// form.
        /// </summary>
        private async Task<int> MuxWithProgressAsync()
        {
            DvdHelper.GetInstance().SetMPlexMessageCallback(mplexMessageCallback);
            DvdHelper.GetInstance().SetMakeDvdMessageCallback(makeDvdMessageCallback);
            DvdHelper.GetInstance().SetMakeDvdIsoMessageCallback(makeDvdIsoMessageCallback);
            DvdHelper.GetInstance().SetMPlexProgressCallback(mplexProgressCallback);
            DvdHelper.GetInstance().SetMakeDvdProgressCallback(makeDvdProgressCallback);
            DvdHelper.GetInstance().SetMakeDvdIsoProgressCallback(makeDvdIsoProgressCallback);
            DvdHelper.GetInstance().SetMPlexCompleteCallback(mplexCompleteCallback);
            DvdHelper.GetInstance().SetMakeDvdCompleteCallback(makeDvdCompleteCallback);
            DvdHelper.GetInstance().SetMakeDvdIsoCompleteCallback(makeDvdIsoCompleteCallback);
            // The DVD message, progress and completion handlers are set before the mux run and all
            // nine are cleared after it; the mux status is kept in result so it survives the
            // clearing.
            int result = await RunMuxAsync();
            DvdHelper.GetInstance().SetMPlexMessageCallback(null);
            DvdHelper.GetInstance().SetMakeDvdMessageCallback(null);
            DvdHelper.GetInstance().SetMakeDvdIsoMessageCallback(null);
            DvdHelper.GetInstance().SetMPlexProgressCallback(null);
            DvdHelper.GetInstance().SetMakeDvdProgressCallback(null);
            DvdHelper.GetInstance().SetMakeDvdIsoProgressCallback(null);
            DvdHelper.GetInstance().SetMPlexCompleteCallback(null);
            DvdHelper.GetInstance().SetMakeDvdCompleteCallback(null);
            DvdHelper.GetInstance().SetMakeDvdIsoCompleteCallback(null);
            return result;
        }

        private async Task<int> BurnBdAsync()
        {
            int result;
            // The same 0–2 mode mapping as the VCD and DVD dispatchers, but the result is stored
            // so that it can be checked before returning.
            switch (modeIndex)
            {
                case 0:
                    result = await BurnBdFromVideosAsync();
                    break;
                case 1:
                    result = await BurnBdFromFolderAsync();
                    break;
                case 2:
                    result = await BurnBdFromImageAsync();
                    break;
                default:
                    // Returns at once, so an unknown mode skips the burnPhase reset below and
                    // leaves that field as it was.
                    return -1;
            }
            if (result == 0)
            {
                // Only a zero result resets burnPhase to the default ProductEdition value; a
                // nonzero code returns with burnPhase left unchanged.
                burnPhase = default(ProductEdition);
            }
            return result;
        }

        /// <summary>
        /// Shaped like BurnBdAsync, but mode 0 runs the 4K-specific video step, while modes 1 and 2
        /// go through the wrappers below to the plain Blu-ray steps.
        /// </summary>
        private async Task<int> BurnBd4kAsync()
        {
            int result;
            switch (modeIndex)
            {
                case 0:
                    result = await BurnBd4kFromVideosAsync();
                    break;
                case 1:
                    result = await BurnBd4kFromFolderAsync();
                    break;
                case 2:
                    result = await BurnBd4kFromImageAsync();
                    break;
                default:
                    return -1;
            }
            if (result == 0)
            {
                // As in BurnBdAsync, burnPhase is reset only after a zero result, never for the -1
                // returned on an unknown mode.
                burnPhase = default(ProductEdition);
            }
            return result;
        }

        private async Task<int> BurnBd4kFromImageAsync()
        {
            // Mode 2 of the 4K kind runs the same step as BurnBdAsync does for that mode.
            return await BurnBdFromImageAsync();
        }

        private async Task<int> BurnBd4kFromFolderAsync()
        {
            // Mode 1 of the 4K kind runs the same step as BurnBdAsync does for that mode.
            return await BurnBdFromFolderAsync();
        }

        /// <summary>
        /// Unlike the Blu-ray dispatchers, this one returns each step's code directly and never
        /// touches burnPhase.
        /// </summary>
        private async Task<int> BurnDvdAsync()
        {
            switch (modeIndex)
            {
                case 0:
                    return await BurnDvdFromVideosAsync();
                case 1:
                    return await BurnDvdFromFolderAsync();
                case 2:
                    return await BurnDvdFromImageAsync();
                default:
                    return -1;
            }
        }
    }
}
