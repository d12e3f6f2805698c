/*
 * Carries progress, status and log text from burning work to the form's controls, and sets the
 * form's menu and toolbar icons and menu text. The Post* and On* methods pack values into a
 * Reading or a string and queue a matching UI method through syncContext.Post. The Reset*, Show*
 * and Update* methods then clamp the values and write them to scanProgressBar, burnProgressBar and
 * the status labels. Burn and verify progress use the shared currentFileIndex and totalFileCount
 * to work out an overall percent. Scan, erase, finalize and image progress pin the overall figure,
 * and copy maps its figure onto the upper half of burnProgressBar. Every text message ends in
 * AppendLogLine, which writes to logWriter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FoxSDK;
using App;
using App.Burning;
using LicenseManager = App.Burning.LicenseManager;
using System.Resources;
using System.ComponentModel.Design;

namespace DVDBurner
{
	public partial class FormMain : Form
	{
		private const int ScanTimeoutSeconds = 3600;

		private const int VerifyTimeoutSeconds = 2400;

		private const int BurnTimeoutSeconds = 7200;

		private const int EraseTimeoutSeconds = 6000;

		private const int FinalizeTimeoutSeconds = 12000;

		private const int ImageTimeoutSeconds = 24000;

		/// <summary>
		/// ScanChunkSizeB is twice ScanChunkSizeA and ScanChunkSizeC is four times it: 2580, 5160,
		/// 10320.
		/// </summary>
		private const int ScanChunkSizeA = 2580;

		private const int ScanChunkSizeB = 5160;

		private const int ScanChunkSizeC = 10320;

		private const int LeadInBlocks = 700;

		private const int LeadOutBlocks = 700;

		private const int SingleLayerMb = 4482;

		/// <summary>
		/// DualLayerBlocks is 2 × SingleLayerBlocks + 1 (2 × 23841 + 1 = 47683), and DualSideBlocks
		/// is 2 × DualLayerBlocks + 1 (95367).
		/// </summary>
		private const int SingleLayerBlocks = 23841;

		private const int DualLayerBlocks = 47683;

		private const int DualSideBlocks = 95367;

		private const int ReadBufferSize = 1024;

		private const int MinTrackSizeBlocks = 700;

		private const int MinSessionSizeBlocks = 700;

		private const int DvdCapacityMbRounded = 4700;

		/// <summary>
		/// Each buffer size doubles the one before: 25600, 51200, 102400.
		/// </summary>
		private const int BufferSizeSmall = 25600;

		private const int BufferSizeMedium = 51200;

		private const int BufferSizeLarge = 102400;

		private long burnStartTicks;

		private VideoEditor.ProgressCallback convertProgressCallback;

		private DvdHelper.ProgressCallback mplexProgressCallback;

		private DvdHelper.ProgressCallback makeDvdProgressCallback;

		private DvdHelper.ProgressCallback makeDvdIsoProgressCallback;

		private DvdHelper.ProgressCallback makeBdProgressCallback;

		private DvdHelper.ProgressCallback bdIsoProgressCallback;

		private VideoEditor.StatusCallback convertStatusCallback;

		private DvdHelper.CompleteCallback mplexCompleteCallback;

		private DvdHelper.CompleteCallback makeDvdCompleteCallback;

		private DvdHelper.CompleteCallback makeDvdIsoCompleteCallback;

		private DvdHelper.CompleteCallback makeBdCompleteCallback;

		private DvdHelper.CompleteCallback bdIsoCompleteCallback;

		private VideoEditor.MessageCallback editorMessageCallback;

		private DvdHelper.MessageCallback mplexMessageCallback;

		private DvdHelper.MessageCallback makeDvdMessageCallback;

		private DvdHelper.MessageCallback makeDvdIsoMessageCallback;

		private DvdHelper.MessageCallback makeBdMessageCallback;

		private DvdHelper.MessageCallback bdIsoMessageCallback;

		/// <summary>
		/// Zero-based. The status texts show it as index + 1, and PostBurnProgress and
		/// PostVerifyProgress count every file before it as complete. For example, index 2 of 5
		/// displays as "3 of 5".
		/// </summary>
		private int currentFileIndex;

		/// <summary>
		/// PostBurnProgress and PostVerifyProgress read zero as one so their share division stays
		/// finite. The status texts show the raw value, so zero appears there as is.
		/// </summary>
		private int totalFileCount;

		/// <summary>
		/// HandleBurnDone reports a result only while this is Burning and then sets it to Idle. A
		/// second completion posted without a new burn therefore shows no second message.
		/// </summary>
		private ProductEdition burnPhase;

		private bool isBurning;

		private int modeIndex;

		/// <summary>
		/// Every Post* method, and OnBurnDone, OnBurnFile and OnProcessProgress, hand UI work to
		/// this context. Post queues the callback and returns without waiting. The field must be
		/// assigned before any of these run, or the call throws NullReferenceException.
		/// </summary>
		private SynchronizationContext syncContext;

		private bool isLogEnabled;

		/// <summary>
		/// AppendLogLine writes only when this is non-null, so log lines posted while it is null
		/// are dropped.
		/// </summary>
		private StreamWriter logWriter;

		private ConfigStore configStore;

		private IContainer components;

		private GroupBox burnGroupBox;

		private Button burnButton;

		private ComboBox discKindCombo;

		private Label burnDriveLabel;

		private RadioButton burnModeRadioA;

		private RadioButton burnModeRadioB;

		private Label burnSpeedLabel;

		private StatusStrip statusStrip;

		private MenuStrip mainMenuStrip;

		private ToolStripMenuItem fileMenu;

		private ToolStripMenuItem burnItem;

		private ToolStripMenuItem stopItem;

		private ToolStripSeparator fileMenuSeparatorA;

		private ToolStripMenuItem exitItem;

		private ToolStripMenuItem saveAsItem;

		private ToolStripMenuItem addFilesItem;

		private ToolStripMenuItem removeItem;

		private ToolStripMenuItem clearItem;

		private ToolStripSeparator fileMenuSeparatorB;

		private ToolStripMenuItem toolsMenu;

		private ToolStripMenuItem settingsItem;

		private ToolStripMenuItem formatItem;

		private ToolStripMenuItem eraseItem;

		private ToolStripMenuItem upgradeItem;

		private ToolStripMenuItem aboutItem;

		private ToolStripMenuItem helpItem;

		private ToolStripMenuItem supportItem;

		private ToolStripMenuItem updateItem;

		private ToolStripMenuItem checkDriveItem;

		private ToolStripMenuItem languageMenu;

		private ToolStripMenuItem languageItemOne;

		private ToolStripMenuItem languageItemTwo;

		private ToolStripMenuItem languageItemThree;

		private ToolStripMenuItem languageItemFour;

		private ToolStripMenuItem languageItemFive;

		private ToolStripMenuItem languageItemSix;

		private ToolStripMenuItem languageItemSeven;

		private ToolStripMenuItem themeItemOne;

		private ToolStripMenuItem themeItemTwo;

		private ProgressBar burnProgressBar;

		private Label burnProgressLabel;

		private ProgressBar scanProgressBar;

		private RadioButton radioOptionC;

		private RadioButton radioOptionD;

		private RadioButton radioOptionE;

		private Label speedLabel;

		private Button refreshDrivesButton;

		private Label pathLabel;

		private ComboBox comboDrive;

		private ToolTip toolTip;

		private OpenFileDialog openFileDialog;

		private Button stopButton;

		private TabControl mainTabs;

		private TabPage burnTab;

		private TabPage verifyTab;

		private TabPage logTab;

		private ListView fileListView;

		private ColumnHeader nameColumn;

		private ColumnHeader sizeColumn;

		private Button clearButton;

		private Button removeButton;

		private Button addFilesButton;

		private Button assistantButton;

		private FolderBrowserDialog folderBrowserDialog;

		private GroupBox optionsGroupBox;

		private Label optionsLabel;

		private Button optionsButton;

		private TextBox optionsTextBox;

		private Label optionsValueLabel;

		private GroupBox outputGroupBox;

		private Label outputLabel;

		private Button outputButton;

		private TextBox outputTextBox;

		private Label outputValueLabel;

		private OpenFileDialog imageOpenDialog;

		private ToolStripStatusLabel fileStatusLabel;

		private ToolStripStatusLabel progressStatusLabel;

		private ContextMenuStrip contextMenu;

		private ToolStripMenuItem contextCopyItem;

		private ToolStripSeparator contextSeparatorA;

		private ToolStripMenuItem contextPasteItem;

		private ToolStripMenuItem contextCutItem;

		private ToolStripMenuItem moveUpItem;

		private ToolStripMenuItem moveDownItem;

		private ToolStripSeparator contextSeparatorB;

		private Label statusTextLabel;

		private ToolStrip mainToolStrip;

		private ToolStripButton toolAddFilesButton;

		private ToolStripButton toolSettingsButton;

		private ToolStripSeparator toolSeparatorA;

		private ToolStripButton toolRefreshButton;

		private ToolStripButton toolSupportButton;

		private ToolStripButton toolRemoveButton;

		private ToolStripSeparator toolSeparatorB;

		private ToolStripButton toolAssistantButton;

		private System.Windows.Forms.Timer uiTimer;

		private ToolStripSeparator menuSeparatorC;

		private ToolStripMenuItem contextMenuItemOne;

		private ToolStripMenuItem contextMenuItemTwo;

		private ToolStripMenuItem contextMenuItemThree;

		private ToolStripMenuItem contextMenuItemFour;

		private TextBox outputPathBox;

		private Label volumeLabel;

		private Button volumeButton;

		private Label volumeHintLabel;

		private SaveFileDialog saveFileDialog;

		private Label dateLabel;

		private ColumnHeader dateColumn;

		private ToolStripSeparator menuSeparatorD;

		private ToolStripMenuItem exportItem;

		private ToolStripMenuItem importItem;

		private ToolStripMenuItem verifyItem;

		private ImageList smallIconsA;

		private ImageList smallIconsB;

		private ImageList mediumIconsA;

		private ImageList mediumIconsB;

		private ImageList mediumIconsC;

		private ImageList largeIconsA;

		private ImageList largeIconsB;

		private ImageList largeIconsC;

		private ImageList contextIconsA;

		private ImageList contextIconsB;

		private ImageList menuIconsA;

		private ImageList menuIconsB;

		private ImageList menuIconsC;

		private ImageList toolIconsA;

		private ImageList toolIconsB;

		private ToolStripMenuItem menuItemIconsA;

		private ToolStripSeparator menuSeparatorE;

		private ToolStripSeparator menuSeparatorF;

		private ToolStripMenuItem logItem;

		private ToolStripMenuItem clearLogItem;

		private ColumnHeader sizeHeader;

		private ToolStripMenuItem reportItem;

		private LevelGaugeControl capacityGauge;

		private ToolStripMenuItem burnRetryItem;

		private ToolStripSeparator menuSeparatorG;

		private ToolStripMenuItem burnOptionsItem;
        private ToolStripSeparator menuSeparatorH;
        private ToolStripMenuItem burnAbortItem;

        /// <summary>
        /// This is the target of all six Post*Text methods. The state must be a string or null,
        /// because any other type makes the cast throw InvalidCastException.
        /// </summary>
        private void AppendLogLine(object state)
		{
			string line = (string)state;
			if (logWriter != null)
			{
				logWriter.WriteLine(line);
			}
		}

		/// <summary>
		/// The parameter is ignored; HandleBurnDone passes 0. The other Reset*Display methods do
		/// the same work but take an object, so they fit the SendOrPostCallback signature that Post
		/// needs.
		/// </summary>
		private void ResetProgressDisplay(int unused)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		private void ShowBurnStatusText(object state)
		{
			// The index and count are read when the callback runs on the UI thread, not when it
			// was posted. If the worker has already moved currentFileIndex on, the newer number is
			// shown.
			int index = currentFileIndex;
			int count = totalFileCount;
			string fileName = (string)state;
			// The format arguments are index + 1, count and the file name, in that order. The
			// GetString115 resource decides where each one appears.
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString115()), index + 1, count, fileName);
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Runs on the UI thread. FilePercent is the current file's percent and goes to
		/// scanProgressBar. TotalPercent is an overall figure from 0 to 100 that is halved before it
		/// goes to burnProgressBar.
		/// </summary>
		private void UpdateBurnProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			// ProgressBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum.
			// Clamping to 0..100 matches bars that keep the default range.
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			// PostBurnProgress caps TotalPercent at 100, so this bar tops out at 50 and burning
			// fills only its lower half. For example, an overall 37 gives (int)18.5 = 18.
			int totalPercent = (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
			// Done and Total are passed to the GetString116 format as its first and second
			// arguments.
			long done = reading.Done;
			long total = reading.Total;
			string format = LicenseManager.Instance().GetResourceString(StringTable.GetString116());
			progressStatusLabel.Text = string.Format(format, done, total);
		}

		private void ResetVerifyDisplay(object state)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same as ShowBurnStatusText, but with the GetString117 format.
		/// </summary>
		private void ShowVerifyStatusText(object state)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			string fileName = (string)state;
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString117()), index + 1, count, fileName);
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// PostVerifyProgress feeds this method. It clamps and halves exactly like
		/// UpdateBurnProgressBars and formats Done and Total with GetString118.
		/// </summary>
		private void UpdateVerifyProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			// A verify overall of 100 gives 50 here, the same lower-half range as burning.
			int totalPercent = (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
			long done = reading.Done;
			long total = reading.Total;
			string format = LicenseManager.Instance().GetResourceString(StringTable.GetString118());
			progressStatusLabel.Text = string.Format(format, done, total);
		}

		private void ResetScanDisplay(object state)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same as ShowBurnStatusText, but with the GetString119 format.
		/// </summary>
		private void ShowScanStatusText(object state)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			string fileName = (string)state;
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString119()), index + 1, count, fileName);
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same clamping and halving as UpdateBurnProgressBars. PostScanProgress always passes
		/// TotalPercent 50, so this bar sits at 25.
		/// </summary>
		private void UpdateScanProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			// With the fixed 50 from PostScanProgress: (int)(0.5 × 50) = 25.
			int totalPercent = (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
			long done = reading.Done;
			long total = reading.Total;
			string format = LicenseManager.Instance().GetResourceString(StringTable.GetString120());
			progressStatusLabel.Text = string.Format(format, done, total);
		}

		private void ResetEraseDisplay(object state)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same as ShowBurnStatusText, but with the GetString121 format.
		/// </summary>
		private void ShowEraseStatusText(object state)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			string fileName = (string)state;
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString121()), index + 1, count, fileName);
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same shape as UpdateScanProgressBars, with the erase format string. PostEraseProgress
		/// passes TotalPercent 50, which gives a bar value of 25.
		/// </summary>
		private void UpdateEraseProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			int totalPercent = (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
			long done = reading.Done;
			long total = reading.Total;
			string format = LicenseManager.Instance().GetResourceString(StringTable.GetString122());
			progressStatusLabel.Text = string.Format(format, done, total);
		}

		private void ResetFinalizeDisplay(object state)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same as ShowBurnStatusText, but with the GetString123 format.
		/// </summary>
		private void ShowFinalizeStatusText(object state)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			string fileName = (string)state;
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString123()), index + 1, count, fileName);
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same shape as UpdateScanProgressBars, with the finalize format string.
		/// PostFinalizeProgress passes TotalPercent 50, which gives a bar value of 25.
		/// </summary>
		private void UpdateFinalizeProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			int totalPercent = (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
			long done = reading.Done;
			long total = reading.Total;
			string format = LicenseManager.Instance().GetResourceString(StringTable.GetString124());
			progressStatusLabel.Text = string.Format(format, done, total);
		}

		private void ResetImageDisplay(object state)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same as ShowBurnStatusText, but with the GetString125 format.
		/// </summary>
		private void ShowImageStatusText(object state)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			string fileName = (string)state;
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString125()), index + 1, count, fileName);
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Same shape as UpdateScanProgressBars, with the image format string. PostImageProgress
		/// passes TotalPercent 50, which gives a bar value of 25.
		/// </summary>
		private void UpdateImageProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			int totalPercent = (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
			long done = reading.Done;
			long total = reading.Total;
			string format = LicenseManager.Instance().GetResourceString(StringTable.GetString126());
			progressStatusLabel.Text = string.Format(format, done, total);
		}

		/// <summary>
		/// Copy starts from zero on both bars, like the other phases, even though its progress
		/// later starts burnProgressBar at 50.
		/// </summary>
		private void ResetCopyDisplay(object state)
		{
			scanProgressBar.Value = 0;
			burnProgressBar.Value = 0;
			string text = LicenseManager.Instance().GetResourceString(StringTable.GetString114());
			statusTextLabel.Text = text;
		}

		/// <summary>
		/// Copy fills the upper half of burnProgressBar. The 50 offset puts TotalPercent 0..100 on
		/// 50..100. For example, 40 percent gives 50 + 20 = 70.
		/// </summary>
		private void UpdateCopyProgressBars(object state)
		{
			Reading reading = (Reading)state;
			int filePercent = reading.FilePercent;
			if (filePercent < 0)
			{
				filePercent = 0;
			}
			if (filePercent > 100)
			{
				filePercent = 100;
			}
			// The upper clamp only matters when TotalPercent is above 100. The lower clamp only
			// matters when TotalPercent is below -100.
			int totalPercent = 50 + (int)(0.5 * reading.TotalPercent);
			if (totalPercent < 0)
			{
				totalPercent = 0;
			}
			if (totalPercent > 100)
			{
				totalPercent = 100;
			}
			long done = reading.Done;
			long total = reading.Total;
			string text = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString127()), done, total);
			progressStatusLabel.Text = text;
			scanProgressBar.Value = filePercent;
			burnProgressBar.Value = totalPercent;
		}

		/// <summary>
		/// Puts the file name into fileStatusLabel through the GetString130 format and replaces
		/// statusTextLabel with the fixed GetString131 text. The progress bars are left alone.
		/// </summary>
		private void ShowFileBurnedStatus(object state)
		{
			string fileName = (string)state;
			string fileText = string.Format(LicenseManager.Instance().GetResourceString(StringTable.GetString130()), fileName);
			fileStatusLabel.Text = fileText;
			string statusText = LicenseManager.Instance().GetResourceString(StringTable.GetString131());
			statusTextLabel.Text = statusText;
		}

		private void HandleBurnDone(object state)
		{
			if (burnPhase == ProductEdition.Burning)
			{
				burnPhase = ProductEdition.Idle;
				SetBusyState(false);
				string error = (string)state;
				// If the posted string differs from the GetString9 value, that string itself is
				// shown. If it equals it, the GetString133 resource message is shown instead.
				if (error != StringTable.GetString9())
				{
					LicenseManager.Instance().ShowMessage(error);
				}
				else
				{
					string message = LicenseManager.Instance().GetResourceString(StringTable.GetString133());
					LicenseManager.Instance().ShowMessage(message);
				}
			}
			// This runs whatever the phase, so a late completion still zeroes both bars and resets
			// the status text.
			ResetProgressDisplay(0);
		}

		/// <summary>
		/// Posts to ShowBurnStatusText, which reads currentFileIndex and totalFileCount when it
		/// runs.
		/// </summary>
		private void PostStatusMessage(string fileName)
		{
			syncContext.Post(ShowBurnStatusText, fileName);
		}

		/// <summary>
		/// Each file gets an equal share of 100, and the current file adds its fraction of that
		/// share. For example, index 1, count 4 and percent 50 give share 25 and (int)(25 + 12.5) =
		/// 37. The last file at 100 gives 75 + 25 = 100.
		/// </summary>
		private void PostBurnProgress(int percent, long done, long total)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			float fraction = percent * 1f / 100f;
			if (count == 0)
			{
				count = 1;
			}
			float share = 100 * 1f / count;
			int overall = (int)(index * share + fraction * share);
			// The cap applies when percent goes over 100 or the index reaches the count. Percent
			// itself is not clamped here; the UI side clamps FilePercent.
			if (overall > 100)
			{
				overall = 100;
			}
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = overall;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateBurnProgressBars, reading);
		}

		private void PostVerifyReset(int unused)
		{
			syncContext.Post(ResetVerifyDisplay, 0);
		}

		/// <summary>
		/// Uses the same share formula as PostBurnProgress, posted to UpdateVerifyProgressBars.
		/// Negative results are left for the UI side to clamp.
		/// </summary>
		private void PostVerifyProgress(int percent, long done, long total)
		{
			int index = currentFileIndex;
			int count = totalFileCount;
			float fraction = percent * 1f / 100f;
			if (count == 0)
			{
				count = 1;
			}
			float share = 100 * 1f / count;
			int overall = (int)(index * share + fraction * share);
			if (overall > 100)
			{
				overall = 100;
			}
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = overall;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateVerifyProgressBars, reading);
		}

		private void PostScanReset(int unused)
		{
			syncContext.Post(ResetScanDisplay, 0);
		}

		/// <summary>
		/// Ignores currentFileIndex. TotalPercent is fixed, so only scanProgressBar moves during a
		/// scan.
		/// </summary>
		private void PostScanProgress(int percent, long done, long total)
		{
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = 50;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateScanProgressBars, reading);
		}

		private void PostEraseReset(int unused)
		{
			syncContext.Post(ResetEraseDisplay, 0);
		}

		/// <summary>
		/// Like PostScanProgress: only the file bar moves, and burnProgressBar stays at 25.
		/// </summary>
		private void PostEraseProgress(int percent, long done, long total)
		{
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = 50;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateEraseProgressBars, reading);
		}

		private void PostFinalizeReset(int unused)
		{
			syncContext.Post(ResetFinalizeDisplay, 0);
		}

		private void PostFinalizeProgress(int percent, long done, long total)
		{
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = 50;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateFinalizeProgressBars, reading);
		}

		private void PostImageReset(int unused)
		{
			syncContext.Post(ResetImageDisplay, 0);
		}

		/// <summary>
		/// Like PostScanProgress: only the file bar moves, and burnProgressBar stays at 25.
		/// </summary>
		private void PostImageProgress(int percent, long done, long total)
		{
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = 50;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateImageProgressBars, reading);
		}

		private void PostCopyReset(int unused)
		{
			syncContext.Post(ResetCopyDisplay, 0);
		}

		/// <summary>
		/// TotalPercent equals percent here. UpdateCopyProgressBars turns it into 50 + percent/2, so
		/// both bars move together.
		/// </summary>
		private void PostCopyProgress(int percent, long done, long total)
		{
			Reading reading = new Reading();
			reading.FilePercent = percent;
			reading.TotalPercent = percent;
			reading.Done = done;
			reading.Total = total;
			syncContext.Post(UpdateCopyProgressBars, reading);
		}

		/// <summary>
		/// The count is boxed and posted to ShowFileCount.
		/// </summary>
		private void PostFileCount(int count)
		{
			syncContext.Post(ShowFileCount, count);
		}

		/// <summary>
		/// All six Post*Text methods post to the same AppendLogLine. They differ only in name, and
		/// each line reaches logWriter when the UI thread runs its callback.
		/// </summary>
		private void PostErrorText(string text)
		{
			syncContext.Post(AppendLogLine, text);
		}

		private void PostWarningText(string text)
		{
			syncContext.Post(AppendLogLine, text);
		}

		private void PostInfoText(string text)
		{
			syncContext.Post(AppendLogLine, text);
		}

		private void PostDetailText(string text)
		{
			syncContext.Post(AppendLogLine, text);
		}

		private void PostNoticeText(string text)
		{
			syncContext.Post(AppendLogLine, text);
		}

		private void PostHintText(string text)
		{
			syncContext.Post(AppendLogLine, text);
		}

		/// <summary>
		/// Only the error string crosses threads. The burnPhase check happens later on the UI
		/// thread, in HandleBurnDone.
		/// </summary>
		private void OnBurnDone(object sender, BurnDoneEventArgs e)
		{
			string error = e.m_strError;
			syncContext.Post(HandleBurnDone, error);
		}

		/// <summary>
		/// Posts the file name to ShowFileBurnedStatus.
		/// </summary>
		private void OnBurnFile(object sender, BurnFileEventArgs e)
		{
			string fileName = e.m_strFileName;
			syncContext.Post(ShowFileBurnedStatus, fileName);
		}

		/// <summary>
		/// The percent is truncated from float to int. The byte counts are passed through unchanged
		/// in BytesWritten and ImageSize.
		/// </summary>
		private void OnProcessProgress(object sender, ProcessEventArgs e)
		{
			// The cast truncates, so 99.9 gives 99 and 100 appears only once m_fPercent reaches
			// 100.
			int percent = (int)e.m_fPercent;
			double bytesWritten = e.m_dBytesWritten;
			double imageSize = e.m_dImageSize;
			Reading reading = new Reading();
            reading.FilePercent = percent;
			reading.TotalPercent = percent;
			reading.BytesWritten = bytesWritten;
			reading.ImageSize = imageSize;
			syncContext.Post(UpdateProcessProgress, reading);
		}

		private void OnFinalize(object sender, EventArgs e)
		{
		}

		private void OnVerifyStarted(object sender, EventArgs e)
		{
		}

		private void OnVerifyFile(object sender, VerifyFileEventArgs e)
		{
		}

		private void OnVerifyError(object sender, VerifyErrorEventArgs e)
		{
		}

		private void OnVerifyDone(object sender, VerifyDoneEventArgs e)
		{
		}

		private void OnJobDone(object sender, EventArgs e)
		{
		}

		private bool CanArrangeFiles(object sender, CompareFilesForArrangementEventArgs e)
		{
			// Returns true for every pair, whatever the event arguments hold.
			return true;
		}

		private void OnFileAdded(object sender, AddFileEventArgs e)
		{
		}

		private void OnVideoScanProgress(object sender, VideoScannerEventArgs e)
		{
			// Uses statusStrip's thread check. Invoke is synchronous, so the scanner thread waits
			// until the bar has been set.
			if (statusStrip.InvokeRequired)
			{
				ScannerDelegate scannerDelegate = new ScannerDelegate(OnVideoScanProgress);
				Invoke(scannerDelegate, new object[2] { sender, e });
			}
			else
			{
				// Convert.ToInt32 on a float rounds to the nearest integer, with ties going to
				// even: 49.5 gives 50 and 50.5 gives 50. This differs from the truncating cast in
				// OnProcessProgress. The value is not clamped before it is assigned.
				scanProgressBar.Value = Convert.ToInt32(e.m_fPercent);
			}
		}

		private void OnVideoScanDone(object sender, VideoScanDoneEventArgs e)
		{
			if (InvokeRequired)
			{
				ScanDoneDelegate method = new ScanDoneDelegate(OnVideoScanDone);
				Invoke(method, new object[2] { sender, e });
			}
			else
			{
				// The finished entry is removed before ProcessPendingTasks runs, so that call sees
				// the queue without it. Queue.Dequeue throws InvalidOperationException when the
				// queue is empty.
				pendingPaths.Dequeue();
				ProcessTasksDelegate processNext = new ProcessTasksDelegate(ProcessPendingTasks);
				// On the UI thread, Invoke runs the delegate at once rather than queuing it.
				Invoke(processNext);
            }
		}

		/// <summary>
		/// Relabels exactly fifteen items by looking up each resource string again; every other
		/// item keeps its current text. Call it again after the resource language changes to
		/// refresh these labels.
		/// </summary>
		private void ApplyLocalizedMenuText()
		{
			importItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString134());
			updateItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString135());
			exportItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString136());
			themeItemTwo.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString137());
			helpItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString138());
			supportItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString139());
			checkDriveItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString140());
			clearLogItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString141());
			logItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString142());
			reportItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString143());
			burnRetryItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString144());
			verifyItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString145());
			burnOptionsItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString146());
			burnAbortItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString147());
			aboutItem.Text = LicenseManager.Instance().GetResourceString(StringTable.GetString148());
        }

        /// <summary>
        /// Sizes 1, 2 and 3 give scaling of 16, 24 and 32. Any other value reuses the size-1 image
        /// lists but scales them to 32. Each list must keep the index order that ApplyMainMenuIcons
        /// and ApplySecondaryMenuIcons expect.
        /// </summary>
        private void ApplyToolbarSize(int size)
		{
			if (size == 1)
			{
				mainMenuStrip.ImageScalingSize = new Size(16, 16);
				ApplyMainMenuIcons(menuIconsA);
				ApplyTertiaryMenuIcons(menuIconsC);
				ApplySecondaryMenuIcons(menuIconsB);
			}
			else if (size == 2)
			{
				mainMenuStrip.ImageScalingSize = new Size(24, 24);
				ApplyMainMenuIcons(mediumIconsA);
				ApplyTertiaryMenuIcons(mediumIconsC);
				ApplySecondaryMenuIcons(largeIconsB);
			}
			else if (size == 3)
			{
				mainMenuStrip.ImageScalingSize = new Size(32, 32);
				ApplyMainMenuIcons(mediumIconsB);
				ApplyTertiaryMenuIcons(largeIconsA);
				ApplySecondaryMenuIcons(largeIconsC);
			}
			else
			{
				mainMenuStrip.ImageScalingSize = new Size(32, 32);
				ApplyMainMenuIcons(menuIconsA);
				ApplyTertiaryMenuIcons(menuIconsC);
				ApplySecondaryMenuIcons(menuIconsB);
			}
		}

		/// <summary>
		/// The image order is fixed. Index 0 is burnItem and index 9 is upgradeItem, so reordering
		/// a list changes which item gets which picture.
		/// </summary>
		private void ApplyMainMenuIcons(ImageList icons)
		{
			// Each list needs at least ten images, or Images[9] throws
			// ArgumentOutOfRangeException.
			burnItem.Image = icons.Images[0];
			exitItem.Image = icons.Images[1];
			addFilesItem.Image = icons.Images[2];
			removeItem.Image = icons.Images[3];
			clearItem.Image = icons.Images[4];
			moveUpItem.Image = icons.Images[5];
			moveDownItem.Image = icons.Images[6];
			settingsItem.Image = icons.Images[7];
			eraseItem.Image = icons.Images[8];
			upgradeItem.Image = icons.Images[9];
		}

		/// <summary>
		/// Needs at least seven images. languageItemThree gets no image here, so index 2 goes to
		/// languageItemFour, and index 5 goes to menuItemIconsA, between languageItemSix and
		/// languageItemSeven.
		/// </summary>
		private void ApplySecondaryMenuIcons(ImageList icons)
		{
			languageItemOne.Image = icons.Images[0];
			languageItemTwo.Image = icons.Images[1];
			languageItemFour.Image = icons.Images[2];
			languageItemFive.Image = icons.Images[3];
			languageItemSix.Image = icons.Images[4];
			menuItemIconsA.Image = icons.Images[5];
			languageItemSeven.Image = icons.Images[6];
		}

		/// <summary>
		/// Sizes 1, 2 and 3 scale to 32, 48 and 64. Any other value falls back to the size-3 list
		/// and scaling.
		/// </summary>
		private void ApplyToolbarIcons(int size)
		{
			System.Windows.Forms.ImageList icons = null;
			if (size == 1)
			{
				mainToolStrip.ImageScalingSize = new Size(32, 32);
				icons = toolIconsA;
			}
			else if (size == 2)
			{
				mainToolStrip.ImageScalingSize = new Size(48, 48);
				icons = smallIconsA;
			}
			else if (size == 3)
			{
				mainToolStrip.ImageScalingSize = new Size(64, 64);
				icons = smallIconsB;
			}
			else
			{
				mainToolStrip.ImageScalingSize = new Size(64, 64);
				icons = smallIconsB;
			}
			// Index order is add files, remove, settings, refresh, assistant, support. This is not
			// the order the buttons appear on the strip.
			toolAddFilesButton.Image = icons.Images[0];
			toolRemoveButton.Image = icons.Images[1];
			toolSettingsButton.Image = icons.Images[2];
			toolRefreshButton.Image = icons.Images[3];
			toolAssistantButton.Image = icons.Images[4];
			toolSupportButton.Image = icons.Images[5];
		}

        /// <summary>
        /// Size 1 uses toolIconsB at 16, size 2 uses contextIconsA at 24, and size 3 or any other
        /// value uses contextIconsB at 32.
        /// </summary>
        private void ApplyContextIcons(int size)
        {
            ImageList icons = null;
            if (size == 1)
            {
                contextMenu.ImageScalingSize = new Size(16, 16);
                icons = toolIconsB;
            }
            else if (size == 2)
            {
                contextMenu.ImageScalingSize = new Size(24, 24);
                icons = contextIconsA;
            }
            else if (size == 3)
            {
                contextMenu.ImageScalingSize = new Size(32, 32);
                icons = contextIconsB;
            }
            else
            {
                contextMenu.ImageScalingSize = new Size(32, 32);
                icons = contextIconsB;
            }
            // Needs at least seven images. Index 1 goes to contextMenuItemTwo and index 4 to
            // contextMenuItemOne, so list order does not follow the item names.
            contextCopyItem.Image = icons.Images[0];
            contextMenuItemTwo.Image = icons.Images[1];
            contextPasteItem.Image = icons.Images[2];
            contextCutItem.Image = icons.Images[3];
            contextMenuItemOne.Image = icons.Images[4];
            contextMenuItemThree.Image = icons.Images[5];
            contextMenuItemFour.Image = icons.Images[6];
        }

        private void InitializeDisplays()
		{
			// Subscribing first means the handlers are attached before the drive and option
			// refresh calls run. Busy state is cleared last, after both refreshes.
			SubscribeBurnerEvents();
			RefreshDriveList();
			RefreshBurnOptions();
			SetBusyState(false);
		}
	}
}
