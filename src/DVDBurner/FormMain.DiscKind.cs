/*
 * Connects the disc service's burner engine events to the form's handlers, and keeps the window's
 * controls in step with the project's storage mode (project.Store, either Drive or Image) and the
 * chosen burn kind. RefreshDriveList fills the drive list and sets the mode. It then calls
 * UpdatePanelVisibility and RefreshBurnOptions, which build the kind list for that mode and reset
 * the project kind. GetBurnKind turns the combo position back into a kind, and GetMediaProfile
 * turns that kind plus the radio options into a profile. ApplyMediaProfile, HasEnoughSpace,
 * CanStartBurn and BuildCapacityText all branch on that profile and on the shared modeIndex field.
 * The add order in RefreshBurnOptions and the index table in GetBurnKind must stay aligned,
 * because the combo is read by position only.
 */
using FoxSDK;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {

        /// <summary>
        /// Attaches thirteen handlers to the burner engine held by discService. Initialize runs
        /// first, before BurnerEngine is read, so the handlers go onto the engine as it is after
        /// initialization. Each call adds another copy of every handler, because C# multicast
        /// delegates keep duplicates. A second call without UnsubscribeBurnerEvents in between
        /// would make every event run its handler twice.
        /// </summary>
        private void SubscribeBurnerEvents()
        {
            discService.Initialize();

            discService.BurnerEngine.BurnDoneEvent += new FoxSDK.Burner.BurnDoneEventHandler(OnBurnDone);
            discService.BurnerEngine.JobDoneEvent += new FoxSDK.Burner.JobDoneEventHandler(OnJobDone);
            discService.BurnerEngine.ProcessEvent += new FoxSDK.Burner.ProcessEventHandler(OnProcessProgress);
            discService.BurnerEngine.FinalizeEvent += new FoxSDK.Burner.FinalizeEventHandler(OnFinalize);
            discService.BurnerEngine.StartVerifyEvent += new FoxSDK.Burner.StartVerifyEventHandler(OnVerifyStarted);
            discService.BurnerEngine.VerifyDoneEvent += new FoxSDK.Burner.VerifyDoneEventHandler(OnVerifyDone);
            discService.BurnerEngine.VerifyFileEvent += new FoxSDK.Burner.VerifyFileEventHandler(OnVerifyFile);
            discService.BurnerEngine.VerifyErrorEvent += new FoxSDK.Burner.VerifyErrorEventHandler(OnVerifyError);
            discService.BurnerEngine.BurnFileEvent += new FoxSDK.Burner.BurnFileEventHandler(OnBurnFile);
            discService.BurnerEngine.CompareFilesForArrangementEvent += new FoxSDK.Burner.CompareFilesForArrangementHandler(CanArrangeFiles);
            discService.BurnerEngine.AddFileEvent += new FoxSDK.Burner.AddFileEventHandler(OnFileAdded);
            discService.BurnerEngine.VideoScannerEvent += new FoxSDK.Burner.VideoScannerEventHandler(OnVideoScanProgress);
            discService.BurnerEngine.VideoScanDoneEvent += new FoxSDK.Burner.VideoScanDoneEventHandler(OnVideoScanDone);
        }

        /// <summary>
        /// Detaches the same thirteen handlers, in the same order as SubscribeBurnerEvents. Removal
        /// works with a fresh delegate instance because delegate equality compares the target
        /// object and method, not the instance. A handler added to the subscribe list needs a
        /// matching line here, or it stays attached. Unlike subscribing, this does not call
        /// Initialize.
        /// </summary>
        private void UnsubscribeBurnerEvents()
        {
            discService.BurnerEngine.BurnDoneEvent -= new FoxSDK.Burner.BurnDoneEventHandler(OnBurnDone);
            discService.BurnerEngine.JobDoneEvent -= new FoxSDK.Burner.JobDoneEventHandler(OnJobDone);
            discService.BurnerEngine.ProcessEvent -= new FoxSDK.Burner.ProcessEventHandler(OnProcessProgress);
            discService.BurnerEngine.FinalizeEvent -= new FoxSDK.Burner.FinalizeEventHandler(OnFinalize);
            discService.BurnerEngine.StartVerifyEvent -= new FoxSDK.Burner.StartVerifyEventHandler(OnVerifyStarted);
            discService.BurnerEngine.VerifyDoneEvent -= new FoxSDK.Burner.VerifyDoneEventHandler(OnVerifyDone);
            discService.BurnerEngine.VerifyFileEvent -= new FoxSDK.Burner.VerifyFileEventHandler(OnVerifyFile);
            discService.BurnerEngine.VerifyErrorEvent -= new FoxSDK.Burner.VerifyErrorEventHandler(OnVerifyError);
            discService.BurnerEngine.BurnFileEvent -= new FoxSDK.Burner.BurnFileEventHandler(OnBurnFile);
            discService.BurnerEngine.CompareFilesForArrangementEvent -= new FoxSDK.Burner.CompareFilesForArrangementHandler(CanArrangeFiles);
            discService.BurnerEngine.AddFileEvent -= new FoxSDK.Burner.AddFileEventHandler(OnFileAdded);
            discService.BurnerEngine.VideoScannerEvent -= new FoxSDK.Burner.VideoScannerEventHandler(OnVideoScanProgress);
            discService.BurnerEngine.VideoScanDoneEvent -= new FoxSDK.Burner.VideoScanDoneEventHandler(OnVideoScanDone);
        }

        /// <summary>
        /// Show or hide the volume panel according to the project mode.
        /// </summary>
        private void UpdatePanelVisibility()
        {
            // Reads project.Store on each call, so it must run after the mode is set;
            // RefreshDriveList calls it right after assigning Store. A mode other than Drive or
            // Image leaves all four controls as they were.
            ValidationResult mode = project.Store;

            // In drive mode the hint label is the only one of the four controls shown. The path
            // box, its label and the button are hidden but keep their text for a later switch to
            // image mode.
            if (mode == ValidationResult.Drive)
            {
                volumeHintLabel.Visible = true;
                volumeLabel.Visible = false;
                outputPathBox.Visible = false;
                volumeButton.Visible = false;
                return;
            }

            if (mode == ValidationResult.Image)
            {
                volumeHintLabel.Visible = false;
                volumeLabel.Visible = true;
                outputPathBox.Visible = true;
                volumeButton.Visible = true;

                // The default path is filled in only when the box text equals
                // StringTable.GetString9(). A path already typed or chosen therefore survives
                // switching back to image mode.
                if (outputPathBox.Text == StringTable.GetString9())
                {
                    outputPathBox.Text = LicenseManager.Instance().GetDefaultOutputPath();
                }
            }
        }

        /// <summary>
        /// Enable or disable the controls while a job is running.
        /// </summary>
        /// <param name="busy">True while a job is running</param>
        private void SetBusyState(bool busy)
        {
            // Runs on every call, busy or idle, so dateLabel is placed against speedLabel's right
            // edge as it is at that moment. For example, Left 100 and Width 80 put dateLabel at
            // 180.
            dateLabel.Left = speedLabel.Left + speedLabel.Width;

            // The idle branch enables everything except stopButton and stopItem, which
            // are enabled only while busy.
            if (!busy)
            {
                burnButton.Enabled = true;
                stopButton.Enabled = false;
                burnItem.Enabled = true;
                stopItem.Enabled = false;
                comboDrive.Enabled = true;
                discKindCombo.Enabled = true;
                burnModeRadioB.Enabled = true;
                burnModeRadioA.Enabled = true;
                radioOptionC.Enabled = true;
                radioOptionE.Enabled = true;
                radioOptionD.Enabled = true;
                addFilesButton.Enabled = true;
                removeButton.Enabled = true;
                clearButton.Enabled = true;
                refreshDrivesButton.Enabled = true;
                outputPathBox.Enabled = true;
                volumeButton.Enabled = true;
                mainTabs.Enabled = true;
                optionsTextBox.Enabled = true;
                optionsButton.Enabled = true;
                outputTextBox.Enabled = true;
                outputButton.Enabled = true;
                // The two status texts are reset only on the idle branch; the busy branch leaves
                // whatever text they hold.
                fileStatusLabel.Text = StringTable.GetString9();
                progressStatusLabel.Text = StringTable.GetString9();
                return;
            }

            // The busy branch mirrors the idle one control for control, with every value inverted.
            // A control added to one list needs its counterpart in the other, or it stays stuck in
            // one state after a job ends.
            burnButton.Enabled = false;
            stopButton.Enabled = true;
            burnItem.Enabled = false;
            stopItem.Enabled = true;
            comboDrive.Enabled = false;
            discKindCombo.Enabled = false;
            burnModeRadioB.Enabled = false;
            burnModeRadioA.Enabled = false;
            radioOptionC.Enabled = false;
            radioOptionE.Enabled = false;
            radioOptionD.Enabled = false;
            addFilesButton.Enabled = false;
            removeButton.Enabled = false;
            clearButton.Enabled = false;
            refreshDrivesButton.Enabled = false;
            outputPathBox.Enabled = false;
            volumeButton.Enabled = false;
            mainTabs.Enabled = false;
            optionsTextBox.Enabled = false;
            optionsButton.Enabled = false;
            outputTextBox.Enabled = false;
            outputButton.Enabled = false;
        }

        /// <summary>
        /// Fill the drive list and select the first entry.
        /// </summary>
        private void RefreshDriveList()
        {
            // Clearing first keeps repeated refreshes from stacking duplicate device entries.
            comboDrive.Items.Clear();

            string[] driveArray = discService.ListDevices();
            string diskImage;
            foreach (string drive in driveArray)
            {
                comboDrive.Items.Add(drive);
            }

            // One extra entry, taken from resource string 149, is always appended after the device
            // names. The list therefore holds at least one item even when ListDevices returns no
            // devices.
            diskImage = LicenseManager.Instance().GetResourceString(StringTable.GetString149());
            comboDrive.Items.Add(diskImage);

            // Because of the appended entry, Count is at least one here. With two devices the list
            // has three items: index 0 selects the first device, SelectBurnDevice receives it and
            // Store becomes Drive. With no devices index 0 selects the appended entry and Store
            // becomes Image.
            if (comboDrive.Items.Count > 0)
            {
                comboDrive.SelectedIndex = 0;

                if (driveArray.Length != 0)
                {
                    discService.SelectBurnDevice(driveArray[0]);

                    project.Store = ValidationResult.Drive;
                }
                else
                {
                    project.Store = ValidationResult.Image;
                }
            }

            // Both calls read project.Store, so they must follow the mode assignment above.
            // RefreshBurnOptions then refills discKindCombo for the new mode and resets the
            // project kind to ISO_UDF.
            UpdatePanelVisibility();

            RefreshBurnOptions();
        }

        /// <summary>
        /// Fill the burn kind selection according to the project mode.
        /// </summary>
        private void RefreshBurnOptions()
        {
            // The two modes build lists of different length, five entries in drive mode and three
            // in image mode, and GetBurnKind decodes the selected index per mode. The order of the
            // Items.Add calls here and the index table in GetBurnKind must change together.
            ValidationResult mode = project.Store;

            if (mode == ValidationResult.Drive)
            {
                // Clearing before adding keeps repeated refreshes from appending a second copy of
                // the list.
                discKindCombo.Items.Clear();

                string fileFormatInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString150());
                string udfInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString151());
                string isoudfInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString152());
                string hybridInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString153());
                string isoInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString154());

                discKindCombo.Items.Add(fileFormatInfo);
                discKindCombo.Items.Add(udfInfo);
                discKindCombo.Items.Add(isoudfInfo);
                discKindCombo.Items.Add(hybridInfo);
                discKindCombo.Items.Add(isoInfo);

                // Index 2 is the third entry added above. It must match the ISO_UDF kind passed to
                // project.SetKindAndRebuild, and GetBurnKind maps index 2 back to ISO_UDF in drive mode.
                discKindCombo.SelectedIndex = 2;
                project.SetKindAndRebuild(LicenseType.ISO_UDF);
                return;
            }

            // Image mode lists only the last three drive-mode entries, in the same order, so each
            // sits two places lower. For example, the hybrid entry is index 3 in drive mode and
            // index 1 here.
            if (mode == ValidationResult.Image)
            {
                discKindCombo.Items.Clear();

                LicenseManager.Instance().GetResourceString(StringTable.GetString150());
                LicenseManager.Instance().GetResourceString(StringTable.GetString151());
                string isoudfInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString152());
                string hybridInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString153());
                string isoInfo = LicenseManager.Instance().GetResourceString(StringTable.GetString154());

                discKindCombo.Items.Add(isoudfInfo);
                discKindCombo.Items.Add(hybridInfo);
                discKindCombo.Items.Add(isoInfo);

                // Index 0 here is the isoudf entry, the same kind the drive branch selects with
                // index 2. Both modes therefore start on ISO_UDF, and the project is rebuilt with
                // it. A mode other than Drive or Image leaves the combo and the project kind
                // untouched.
                discKindCombo.SelectedIndex = 0;
                project.SetKindAndRebuild(LicenseType.ISO_UDF);
            }
        }

        /// <summary>
        /// Get current burn kind selection
        /// </summary>
        /// <returns>Burn kind</returns>
        private LicenseType GetBurnKind()
        {
            // Decodes discKindCombo by position, not by text, so the result depends on the list
            // RefreshBurnOptions built for the current project.Store.
            int selectedIndex = discKindCombo.SelectedIndex;
            ValidationResult currentProjectMode = project.Store;

            // In drive mode, indexes 0 to 4 map in list order to FileFormat, Udf, ISO_UDF, Hybrid
            // and Iso. Any other index, including -1 when nothing is selected, falls back to
            // ISO_UDF.
            if (currentProjectMode == ValidationResult.Drive)
            {
                if (selectedIndex == 0)
                {
                    return LicenseType.FileFormat;
                }
                else if (selectedIndex == 1)
                {
                    return LicenseType.Udf;
                }
                else if (selectedIndex == 2)
                {
                    return LicenseType.ISO_UDF;
                }
                else if (selectedIndex == 3)
                {
                    return LicenseType.Hybrid;
                }
                else if (selectedIndex == 4)
                {
                    return LicenseType.Iso;
                }
                else
                {
                    return LicenseType.ISO_UDF;
                }
            }
            else if (currentProjectMode == ValidationResult.Image)
            {
                // In image mode, indexes 0, 1 and 2 map to ISO_UDF, Hybrid and Iso. For example,
                // index 1 gives Hybrid, which in drive mode would need index 3.
                if (selectedIndex == 0)
                {
                    return LicenseType.ISO_UDF;
                }
                else if (selectedIndex == 1)
                {
                    return LicenseType.Hybrid;
                }
                else if (selectedIndex == 2)
                {
                    return LicenseType.Iso;
                }
                else
                {
                    return LicenseType.ISO_UDF;
                }
            }
            // A mode other than Drive or Image also yields ISO_UDF, so every caller gets a kind
            // and no path throws.
            return LicenseType.ISO_UDF;
        }

        /// <summary>
        /// Get the media profile
        /// </summary>
        /// <returns>Media profile</returns>
        private ErrorCode GetMediaProfile()
        {
            // Takes no argument: the kind comes from the combo through GetBurnKind, so the profile
            // always follows the current selection, project mode and radio states.
            LicenseType burnKind = GetBurnKind();

            // Three kinds map straight to a profile: FileFormat to CdStandard, Udf to CdShort and
            // ISO_UDF to Dvd. Hybrid and Iso choose among three profiles by radio button.
            if (burnKind == LicenseType.FileFormat)
            {
                return ErrorCode.CdStandard;
            }

            if (burnKind == LicenseType.Udf)
            {
                return ErrorCode.CdShort;
            }

            if (burnKind == LicenseType.ISO_UDF)
            {
                return ErrorCode.Dvd;
            }

            if (burnKind == LicenseType.Hybrid)
            {
                // The radios are tested in the order C, E, D and the first checked one wins. For
                // Hybrid they give BdSingle, BdDual and BdTriple.
                if (radioOptionC.Checked)
                {
                    return ErrorCode.BdSingle;
                }
                if (radioOptionE.Checked)
                {
                    return ErrorCode.BdDual;
                }
                if (radioOptionD.Checked)
                {
                    return ErrorCode.BdTriple;
                }
            }

            else if (burnKind == LicenseType.Iso)
            {
                // Iso uses the same radio order but the Long profiles: C gives BdSingleLong, E
                // gives BdDualLong and D gives BdTripleLong.
                if (radioOptionC.Checked)
                {
                    return ErrorCode.BdSingleLong;
                }
                if (radioOptionE.Checked)
                {
                    return ErrorCode.BdDualLong;
                }
                if (radioOptionD.Checked)
                {
                    return ErrorCode.BdTripleLong;
                }
            }

            // Reached when Hybrid or Iso has none of the three radios checked, or for a kind not
            // listed above; both cases give Dvd.
            return ErrorCode.Dvd;
        }

        /// <summary>
        /// Apply a burn kind to the layout
        /// </summary>
        /// <param name="burnKind">Burn kind</param>
        private void ApplyBurnKind(LicenseType burnKind)
        {
            // The project is rebuilt with the passed kind before any layout change. The profile
            // used later in each branch comes from GetMediaProfile, which reads the combo
            // selection rather than burnKind. The two agree only when the caller passes the kind
            // matching the current combo index.
            project.SetKindAndRebuild(burnKind);

            // FileFormat and Udf share one layout: the mode radios are shown, the option radios
            // hidden, and the verify and log pages taken off mainTabs.
            if (burnKind == LicenseType.FileFormat)
            {
                burnModeRadioB.Visible = true;
                burnModeRadioA.Visible = true;
                radioOptionC.Visible = false;
                radioOptionE.Visible = false;
                radioOptionD.Visible = false;
                // Setting Parent to null removes the page from mainTabs without disposing it. The
                // ISO_UDF, Hybrid and Iso branches can then put it back by assigning mainTabs
                // again.
                verifyTab.Parent = null;
                logTab.Parent = null;

                string speedFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString155());
                string speedUnit = LicenseManager.Instance().GetResourceString(StringTable.GetString156());
                // The speed label is built by inserting a unit string into format 155. FileFormat
                // and Udf use unit 156, ISO_UDF uses 157, and Hybrid and Iso use 161.
                string speedText = String.Format(speedFormat, speedUnit);
                burnSpeedLabel.Text = speedText;

                // GetMediaProfile does not read these two radios, so for the three kinds that show
                // them this choice does not affect the profile computed next.
                burnModeRadioB.Checked = true;
                burnModeRadioA.Checked = false;
                ErrorCode profile = GetMediaProfile();
                ApplyMediaProfile(profile);
            }
            else if (burnKind == LicenseType.Udf)
            {
                burnModeRadioB.Visible = true;
                burnModeRadioA.Visible = true;
                radioOptionC.Visible = false;
                radioOptionE.Visible = false;
                radioOptionD.Visible = false;
                verifyTab.Parent = null;
                logTab.Parent = null;

                string speedFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString155());
                string speedUnit = LicenseManager.Instance().GetResourceString(StringTable.GetString156());
                string speedText = String.Format(speedFormat, speedUnit);
                burnSpeedLabel.Text = speedText;

                burnModeRadioB.Checked = true;
                burnModeRadioA.Checked = false;
                ErrorCode profile = GetMediaProfile();
                ApplyMediaProfile(profile);
            }
            else if (burnKind == LicenseType.ISO_UDF)
            {
                burnModeRadioB.Visible = true;
                burnModeRadioA.Visible = true;
                radioOptionC.Visible = false;
                radioOptionE.Visible = false;
                radioOptionD.Visible = false;
                // Assigning Parent adds the verify and log pages back to mainTabs after a
                // FileFormat or Udf branch removed them.
                verifyTab.Parent = mainTabs;
                logTab.Parent = mainTabs;

                string speedFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString155());
                string speedUnit = LicenseManager.Instance().GetResourceString(StringTable.GetString157());
                string speedText = String.Format(speedFormat, speedUnit);
                burnSpeedLabel.Text = speedText;
                // Only the ISO_UDF, Hybrid and Iso branches set these three labels. After a
                // FileFormat or Udf switch they keep the text of whichever of those kinds was
                // applied before.
                optionsValueLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString158());
                outputValueLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString159());
                optionsLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString160());

                burnModeRadioB.Checked = true;
                burnModeRadioA.Checked = false;
                ErrorCode profile = GetMediaProfile();
                ApplyMediaProfile(profile);
            }
            else if (burnKind == LicenseType.Hybrid)
            {
                burnModeRadioB.Visible = false;
                burnModeRadioA.Visible = false;
                radioOptionC.Visible = true;
                radioOptionE.Visible = true;
                radioOptionD.Visible = true;
                // radioOptionC is checked before GetMediaProfile runs, which matters because
                // GetMediaProfile tests C first. With the combo on Hybrid the profile therefore
                // comes out BdSingle; with no radio checked it would fall back to Dvd.
                radioOptionC.Checked = true;
                radioOptionE.Checked = false;
                radioOptionD.Checked = false;
                verifyTab.Parent = mainTabs;
                logTab.Parent = mainTabs;

                string speedFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString155());
                string speedUnit = LicenseManager.Instance().GetResourceString(StringTable.GetString161());
                string speedText = String.Format(speedFormat, speedUnit);
                burnSpeedLabel.Text = speedText;
                optionsValueLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString162());
                outputValueLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString163());
                optionsLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString164());

                ErrorCode profile = GetMediaProfile();
                ApplyMediaProfile(profile);
            }
            else if (burnKind == LicenseType.Iso)
            {
                // Iso uses the same layout and strings as Hybrid. Only the profile differs,
                // through the Long branch of GetMediaProfile, so with radioOptionC checked it
                // resolves to BdSingleLong.
                burnModeRadioB.Visible = false;
                burnModeRadioA.Visible = false;
                radioOptionC.Visible = true;
                radioOptionE.Visible = true;
                radioOptionD.Visible = true;
                radioOptionC.Checked = true;
                radioOptionE.Checked = false;
                radioOptionD.Checked = false;
                verifyTab.Parent = mainTabs;
                logTab.Parent = mainTabs;

                string speedFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString155());
                string speedUnit = LicenseManager.Instance().GetResourceString(StringTable.GetString161());
                string speedText = String.Format(speedFormat, speedUnit);
                burnSpeedLabel.Text = speedText;
                optionsValueLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString162());
                outputValueLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString163());
                optionsLabel.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString164());

                ErrorCode profile = GetMediaProfile();
                ApplyMediaProfile(profile);
            }

            // ApplyMediaProfile has already called UpdateCapacityDisplay for each of the five
            // kinds, so this is a second refresh for them. For a kind matched by no branch it is
            // the only refresh.
            UpdateCapacityDisplay();
        }

        /// <summary>
        /// Show the capacity texts of a media profile
        /// </summary>
        /// <param name="profile">Media profile</param>
        private void ApplyMediaProfile(ErrorCode profile)
        {
            // The unit string is fetched once and shared by every length text below. Each branch
            // takes a title, a caption and two format strings from resources. It then builds
            // capacityText and usableText from a length when modeIndex is 0, or from a size for
            // any other modeIndex.
            string unit = LicenseManager.Instance().GetResourceString(StringTable.GetString165());

            if (profile == ErrorCode.CdStandard)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString166());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString167());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString168());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString169());
                // Both texts start as StringTable.GetString9(), and both modeIndex paths below
                // overwrite them.
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    int length = 60;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    capacityText = String.Format(lengthFormat, lengthText);
                    // The usable figure is 0.88 of the full one, cast to int, which truncates
                    // toward zero. Here 60 * 0.88 = 52.8 becomes 52.
                    int usableLength = (int)(length * 0.88);
                    usableText = String.Format(StringTable.GetString170(), usableLength, unit);
                }
                else
                {
                    // On the size path, 700 * 0.88 = 616.0, so the usable size is 616. Every
                    // profile in this method uses the same 0.88 factor.
                    int size = 700;
                    string sizeText = String.Format(StringTable.GetString171(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    int usableSize = (int)(size * 0.88);
                    usableText = String.Format(StringTable.GetString171(), usableSize);
                }

                // Every branch fills the gauge's four texts the same way: title as MinText, usable
                // text as LowText, caption as MaxText and full capacity as MidText.
                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.CdShort)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString172());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString173());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString174());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString175());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 40 * 0.88 = 35.2, truncated to 35.
                    int length = 40;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    capacityText = String.Format(lengthFormat, lengthText);
                    int usableLength = (int)(length * 0.88);
                    usableText = String.Format(StringTable.GetString170(), usableLength, unit);
                }
                else
                {
                    int size = 700;
                    string sizeText = String.Format(StringTable.GetString171(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    int usableSize = (int)(size * 0.88);
                    usableText = String.Format(StringTable.GetString171(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.Dvd)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString176());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString177());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString178());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString179());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 120 * 0.88 = 105.6, truncated to 105.
                    int length = 120;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    capacityText = String.Format(lengthFormat, lengthText);
                    int usableLength = (int)(length * 0.88);
                    usableText = String.Format(StringTable.GetString170(), usableLength, unit);
                }
                else
                {
                    // Unlike the CD branches, the size here is a double formatted with
                    // StringTable.GetString180() instead of 171, and the usable value is not
                    // truncated. 4.376953125 * 0.88 = 3.85171875 before formatting.
                    double size = 4.376953125;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.BdSingle)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString181());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString182());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString183());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString184());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                // For the Bd profiles the length path reports size and length together.
                // lengthFormat takes the size text and then the length text, and GetString185
                // takes usable size, usable length and unit. With 100 and 23.2822265625 the usable
                // values are 88 and 20.488359375.
                if (modeIndex == 0)
                {
                    int length = 100;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    double size = 23.2822265625;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(lengthFormat, sizeText, lengthText);
                    int usableLength = (int)(length * 0.88);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString185(), usableSize, usableLength, unit);
                }
                else
                {
                    double size = 23.2822265625;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.BdDual)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString186());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString187());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString188());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString189());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 200 * 0.88 = 176, and 46.5654296875 * 0.88 = 40.977578125.
                    int length = 200;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    double size = 46.5654296875;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(lengthFormat, sizeText, lengthText);
                    int usableLength = (int)(length * 0.88);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString185(), usableSize, usableLength, unit);
                }
                else
                {
                    double size = 46.5654296875;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.BdTriple)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString190());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString191());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString192());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString193());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 400 * 0.88 = 352, and 93.1318359375 * 0.88 = 81.956015625.
                    int length = 400;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    double size = 93.1318359375;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(lengthFormat, sizeText, lengthText);
                    int usableLength = (int)(length * 0.88);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString185(), usableSize, usableLength, unit);
                }
                else
                {
                    double size = 93.1318359375;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.BdSingleLong)
            {
                // The Long profiles reuse the title and caption strings and the sizes of the
                // matching non-Long profile (181 and 182 here). They have their own format strings
                // and shorter lengths.
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString181());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString182());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString194());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString195());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 43 * 0.88 = 37.84, truncated to 37.
                    int length = 43;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    double size = 23.2822265625;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(lengthFormat, sizeText, lengthText);
                    int usableLength = (int)(length * 0.88);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString185(), usableSize, usableLength, unit);
                }
                else
                {
                    double size = 23.2822265625;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.BdDualLong)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString186());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString187());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString196());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString197());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 86 * 0.88 = 75.68, truncated to 75.
                    int length = 86;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    double size = 46.5654296875;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(lengthFormat, sizeText, lengthText);
                    int usableLength = (int)(length * 0.88);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString185(), usableSize, usableLength, unit);
                }
                else
                {
                    double size = 46.5654296875;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }
            else if (profile == ErrorCode.BdTripleLong)
            {
                string title = LicenseManager.Instance().GetResourceString(StringTable.GetString190());
                string caption = LicenseManager.Instance().GetResourceString(StringTable.GetString191());
                string lengthFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString198());
                string sizeFormat = LicenseManager.Instance().GetResourceString(StringTable.GetString199());
                string capacityText = StringTable.GetString9();
                string usableText = StringTable.GetString9();

                if (modeIndex == 0)
                {
                    // 172 * 0.88 = 151.36, truncated to 151.
                    int length = 172;
                    string lengthText = String.Format(StringTable.GetString170(), length, unit);
                    double size = 93.1318359375;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(lengthFormat, sizeText, lengthText);
                    int usableLength = (int)(length * 0.88);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString185(), usableSize, usableLength, unit);
                }
                else
                {
                    double size = 93.1318359375;
                    string sizeText = String.Format(StringTable.GetString180(), size);
                    capacityText = String.Format(sizeFormat, sizeText);
                    double usableSize = size * 0.88;
                    usableText = String.Format(StringTable.GetString180(), usableSize);
                }

                capacityGauge.MinText = title;
                capacityGauge.LowText = usableText;
                capacityGauge.MaxText = caption;
                capacityGauge.MidText = capacityText;
            }

            // Runs for every profile. For a profile matched by no branch, the gauge texts keep
            // their previous values and only this refresh happens.
            UpdateCapacityDisplay();
        }

        /// <summary>
        /// Apply a selected file to the project
        /// </summary>
        /// <param name="path">Selected file</param>
        private void ApplyFileSelection(string path)
        {
            // The list row is added only after project.AddEntry returns, so an exception from
            // AddEntry leaves the list unchanged.
            project.AddEntry(path);
            AddNextListRow();
        }

        /// <summary>
        /// Check the total file size against the selected media profile
        /// </summary>
        /// <returns>bool</returns>
        private bool HasEnoughSpace()
        {
            // Returns true when the total from LicenseManager is at or above the threshold for the
            // current profile and modeIndex, and false when it is below. The comparison is strict,
            // so a total exactly equal to the threshold gives true.
            long TotalFileSize = LicenseManager.Instance().GetTotalFileSize();
            ErrorCode profile = GetMediaProfile();

            // The two CD profiles share a threshold of 700 and ignore modeIndex.
            if (profile == ErrorCode.CdStandard)
            {
                if (TotalFileSize < 700)
                {
                    return false;
                }
                return true;
            }
            if (profile == ErrorCode.CdShort)
            {
                if (TotalFileSize < 700)
                {
                    return false;
                }
                return true;
            }
            // For Dvd and every Bd profile the threshold depends on modeIndex 0, 1 or 2, and any
            // other modeIndex returns false. For Dvd with modeIndex 1, a total of 5000 is not
            // below 4700, so the result is true; a total of 4000 gives false.
            if (profile == ErrorCode.Dvd)
            {
                if (modeIndex == 0)
                {
                    if (TotalFileSize < 14100)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 1)
                {
                    if (TotalFileSize < 4700)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 2)
                {
                    if (TotalFileSize < 1024)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            // Each Long profile shares its thresholds with the matching non-Long one, so choosing
            // Hybrid or Iso does not change the outcome here.
            if (profile == ErrorCode.BdSingle || profile == ErrorCode.BdSingleLong)
            {
                if (modeIndex == 0)
                {
                    if (TotalFileSize < 51200)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 1)
                {
                    if (TotalFileSize < 25600)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 2)
                {
                    if (TotalFileSize < 1024)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            if (profile == ErrorCode.BdDual || profile == ErrorCode.BdDualLong)
            {
                if (modeIndex == 0)
                {
                    if (TotalFileSize < 102400)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 1)
                {
                    if (TotalFileSize < 51200)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 2)
                {
                    if (TotalFileSize < 1024)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            if (profile == ErrorCode.BdTriple || profile == ErrorCode.BdTripleLong)
            {
                if (modeIndex == 0)
                {
                    if (TotalFileSize < 204800)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 1)
                {
                    if (TotalFileSize < 102400)
                    {
                        return false;
                    }
                    return true;
                }
                if (modeIndex == 2)
                {
                    if (TotalFileSize < 1024)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }

            // A profile matched by none of the branches gives false.
            return false;
        }

        /// <summary>
        /// Check whether the capacity value exceeds its maximum
        /// </summary>
        /// <returns></returns>
        private bool IsOverCapacity()
        {
            // The comparison is strict: a Value equal to Maximum counts as fitting, and only a
            // Value above Maximum returns true.
            int value = capacityGauge.Value;
            int maximum = capacityGauge.Maximum;

            if (value > maximum)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check whether the media in the drive fits the selected profile
        /// </summary>
        /// <returns></returns>
        private bool CanStartBurn()
        {
            LicenseManager.Instance().GetTotalFileSize();
            // Each profile is paired with one medium test on discService. Both CD profiles use
            // IsCdMedium, Dvd uses IsDvdMedium and all six Bd profiles use IsBdMedium.
            ErrorCode profile = GetMediaProfile();

            if (profile == ErrorCode.CdStandard)
            {
                return discService.IsCdMedium();
            }
            if (profile == ErrorCode.CdShort)
            {
                return discService.IsCdMedium();
            }
            if (profile == ErrorCode.Dvd)
            {
                return discService.IsDvdMedium();
            }
            if (profile == ErrorCode.BdSingle)
            {
                return discService.IsBdMedium();
            }
            if (profile == ErrorCode.BdDual)
            {
                return discService.IsBdMedium();
            }
            if (profile == ErrorCode.BdTriple)
            {
                return discService.IsBdMedium();
            }
            if (profile == ErrorCode.BdSingleLong)
            {
                return discService.IsBdMedium();
            }
            if (profile == ErrorCode.BdDualLong)
            {
                return discService.IsBdMedium();
            }
            // The && short-circuits, so a profile not listed above returns false without querying
            // the drive.
            return profile == ErrorCode.BdTripleLong && discService.IsBdMedium();
        }

        /// <summary>
        /// Build the capacity information text
        /// </summary>
        /// <returns></returns>
        private string BuildCapacityText()
        {
            // Starts as StringTable.GetString9(); that value is what the final format wraps when
            // no branch matches the profile.
            string info = StringTable.GetString9();
            ErrorCode profile = GetMediaProfile();

            if (profile == ErrorCode.CdStandard)
            {
                // The CD profiles use a fixed string with no number. Every other profile formats a
                // maximum into StringTable.GetString200().
                info = StringTable.GetString205();
            }
            else if (profile == ErrorCode.CdShort)
            {
                info = StringTable.GetString205();
            }
            else if (profile == ErrorCode.Dvd)
            {
                // max stays 0 when modeIndex is not 0, 1 or 2, so the text then shows zero rather
                // than failing.
                double max = 0d;
                if (modeIndex == 0) { max = 13.76953125; }
                else if (modeIndex == 1) { max = 4.58984375; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }
            else if (profile == ErrorCode.BdSingle)
            {
                // For BdSingle with modeIndex 1, max is 25; it is formatted into GetString200 and
                // then wrapped by resource 206.
                double max = 0d;
                if (modeIndex == 0) { max = 50d; }
                else if (modeIndex == 1) { max = 25d; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }
            else if (profile == ErrorCode.BdDual)
            {
                double max = 0d;
                if (modeIndex == 0) { max = 100d; }
                else if (modeIndex == 1) { max = 50d; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }
            else if (profile == ErrorCode.BdTriple)
            {
                double max = 0d;
                if (modeIndex == 0) { max = 200d; }
                else if (modeIndex == 1) { max = 100d; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }
            else if (profile == ErrorCode.BdSingleLong)
            {
                // The Long profiles repeat the maxima of their non-Long counterparts: 50, 25 and 1
                // here, matching BdSingle.
                double max = 0d;
                if (modeIndex == 0) { max = 50d; }
                else if (modeIndex == 1) { max = 25d; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }
            else if (profile == ErrorCode.BdDualLong)
            {
                double max = 0d;
                if (modeIndex == 0) { max = 100d; }
                else if (modeIndex == 1) { max = 50d; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }
            else if (profile == ErrorCode.BdTripleLong)
            {
                double max = 0d;
                if (modeIndex == 0) { max = 200d; }
                else if (modeIndex == 1) { max = 100d; }
                else if (modeIndex == 2) { max = 1d; }

                info = String.Format(StringTable.GetString200(), max);
            }

            // Every path ends here, so the caller always gets info placed inside the resource 206
            // format, even when info kept its initial value.
            return String.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString206()), info);
        }
    }
}
