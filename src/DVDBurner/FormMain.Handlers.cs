/*
 * Event handlers and helpers for the main burning window. They turn menu, shortcut, radio-button
 * and combo-box actions into calls on the project entry list, the DiscBurner service and the
 * LicenseManager singleton. Radio and combo changes read the media profile or burn kind again and
 * apply it. Track-list edits change project.Entries first, then rebuild the list view and refresh
 * capacity information. Double-clicking a track opens a track-selection dialog and writes its
 * result back into that entry. Two writers turn the streams DvdHelper reports for a source into a
 * descriptor file and return its path with 0, or with -30010 on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

using App;
using App.Burning;

namespace DVDBurner
{
    /// <summary>
    /// Ventana principal de la aplicación.
    /// </summary>
    public partial class FormMain : Form
    {
        #region
        /// <summary>
        /// Starts from StringTable.GetString9(), the same value this class uses elsewhere as the
        /// default or failure text.
        /// </summary>
        private string defaultText = StringTable.GetString9();

        /// <summary>
        /// Native handles for the converters and splitters. Each one starts at IntPtr.Zero.
        /// </summary>
        private IntPtr vcdConverter = IntPtr.Zero;
        private IntPtr svcdConverter = IntPtr.Zero;
        private IntPtr dvdSplitter = IntPtr.Zero;
        private IntPtr bd1080pSplitter = IntPtr.Zero;
        private IntPtr bd4kSplitter = IntPtr.Zero;

        private int defaultSetting = AppDefaults.DefaultSetting;

        /// <summary>
        /// One DiscBurner is shared by drive selection, the erase dialog and form closing. It is
        /// created with the form and handed to the erase dialog as its Device, so both act on the
        /// same service.
        /// </summary>
        private DiscBurner discService = new DiscBurner();

        private Queue<string> pendingPaths = new Queue<string>();

        /// <summary>
        /// Holds the burn entries, whose order matches the rows of fileListView, plus the Store
        /// state that drive selection sets. Every track-list edit goes through this object before
        /// the list view is rebuilt from it.
        /// </summary>
        private EntryList project = new EntryList();
        private List<FileSource> jobs = new List<FileSource>();

        private string statusText = StringTable.GetString9();

        public FormMain()
        {
            InitializeComponent();
            // Each callback field is bound to a Post method right after InitializeComponent, so
            // the form's methods are in place from construction on. The six progress callbacks map
            // to the Post...Progress methods, the six completion/status callbacks to the
            // Post...Reset methods, and the six message callbacks to the Post...Text methods.
            convertProgressCallback = PostBurnProgress;
            mplexProgressCallback = PostVerifyProgress;
            makeDvdProgressCallback = PostScanProgress;
            makeDvdIsoProgressCallback = PostEraseProgress;
            makeBdProgressCallback = PostFinalizeProgress;
            bdIsoProgressCallback = PostImageProgress;
            convertStatusCallback = PostCopyReset;
            mplexCompleteCallback = PostVerifyReset;
            makeDvdCompleteCallback = PostScanReset;
            makeDvdIsoCompleteCallback = PostEraseReset;
            makeBdCompleteCallback = PostFinalizeReset;
            bdIsoCompleteCallback = PostImageReset;
            editorMessageCallback = PostErrorText;
            mplexMessageCallback = PostWarningText;
            makeDvdMessageCallback = PostInfoText;
            makeDvdIsoMessageCallback = PostDetailText;
            makeBdMessageCallback = PostNoticeText;
            bdIsoMessageCallback = PostHintText;
        }
        #endregion

        #region Textos de capacidad
        /// <summary>
        /// Builds the capacity text for the current media profile. It picks that profile's pair of
        /// resource strings, fills in either the time form or the size form depending on modeIndex,
        /// then wraps the result in the GetString207 resource format. For a profile the switch does
        /// not list, summary keeps its GetString9 start value and only the wrapper is formatted.
        /// </summary>
        private string BuildSummaryText()
        {
            LicenseManager manager = LicenseManager.Instance();
            string summary = StringTable.GetString9();
            string unit = manager.GetResourceString(StringTable.GetString165());

            // With modeIndex 0, withTime is filled with the minutes and the unit through
            // GetString170. Any other mode fills withoutTime with the size text the caller already
            // formatted.
            string SimpleText(string withTime, string withoutTime, int minutes, string sizeText)
            {
                if (modeIndex == 0)
                {
                    return string.Format(withTime, string.Format(StringTable.GetString170(), minutes, unit));
                }
                return string.Format(withoutTime, sizeText);
            }

            // Unlike SimpleText, the time form takes two arguments: the size text as {0} and the
            // time text as {1}. Both forms share the size text built from gigabytes through
            // GetString180.
            string BluRayText(string withTime, string withoutTime, int minutes, double gigabytes)
            {
                string sizeText = string.Format(StringTable.GetString180(), gigabytes);
                if (modeIndex == 0)
                {
                    string timeText = string.Format(StringTable.GetString170(), minutes, unit);
                    return string.Format(withTime, sizeText, timeText);
                }
                return string.Format(withoutTime, sizeText);
            }

            // Worked case: with the Dvd profile and modeIndex 0, the result is GetString178 filled
            // with GetString170(120, unit). With another mode it is GetString179 filled with
            // GetString180(4.376953125). The two CD profiles differ only in minutes (60 vs 40) and
            // share the 700 size argument. Each compact Blu-ray profile reuses the gigabyte value
            // of its full-size match but passes fewer minutes (43, 86, 172 against 100, 200, 400).
            switch (GetMediaProfile())
            {
                case ErrorCode.CdStandard:
                    summary = SimpleText(manager.GetResourceString(StringTable.GetString168()),
                        manager.GetResourceString(StringTable.GetString169()),
                        60, string.Format(StringTable.GetString171(), 700));
                    break;

                case ErrorCode.CdShort:
                    summary = SimpleText(manager.GetResourceString(StringTable.GetString174()),
                        manager.GetResourceString(StringTable.GetString175()),
                        40, string.Format(StringTable.GetString171(), 700));
                    break;

                case ErrorCode.Dvd:
                    summary = SimpleText(manager.GetResourceString(StringTable.GetString178()),
                        manager.GetResourceString(StringTable.GetString179()),
                        120, string.Format(StringTable.GetString180(), 4.376953125));
                    break;

                case ErrorCode.BluRay25:
                    summary = BluRayText(manager.GetResourceString(StringTable.GetString183()),
                        manager.GetResourceString(StringTable.GetString184()),
                        100, 23.2822265625);
                    break;

                case ErrorCode.BluRay50:
                    summary = BluRayText(manager.GetResourceString(StringTable.GetString188()),
                        manager.GetResourceString(StringTable.GetString189()),
                        200, 46.5654296875);
                    break;

                case ErrorCode.BluRay100:
                    summary = BluRayText(manager.GetResourceString(StringTable.GetString192()),
                        manager.GetResourceString(StringTable.GetString193()),
                        400, 93.1318359375);
                    break;

                case ErrorCode.BluRay25Compact:
                    summary = BluRayText(manager.GetResourceString(StringTable.GetString194()),
                        manager.GetResourceString(StringTable.GetString195()),
                        43, 23.2822265625);
                    break;

                case ErrorCode.BluRay50Compact:
                    summary = BluRayText(manager.GetResourceString(StringTable.GetString196()),
                        manager.GetResourceString(StringTable.GetString197()),
                        86, 46.5654296875);
                    break;

                case ErrorCode.BluRay100Compact:
                    summary = BluRayText(manager.GetResourceString(StringTable.GetString198()),
                        manager.GetResourceString(StringTable.GetString199()),
                        172, 93.1318359375);
                    break;
            }
            return string.Format(manager.GetResourceString(StringTable.GetString207()), summary);
        }

        /// <summary>
        /// Maps the profile to one of three headers, one per family: both CD profiles share one,
        /// DVD has its own, and all six Blu-ray profiles share the third. The header is then
        /// wrapped in the GetString211 resource format. An unlisted profile leaves the GetString9
        /// value in place.
        /// </summary>
        private string BuildHeaderText()
        {
            string header = StringTable.GetString9();
            switch (GetMediaProfile())
            {
                case ErrorCode.CdStandard:
                case ErrorCode.CdShort:
                    header = StringTable.GetString208();
                    break;

                case ErrorCode.Dvd:
                    header = StringTable.GetString209();
                    break;

                case ErrorCode.BluRay25:
                case ErrorCode.BluRay50:
                case ErrorCode.BluRay100:
                case ErrorCode.BluRay25Compact:
                case ErrorCode.BluRay50Compact:
                case ErrorCode.BluRay100Compact:
                    header = StringTable.GetString210();
                    break;
            }
            return string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString211()), header);
        }

        /// <summary>
        /// Each label helper passes text as {0} and value as {1} to a StringTable pattern.
        /// FormatSizeLabel and FormatFrameLabel share GetString214, so they give identical output
        /// for identical arguments.
        /// </summary>
        public string FormatDurationLabel(string text, int value)
        {
            return string.Format(StringTable.GetString213(), text, value);
        }

        public string FormatSizeLabel(string text, int value)
        {
            return string.Format(StringTable.GetString214(), text, value);
        }

        public string FormatCountLabel(string text, int value)
        {
            return string.Format(StringTable.GetString215(), text, value);
        }

        public string FormatRatioLabel(string text, int value)
        {
            return string.Format(StringTable.GetString216(), text, value);
        }

        public string FormatFrameLabel(string text, int value)
        {
            return string.Format(StringTable.GetString214(), text, value);
        }

        public string FormatBitrateLabel(string text, int value)
        {
            return string.Format(StringTable.GetString217(), text, value);
        }
        #endregion

        #region Eventos del formulario
        /// <summary>
        /// The writer is flushed before it is closed so buffered lines reach the file. It is then
        /// set to null so this block runs only once even if the event fires again. The disc project
        /// is closed after the log in every case.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            if (logWriter != null)
            {
                logWriter.Flush();
                logWriter.Close();
                logWriter = null;
            }
            discService.CloseProject();
        }
        #endregion

        #region Cambio de Selección Radio
        /// <summary>
        /// Both burn-mode buttons are set explicitly so exactly one stays checked. The media
        /// profile is then read again and applied, so the form reflects the new mode at once.
        /// </summary>
        private void OnSingleOptionChecked(object sender, EventArgs e)
        {
            burnModeRadioB.Checked = true;
            burnModeRadioA.Checked = false;
            ErrorCode profile = GetMediaProfile();
            ApplyMediaProfile(profile);
        }

        /// <summary>
        /// Mirror of OnSingleOptionChecked with burnModeRadioA checked instead of B.
        /// </summary>
        private void OnDualOptionChecked(object sender, EventArgs e)
        {
            burnModeRadioB.Checked = false;
            burnModeRadioA.Checked = true;
            ErrorCode profile = GetMediaProfile();
            ApplyMediaProfile(profile);
        }

        private void OnOptionCChecked(object sender, EventArgs e)
        {
            // Each of these handlers checks exactly one of C, D and E before the profile is
            // applied again.
            radioOptionC.Checked = true;
            radioOptionE.Checked = false;
            radioOptionD.Checked = false;
            ErrorCode profile = GetMediaProfile();
            ApplyMediaProfile(profile);
        }

        private void OnOptionEChecked(object sender, EventArgs e)
        {
            radioOptionC.Checked = false;
            radioOptionE.Checked = true;
            radioOptionD.Checked = false;
            ErrorCode profile = GetMediaProfile();
            ApplyMediaProfile(profile);
        }

        private void OnOptionDChecked(object sender, EventArgs e)
        {
            radioOptionC.Checked = false;
            radioOptionE.Checked = false;
            radioOptionD.Checked = true;
            ErrorCode profile = GetMediaProfile();
            ApplyMediaProfile(profile);
        }

        /// <summary>
        /// A disc-kind change goes through GetBurnKind and ApplyBurnKind, the burn-kind counterpart
        /// of the profile handlers above.
        /// </summary>
        private void OnDiscKindChanged(object sender, EventArgs e)
        {
            LicenseType kind = GetBurnKind();
            ApplyBurnKind(kind);
        }
        #endregion

        #region Cambio de selección Combo Box
        /// <summary>
        /// The device list is fetched again on every change, and the combo index is used directly
        /// as an index into it. Example: with two devices, index 1 selects devices[1] and sets
        /// Store to Ok, while index 2 or -1 sets NoDevice. Panel visibility and burn options are
        /// refreshed after Store is set, in both branches.
        /// </summary>
        private void OnDriveChanged(object sender, EventArgs e)
        {
            int selectIndex = comboDrive.SelectedIndex;
            string[] devices = discService.ListDevices();
            // When no device is found, or nothing is selected (-1), the combo index is outside the
            // array, and the project is marked NoDevice.
            if (selectIndex >= 0 && selectIndex < devices.Length)
            {
                discService.SelectBurnDevice(devices[selectIndex]);
                project.Store = ValidationResult.Ok;
            }
            else
            {
                project.Store = ValidationResult.NoDevice;
            }
            UpdatePanelVisibility();
            RefreshBurnOptions();
        }

        /// <summary>
        /// Same action as OnRefreshClicked and OnRefreshKeyPressed: all three call
        /// RefreshDriveList.
        /// </summary>
        private void OnRefreshDrivesClicked(object sender, EventArgs e)
        {
            RefreshDriveList();
        }
        #endregion

        #region MenuStrip Item
        /// <summary>
        /// OnBurnRequested and OnBurnClicked both route to StartBurnJob, so a burn starts the same
        /// way from either control.
        /// </summary>
        private void OnBurnRequested(object sender, EventArgs e)
        {
            StartBurnJob();
        }

        /// <summary>
        /// OnStopRequested and OnStopClicked both route to StopBurnJob.
        /// </summary>
        private void OnStopRequested(object sender, EventArgs e)
        {
            StopBurnJob();
        }

        private void OnBurnClicked(object sender, EventArgs e)
        {
            StartBurnJob();
        }

        private void OnStopClicked(object sender, EventArgs e)
        {
            StopBurnJob();
        }

        /// <summary>
        /// Close raises the form's closing events, and the log and disc project are released there,
        /// in OnFormClosed.
        /// </summary>
        private void OnExitClicked(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Adding, removing, clearing and moving tracks each have a menu handler, a key handler
        /// and, for some, a context-menu handler. All of them call the same private helper, so
        /// changing that helper changes every entry point.
        /// </summary>
        private void OnAddFilesClicked(object sender, EventArgs e)
        {
            ShowAddFilesDialog();
        }

        private void OnRemoveTrackClicked(object sender, EventArgs e)
        {
            RemoveSelectedTrack();
        }

        private void OnClearTracksClicked(object sender, EventArgs e)
        {
            ClearAllTracks();
        }

        private void OnMoveUpClicked(object sender, EventArgs e)
        {
            MoveSelectedUp();
        }

        private void OnMoveDownClicked(object sender, EventArgs e)
        {
            MoveSelectedDown();
        }

        private void OnBlankClicked(object sender, EventArgs e)
        {
        }

        private void OnSettingsClicked(object sender, EventArgs e)
        {
            ShowSettingsDialog();
        }

        private void OnEraseClicked(object sender, EventArgs e)
        {
            ShowEraseDialog();
        }

        private void OnPlaceholderClicked(object sender, EventArgs e)
        {
            ShowPlaceholder();
        }

        /// <summary>
        /// The web, license and about actions go through the LicenseManager singleton.
        /// OnHomepageClicked repeats OpenWebsite, and OnFeedbackClicked repeats OpenSupport.
        /// </summary>
        private void OnWebsiteClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenWebsite();
        }

        private void OnForumClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenForum();
        }

        private void OnDocsClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenDocs();
        }

        private void OnLicenseClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().ShowLicense();
        }

        private void OnAboutClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().ShowAbout();
        }

        private void OnDonateClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenDonate();
        }

        private void OnUpdateCheckClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().CheckForUpdates();
        }

        private void OnContactClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenContact();
        }

        private void OnTranslateClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenTranslate();
        }

        private void OnPurchaseClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenPurchase();
        }

        private void OnOpenLogClicked(object sender, EventArgs e)
        {
            OpenLogFile();
        }

        private void OnRefreshClicked(object sender, EventArgs e)
        {
            RefreshDriveList();
        }

        private void OnAssistantClicked(object sender, EventArgs e)
        {
            StartDvdAssistantStep();
        }

        private void OnHomepageClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenWebsite();
        }

        private void OnReportClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().ReportProblem();
        }

        private void OnSupportClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenSupport();
        }

        /// <summary>
        /// Sets the busy state to true. No handler here sets it back to false.
        /// </summary>
        private void OnShowBusyClicked(object sender, EventArgs e)
        {
            SetBusyState(true);
        }

        private void OnAddFilesKeyPressed(object sender, EventArgs e)
        {
            ShowAddFilesDialog();
        }

        private void OnRemoveKeyPressed(object sender, EventArgs e)
        {
            RemoveSelectedTrack();
        }

        private void OnSettingsKeyPressed(object sender, EventArgs e)
        {
            ShowSettingsDialog();
        }

        private void OnRefreshKeyPressed(object sender, EventArgs e)
        {
            RefreshDriveList();
        }

        private void OnAssistantKeyPressed(object sender, EventArgs e)
        {
            StartDvdAssistantStep();
        }

        private void OnFeedbackClicked(object sender, EventArgs e)
        {
            LicenseManager.Instance().OpenSupport();
        }

        /// <summary>
        /// Only the first selected row is used. The index guard returns when the list view shows
        /// more rows than project.Entries holds, so Entries is never indexed out of range.
        /// </summary>
        private void OnTrackDoubleClicked(object sender, EventArgs e)
        {
            if (fileListView.SelectedItems.Count > 0)
            {
                int index = fileListView.SelectedItems[0].Index;
                int count = project.Entries.Count;
                if (index >= count)
                {
                    return;
                }
                string path = project.Entries[index].SourcePath;
                LicenseType kind = GetBurnKind();
                FormSelectTracksFFMpeg ffmpegForm;
                // Blu-ray sources accepted by CanUseTsMuxer open the TSMuxer dialog, seeded from
                // StreamPids with subtitles included. The method returns right after the dialog,
                // whatever the user answers, so the FFmpeg path below never runs for them.
                if (kind == LicenseType.BluRay && CanUseTsMuxer(path))
                {
                    FormSelectTracksTSMuxer tsMuxerForm = new FormSelectTracksTSMuxer();
                    tsMuxerForm.SourcePath = path;
                    tsMuxerForm.SelectedTrackIds = project.Entries[index].StreamPids;
                    tsMuxerForm.IncludeSubtitles = true;
                    if (tsMuxerForm.ShowDialog() == DialogResult.OK)
                    {
                        // The TSMuxer dialog stores its result in StreamPids, PidAudioCount and
                        // PidSubtitleCount.
                        // The FFmpeg dialog below stores its result in StreamIndexes, AudioCount and
                        // SubtitleCount, so each tool keeps its own selection.
                        project.Entries[index].StreamPids = tsMuxerForm.SelectedTrackIds;
                        project.Entries[index].PidAudioCount = tsMuxerForm.AudioTrackCount;
                        project.Entries[index].PidSubtitleCount = tsMuxerForm.SubtitleTrackCount;
                    }
                    return;
                }
                if (kind == LicenseType.Avchd && CanUseFfmpeg(path))
                {
                    FormSelectTracksTSMuxer tsMuxerForm = new FormSelectTracksTSMuxer();
                    tsMuxerForm.SourcePath = path;
                    tsMuxerForm.SelectedTrackIds = project.Entries[index].StreamPids;
                    tsMuxerForm.IncludeSubtitles = true;
                    if (tsMuxerForm.ShowDialog() == DialogResult.OK)
                    {
                        project.Entries[index].StreamPids = tsMuxerForm.SelectedTrackIds;
                        project.Entries[index].PidAudioCount = tsMuxerForm.AudioTrackCount;
                        project.Entries[index].PidSubtitleCount = tsMuxerForm.SubtitleTrackCount;
                    }
                    return;
                }
                // Every case not handled above falls through to the FFmpeg dialog, which works
                // from MediaPath and StreamIndexes.
                ffmpegForm = new FormSelectTracksFFMpeg();
                ffmpegForm.MediaPath = path;
                // Starts the dialog from the entry's current StreamIndexes, so reopening it shows the
                // earlier choice.
                ffmpegForm.SelectedTrackIds = project.Entries[index].StreamIndexes;
                if (kind == LicenseType.Video)
                {
                    ffmpegForm.IncludeSubtitles = false;
                }
                else
                {
                    ffmpegForm.IncludeSubtitles = false;
                }
                // Cancelling any of the dialogs leaves the entry's stored track choice and counts
                // unchanged.
                if (ffmpegForm.ShowDialog() == DialogResult.OK)
                {
                    project.Entries[index].StreamIndexes = ffmpegForm.SelectedTrackIds;
                    project.Entries[index].AudioCount = ffmpegForm.AudioTrackCount;
                    project.Entries[index].SubtitleCount = ffmpegForm.SubtitleTrackCount;
                }
            }
        }

        private void OnMoveUpKeyPressed(object sender, EventArgs e)
        {
            MoveSelectedUp();
        }

        private void OnMoveDownKeyPressed(object sender, EventArgs e)
        {
            MoveSelectedDown();
        }

        private void OnUpdateKeyPressed(object sender, EventArgs e)
        {
            StartUpdateCheck();
        }

        private void OnAddFilesMenuClicked(object sender, EventArgs e)
        {
            ShowAddFilesDialog();
        }

        private void OnRemoveMenuClicked(object sender, EventArgs e)
        {
            RemoveSelectedTrack();
        }

        private void OnClearMenuClicked(object sender, EventArgs e)
        {
            ClearAllTracks();
        }
        #endregion

        #region Diálogos
        private void ShowSettingsDialog()
        {
            new FormSettings().ShowDialog();
        }

        /// <summary>
        /// The erase dialog comes from FormEraseCDRW.GetInstance(). Its Device is set to
        /// discService before each ShowDialog, so it works on the drive selected in this form.
        /// </summary>
        private void ShowEraseDialog()
        {
            FormEraseCDRW eraseForm = FormEraseCDRW.GetInstance();
            eraseForm.Device = discService;
            eraseForm.ShowDialog();
        }

        private int OpenLogFile()
        {
            LicenseManager.Instance().OpenPurchase();
            return 0;
        }

        /// <summary>
        /// Runs only when a license key is present. It takes the larger of the two remaining values
        /// and compares it against WarningDays × 24 × 60 × 60, so both values are treated as
        /// seconds. If WarningDays were 7, the limit would be 604800. Answering Yes opens the
        /// purchase page. No does nothing more.
        /// </summary>
        public void CheckLicenseWarning()
        {
            if (LicenseManager.Instance().HasLicenseKey())
            {
                long secondsLeft = LicenseManager.Instance().GetRemainingTrialDays();
                long graceSecondsLeft = LicenseManager.Instance().GetGraceSecondsLeft();
                long remaining = secondsLeft;
                if (graceSecondsLeft > remaining)
                {
                    remaining = graceSecondsLeft;
                }
                if (remaining < LicenseManager.WarningDays * 24 * 60 * 60)
                {
                    string title = LicenseManager.Instance().GetProductName();
                    if (MessageBox.Show(LicenseManager.Instance().GetResourceString(StringTable.GetString224()), title,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        LicenseManager.Instance().OpenPurchase();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when there is no license key and the trial has expired. In that case
        /// it shows the message, a blank line and the question in one box. It returns true whether
        /// the user answers Yes or No; Yes also opens the purchase page.
        /// </summary>
        private bool ConfirmBlockingIssue()
        {
            if (LicenseManager.Instance().HasLicenseKey())
            {
                return false;
            }
            if (LicenseManager.Instance().IsTrialExpired())
            {
                string title = LicenseManager.Instance().GetProductName();
                string message = LicenseManager.Instance().GetResourceString(StringTable.GetString225());
                string question = LicenseManager.Instance().GetResourceString(StringTable.GetString226());
                if (MessageBox.Show(string.Concat(message, Environment.NewLine, Environment.NewLine, question), title,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    LicenseManager.Instance().OpenPurchase();
                }
                return true;
            }
            return false;
        }
        #endregion

        #region Lista de archivos
        /// <summary>
        /// Files are applied one by one in the order the dialog returns them. Capacity information
        /// is refreshed once after all of them, and only when the dialog ends with OK.
        /// </summary>
        private void ShowAddFilesDialog()
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                foreach (string fileName in openFileDialog.FileNames)
                {
                    ApplyFileSelection(fileName);
                }
                UpdateCapacityInfo();
            }
        }

        /// <summary>
        /// Removes only the first selected row's entry, then rebuilds the list view from project so
        /// rows and entries stay aligned. Capacity is refreshed even when nothing was selected.
        /// </summary>
        private void RemoveSelectedTrack()
        {
            if (fileListView.SelectedItems.Count > 0)
            {
                int index = fileListView.SelectedItems[0].Index;
                project.RemoveEntryAt(index);
                RebuildListView();
            }
            UpdateCapacityInfo();
        }

        /// <summary>
        /// Clears the entries, then rebuilds the list and capacity from the now empty project, in
        /// the same order as removal.
        /// </summary>
        private void ClearAllTracks()
        {
            project.ClearEntries();
            RebuildListView();
            UpdateCapacityInfo();
        }

        /// <summary>
        /// Swaps the selected entry with the one above, then calls RebuildAll on the project before
        /// rebuilding the list view. The moved row is selected again because rebuilding recreates
        /// the rows. Example: selecting row 3 swaps entries 2 and 3 and leaves row 2 selected. Row
        /// 0 is left as it is.
        /// </summary>
        private void MoveSelectedUp()
        {
            if (fileListView.SelectedItems.Count > 0)
            {
                int index = fileListView.SelectedItems[0].Index;
                if (index > 0)
                {
                    int previous = index - 1;
                    BurnParameters entry = project.Entries[index];
                    project.Entries[index] = project.Entries[previous];
                    project.Entries[previous] = entry;
                    project.RebuildAll();
                    RebuildListView();
                    fileListView.Items[previous].Selected = true;
                }
            }
        }

        /// <summary>
        /// The bound comes from fileListView.Items.Count, not Entries.Count. Example: with 5 rows,
        /// row 4 cannot move down, while row 2 swaps with row 3 and row 3 ends up selected.
        /// </summary>
        private void MoveSelectedDown()
        {
            if (fileListView.SelectedItems.Count > 0)
            {
                int count = fileListView.Items.Count;
                int index = fileListView.SelectedItems[0].Index;
                if (index < count - 1)
                {
                    int next = index + 1;
                    BurnParameters entry = project.Entries[index];
                    project.Entries[index] = project.Entries[next];
                    project.Entries[next] = entry;
                    project.RebuildAll();
                    RebuildListView();
                    fileListView.Items[next].Selected = true;
                }
            }
        }
        #endregion

        #region Pistas
        private bool CanUseTsMuxer(string path)
        {
            return false;
        }

        private bool CanUseFfmpeg(string path)
        {
            return false;
        }

        /// <summary>
        /// Returns true for an empty project. Otherwise it stops at the first entry whose source
        /// fails CanUseTsMuxer.
        /// </summary>
        private bool AllTracksUseTsMuxer()
        {
            bool result = true;
            for (int count = project.Entries.Count, i = 0; i < count; i++)
            {
                string path = project.Entries[i].SourcePath;
                if (!CanUseTsMuxer(path))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Same scan as AllTracksUseTsMuxer, using CanUseFfmpeg: true when empty, false at the
        /// first failing source.
        /// </summary>
        private bool AllTracksUseFfmpeg()
        {
            bool result = true;
            for (int count = project.Entries.Count, i = 0; i < count; i++)
            {
                string path = project.Entries[i].SourcePath;
                if (!CanUseFfmpeg(path))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a stream descriptor file for the source in parameters.SourcePath, keeping the
        /// stream ids in StreamPids. The output path comes from
        /// LicenseManager.FormatProductAndDate.
        /// </summary>
        private Tuple<string, int> WriteTsMuxerMeta(BurnParameters parameters)
        {
            string sourcePath = parameters.SourcePath;
            int[] selectedTracks = parameters.StreamPids;
            string metaPath = LicenseManager.Instance().FormatProductAndDate();
            List<ConnectionInfo> streams = new List<ConnectionInfo>();
            // If the stream lookup fails, the method returns -30010 with the GetString9 value as
            // the path, before any file is opened.
            if (DvdHelper.GetInstance().GetBdFileStreams(sourcePath, streams) != 0)
            {
                return new Tuple<string, int>(StringTable.GetString9(), -30010);
            }
            // Only the first video-type stream kept by the filter (types 6, 7 or 1, in stream
            // order) fills the single video line. Later video streams are dropped.
            bool hasVideo = false;
            try
            {
                // UTF8Encoding(false) writes no byte-order mark. The writer's false argument
                // overwrites any existing file at metaPath instead of appending to it.
                UTF8Encoding encoding = new UTF8Encoding(false);
                StreamWriter writer = new StreamWriter(metaPath, false, encoding);
                string header = StringTable.GetString229();
                string videoLine = StringTable.GetString9();
                List<string> audioLines = new List<string>();
                List<string> subtitleLines = new List<string>();
                for (int i = 0; i < streams.Count; i++)
                {
                    ConnectionInfo stream = streams[i];
                    int streamType = stream.CodecType;
                    int trackId = stream.Pid;
                    // A null or empty selection keeps every stream. Otherwise only streams whose
                    // Pid is listed are kept. Example: with {4113, 4352}, a stream with Pid 4114
                    // is skipped.
                    if (selectedTracks != null && selectedTracks.Length != 0 && !selectedTracks.Contains(trackId))
                    {
                        continue;
                    }
                    // Types 2, 3, 5, 9 and 10 each add an audio line and 12 adds a subtitle line,
                    // all in stream order. Any other type is ignored.
                    switch (streamType)
                    {
                        case 6:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString230(), sourcePath, trackId);
                            }
                            break;
                        case 7:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString231(), sourcePath, trackId);
                            }
                            break;
                        case 1:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString232(), sourcePath, trackId);
                            }
                            break;
                        case 2:
                            audioLines.Add(string.Format(StringTable.GetString233(), sourcePath, trackId));
                            break;
                        case 3:
                            audioLines.Add(string.Format(StringTable.GetString234(), sourcePath, trackId));
                            break;
                        case 5:
                            audioLines.Add(string.Format(StringTable.GetString235(), sourcePath, trackId));
                            break;
                        case 9:
                            audioLines.Add(string.Format(StringTable.GetString236(), sourcePath, trackId));
                            break;
                        case 10:
                            audioLines.Add(string.Format(StringTable.GetString237(), sourcePath, trackId));
                            break;
                        case 12:
                            subtitleLines.Add(string.Format(StringTable.GetString238(), sourcePath, trackId));
                            break;
                    }
                }
                // The file order is fixed: header, one video line, all audio lines, then all
                // subtitle lines. The video line is written even when no video stream was kept; it
                // then holds its GetString9 start value.
                writer.WriteLine(header);
                writer.WriteLine(videoLine);
                foreach (string line in audioLines)
                {
                    writer.WriteLine(line);
                }
                foreach (string line in subtitleLines)
                {
                    writer.WriteLine(line);
                }
                writer.Close();
            }
            catch (Exception)
            {
                // Any exception while creating or writing the file gives the same -30010 code as a
                // failed stream lookup, so a caller cannot tell the two failures apart from the
                // code alone.
                return new Tuple<string, int>(StringTable.GetString9(), -30010);
            }
            // On success the caller receives the file's path with code 0.
            return new Tuple<string, int>(metaPath, 0);
        }

        /// <summary>
        /// Same layout as WriteTsMuxerMeta, but with a different header line and two more stream
        /// types, 15 and 16, that can fill the single video line. The kept stream ids are read from
        /// StreamPids here as well.
        /// </summary>
        private Tuple<string, int> WriteFfmpegMeta(BurnParameters parameters)
        {
            string sourcePath = parameters.SourcePath;
            int[] selectedTracks = parameters.StreamPids;
            string metaPath = LicenseManager.Instance().FormatProductAndDate();
            List<ConnectionInfo> streams = new List<ConnectionInfo>();
            // Failure handling matches WriteTsMuxerMeta: a nonzero lookup result returns -30010
            // before any file is created.
            if (DvdHelper.GetInstance().GetBdFileStreams(sourcePath, streams) != 0)
            {
                return new Tuple<string, int>(StringTable.GetString9(), -30010);
            }
            bool hasVideo = false;
            try
            {
                UTF8Encoding encoding = new UTF8Encoding(false);
                StreamWriter writer = new StreamWriter(metaPath, false, encoding);
                // The only difference in output from WriteTsMuxerMeta, apart from the extra video
                // types, is this GetString239 header line.
                string header = StringTable.GetString239();
                string videoLine = StringTable.GetString9();
                List<string> audioLines = new List<string>();
                List<string> subtitleLines = new List<string>();
                for (int i = 0; i < streams.Count; i++)
                {
                    ConnectionInfo stream = streams[i];
                    int streamType = stream.CodecType;
                    int trackId = stream.Pid;
                    if (selectedTracks != null && selectedTracks.Length != 0 && !selectedTracks.Contains(trackId))
                    {
                        continue;
                    }
                    switch (streamType)
                    {
                        case 6:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString230(), sourcePath, trackId);
                            }
                            break;
                        case 7:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString231(), sourcePath, trackId);
                            }
                            break;
                        case 1:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString232(), sourcePath, trackId);
                            }
                            break;
                        // Types 15 and 16 follow the same first-video-wins rule as 6, 7 and 1, so
                        // whichever of the five comes first in stream order fills the line.
                        case 15:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString240(), sourcePath, trackId);
                            }
                            break;
                        case 16:
                            if (!hasVideo)
                            {
                                hasVideo = true;
                                videoLine = string.Format(StringTable.GetString241(), sourcePath, trackId);
                            }
                            break;
                        case 2:
                            audioLines.Add(string.Format(StringTable.GetString233(), sourcePath, trackId));
                            break;
                        case 3:
                            audioLines.Add(string.Format(StringTable.GetString234(), sourcePath, trackId));
                            break;
                        case 5:
                            audioLines.Add(string.Format(StringTable.GetString235(), sourcePath, trackId));
                            break;
                        case 9:
                            audioLines.Add(string.Format(StringTable.GetString236(), sourcePath, trackId));
                            break;
                        case 10:
                            audioLines.Add(string.Format(StringTable.GetString237(), sourcePath, trackId));
                            break;
                        case 12:
                            subtitleLines.Add(string.Format(StringTable.GetString238(), sourcePath, trackId));
                            break;
                    }
                }
                // The output order, and the video line written even when empty, are the same as in
                // WriteTsMuxerMeta.
                writer.WriteLine(header);
                writer.WriteLine(videoLine);
                foreach (string line in audioLines)
                {
                    writer.WriteLine(line);
                }
                foreach (string line in subtitleLines)
                {
                    writer.WriteLine(line);
                }
                writer.Close();
            }
            catch (Exception)
            {
                // Write failures return -30010, like a failed stream lookup.
                return new Tuple<string, int>(StringTable.GetString9(), -30010);
            }
            return new Tuple<string, int>(metaPath, 0);
        }
        #endregion
    }
}
