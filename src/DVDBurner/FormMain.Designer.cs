using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App;
using App.Burning;

namespace DVDBurner
{
    public partial class FormMain : Form
    {
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each control's resource key doubles as its Name, so keep both equal.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMain));
            this.burnGroupBox = new GroupBox();
            this.volumeHintLabel = new Label();
            this.volumeButton = new Button();
            this.volumeLabel = new Label();
            this.outputPathBox = new TextBox();
            this.radioOptionD = new RadioButton();
            this.burnSpeedLabel = new Label();
            this.burnDriveLabel = new Label();
            this.discKindCombo = new ComboBox();
            this.radioOptionE = new RadioButton();
            this.radioOptionC = new RadioButton();
            this.refreshDrivesButton = new Button();
            this.pathLabel = new Label();
            this.comboDrive = new ComboBox();
            this.burnModeRadioB = new RadioButton();
            this.burnModeRadioA = new RadioButton();
            this.burnButton = new Button();
            this.statusStrip = new StatusStrip();
            this.fileStatusLabel = new ToolStripStatusLabel();
            this.progressStatusLabel = new ToolStripStatusLabel();
            this.mainMenuStrip = new MenuStrip();
            this.fileMenu = new ToolStripMenuItem();
            this.burnItem = new ToolStripMenuItem();
            this.stopItem = new ToolStripMenuItem();
            this.fileMenuSeparatorA = new ToolStripSeparator();
            this.exitItem = new ToolStripMenuItem();
            this.saveAsItem = new ToolStripMenuItem();
            this.addFilesItem = new ToolStripMenuItem();
            this.removeItem = new ToolStripMenuItem();
            this.clearItem = new ToolStripMenuItem();
            this.fileMenuSeparatorB = new ToolStripSeparator();
            this.moveUpItem = new ToolStripMenuItem();
            this.moveDownItem = new ToolStripMenuItem();
            this.contextSeparatorB = new ToolStripSeparator();
            this.themeItemOne = new ToolStripMenuItem();
            this.toolsMenu = new ToolStripMenuItem();
            this.settingsItem = new ToolStripMenuItem();
            this.formatItem = new ToolStripMenuItem();
            this.eraseItem = new ToolStripMenuItem();
            this.upgradeItem = new ToolStripMenuItem();
            this.aboutItem = new ToolStripMenuItem();
            this.reportItem = new ToolStripMenuItem();
            this.burnRetryItem = new ToolStripMenuItem();
            this.menuSeparatorG = new ToolStripSeparator();
            this.burnOptionsItem = new ToolStripMenuItem();
            this.exportItem = new ToolStripMenuItem();
            this.themeItemTwo = new ToolStripMenuItem();
            this.helpItem = new ToolStripMenuItem();
            this.menuSeparatorD = new ToolStripSeparator();
            this.checkDriveItem = new ToolStripMenuItem();
            this.menuSeparatorE = new ToolStripSeparator();
            this.updateItem = new ToolStripMenuItem();
            this.supportItem = new ToolStripMenuItem();
            this.verifyItem = new ToolStripMenuItem();
            this.menuSeparatorF = new ToolStripSeparator();
            this.importItem = new ToolStripMenuItem();
            this.logItem = new ToolStripMenuItem();
            this.clearLogItem = new ToolStripMenuItem();
            this.menuSeparatorH = new ToolStripSeparator();
            this.burnAbortItem = new ToolStripMenuItem();
            this.languageMenu = new ToolStripMenuItem();
            this.languageItemOne = new ToolStripMenuItem();
            this.languageItemTwo = new ToolStripMenuItem();
            this.languageItemThree = new ToolStripMenuItem();
            this.languageItemFour = new ToolStripMenuItem();
            this.languageItemFive = new ToolStripMenuItem();
            this.languageItemSix = new ToolStripMenuItem();
            this.menuItemIconsA = new ToolStripMenuItem();
            this.languageItemSeven = new ToolStripMenuItem();
            this.burnProgressBar = new ProgressBar();
            this.burnProgressLabel = new Label();
            this.scanProgressBar = new ProgressBar();
            this.statusTextLabel = new Label();
            this.speedLabel = new Label();
            this.toolTip = new ToolTip(this.components);
            this.stopButton = new Button();
            this.mainTabs = new TabControl();
            this.burnTab = new TabPage();
            this.clearButton = new Button();
            this.removeButton = new Button();
            this.addFilesButton = new Button();
            this.assistantButton = new Button();
            this.fileListView = new ListView();
            this.sizeHeader = new ColumnHeader();
            this.nameColumn = new ColumnHeader();
            this.dateColumn = new ColumnHeader();
            this.sizeColumn = new ColumnHeader();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.contextCopyItem = new ToolStripMenuItem();
            this.contextMenuItemTwo = new ToolStripMenuItem();
            this.contextSeparatorA = new ToolStripSeparator();
            this.contextPasteItem = new ToolStripMenuItem();
            this.contextCutItem = new ToolStripMenuItem();
            this.menuSeparatorC = new ToolStripSeparator();
            this.contextMenuItemOne = new ToolStripMenuItem();
            this.contextMenuItemThree = new ToolStripMenuItem();
            this.contextMenuItemFour = new ToolStripMenuItem();
            this.verifyTab = new TabPage();
            this.optionsGroupBox = new GroupBox();
            this.optionsLabel = new Label();
            this.optionsButton = new Button();
            this.optionsTextBox = new TextBox();
            this.optionsValueLabel = new Label();
            this.logTab = new TabPage();
            this.outputGroupBox = new GroupBox();
            this.outputLabel = new Label();
            this.outputButton = new Button();
            this.outputTextBox = new TextBox();
            this.outputValueLabel = new Label();
            this.mainToolStrip = new ToolStrip();
            this.toolAddFilesButton = new ToolStripButton();
            this.toolRemoveButton = new ToolStripButton();
            this.toolSeparatorB = new ToolStripSeparator();
            this.toolSettingsButton = new ToolStripButton();
            this.toolSeparatorA = new ToolStripSeparator();
            this.toolRefreshButton = new ToolStripButton();
            this.toolAssistantButton = new ToolStripButton();
            this.toolSupportButton = new ToolStripButton();
            this.dateLabel = new Label();
            this.openFileDialog = new OpenFileDialog();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.imageOpenDialog = new OpenFileDialog();
            this.uiTimer = new Timer(this.components);
            this.saveFileDialog = new SaveFileDialog();
            this.smallIconsA = new ImageList(this.components);
            this.smallIconsB = new ImageList(this.components);
            this.mediumIconsA = new ImageList(this.components);
            this.mediumIconsB = new ImageList(this.components);
            this.mediumIconsC = new ImageList(this.components);
            this.largeIconsA = new ImageList(this.components);
            this.largeIconsB = new ImageList(this.components);
            this.largeIconsC = new ImageList(this.components);
            this.contextIconsA = new ImageList(this.components);
            this.contextIconsB = new ImageList(this.components);
            this.menuIconsA = new ImageList(this.components);
            this.menuIconsB = new ImageList(this.components);
            this.menuIconsC = new ImageList(this.components);
            this.toolIconsA = new ImageList(this.components);
            this.toolIconsB = new ImageList(this.components);
            this.capacityGauge = new LevelGaugeControl();
            this.burnGroupBox.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.mainMenuStrip.SuspendLayout();
            this.mainTabs.SuspendLayout();
            this.burnTab.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.verifyTab.SuspendLayout();
            this.optionsGroupBox.SuspendLayout();
            this.logTab.SuspendLayout();
            this.outputGroupBox.SuspendLayout();
            this.mainToolStrip.SuspendLayout();
            this.SuspendLayout();
            // burnGroupBox
            this.burnGroupBox.Controls.Add(this.volumeHintLabel);
            this.burnGroupBox.Controls.Add(this.volumeButton);
            this.burnGroupBox.Controls.Add(this.volumeLabel);
            this.burnGroupBox.Controls.Add(this.outputPathBox);
            this.burnGroupBox.Controls.Add(this.radioOptionD);
            this.burnGroupBox.Controls.Add(this.burnSpeedLabel);
            this.burnGroupBox.Controls.Add(this.burnDriveLabel);
            this.burnGroupBox.Controls.Add(this.discKindCombo);
            this.burnGroupBox.Controls.Add(this.radioOptionE);
            this.burnGroupBox.Controls.Add(this.radioOptionC);
            this.burnGroupBox.Controls.Add(this.refreshDrivesButton);
            this.burnGroupBox.Controls.Add(this.pathLabel);
            this.burnGroupBox.Controls.Add(this.comboDrive);
            this.burnGroupBox.Controls.Add(this.burnModeRadioB);
            this.burnGroupBox.Controls.Add(this.burnModeRadioA);
            resources.ApplyResources(this.burnGroupBox, StringTable.GetString244());
            this.burnGroupBox.Name = StringTable.GetString244();
            this.burnGroupBox.TabStop = false;
            // volumeHintLabel
            resources.ApplyResources(this.volumeHintLabel, StringTable.GetString245());
            this.volumeHintLabel.Name = StringTable.GetString245();
            // volumeButton
            resources.ApplyResources(this.volumeButton, StringTable.GetString246());
            this.volumeButton.Name = StringTable.GetString246();
            this.volumeButton.UseVisualStyleBackColor = true;
            this.volumeButton.Click += new EventHandler(this.OnBrowseOutputClicked);
            // volumeLabel
            resources.ApplyResources(this.volumeLabel, StringTable.GetString247());
            this.volumeLabel.Name = StringTable.GetString247();
            // outputPathBox
            resources.ApplyResources(this.outputPathBox, StringTable.GetString248());
            this.outputPathBox.Name = StringTable.GetString248();
            // radioOptionD
            this.radioOptionD.AutoCheck = false;
            resources.ApplyResources(this.radioOptionD, StringTable.GetString249());
            this.radioOptionD.Name = StringTable.GetString249();
            this.radioOptionD.UseVisualStyleBackColor = true;
            this.radioOptionD.Click += new EventHandler(this.OnOptionDChecked);
            // burnSpeedLabel
            resources.ApplyResources(this.burnSpeedLabel, StringTable.GetString250());
            this.burnSpeedLabel.Name = StringTable.GetString250();
            // burnDriveLabel
            resources.ApplyResources(this.burnDriveLabel, StringTable.GetString251());
            this.burnDriveLabel.Name = StringTable.GetString251();
            // discKindCombo
            this.discKindCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.discKindCombo.FormattingEnabled = true;
            this.discKindCombo.Items.AddRange(new object[]
            {
                resources.GetString(StringTable.GetString252()),
                resources.GetString(StringTable.GetString253()),
                resources.GetString(StringTable.GetString254()),
                resources.GetString(StringTable.GetString255()),
                resources.GetString(StringTable.GetString256())
            });
            resources.ApplyResources(this.discKindCombo, StringTable.GetString257());
            this.discKindCombo.Name = StringTable.GetString257();
            this.discKindCombo.SelectedIndexChanged += new EventHandler(this.OnDiscKindChanged);
            // radioOptionE
            this.radioOptionE.AutoCheck = false;
            resources.ApplyResources(this.radioOptionE, StringTable.GetString258());
            this.radioOptionE.Name = StringTable.GetString258();
            this.radioOptionE.UseVisualStyleBackColor = true;
            this.radioOptionE.Click += new EventHandler(this.OnOptionEChecked);
            // radioOptionC
            this.radioOptionC.AutoCheck = false;
            resources.ApplyResources(this.radioOptionC, StringTable.GetString259());
            this.radioOptionC.Name = StringTable.GetString259();
            this.radioOptionC.UseVisualStyleBackColor = true;
            this.radioOptionC.Click += new EventHandler(this.OnOptionCChecked);
            // refreshDrivesButton
            resources.ApplyResources(this.refreshDrivesButton, StringTable.GetString260());
            this.refreshDrivesButton.Name = StringTable.GetString260();
            this.refreshDrivesButton.UseVisualStyleBackColor = true;
            this.refreshDrivesButton.Click += new EventHandler(this.OnRefreshDrivesClicked);
            // pathLabel
            resources.ApplyResources(this.pathLabel, StringTable.GetString261());
            this.pathLabel.Name = StringTable.GetString261();
            // comboDrive
            this.comboDrive.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboDrive.FormattingEnabled = true;
            resources.ApplyResources(this.comboDrive, StringTable.GetString262());
            this.comboDrive.Name = StringTable.GetString262();
            this.comboDrive.SelectedValueChanged += new EventHandler(this.OnDriveChanged);
            // burnModeRadioB
            this.burnModeRadioB.AutoCheck = false;
            resources.ApplyResources(this.burnModeRadioB, StringTable.GetString263());
            this.burnModeRadioB.Name = StringTable.GetString263();
            this.toolTip.SetToolTip(this.burnModeRadioB, resources.GetString(StringTable.GetString264()));
            this.burnModeRadioB.UseVisualStyleBackColor = true;
            this.burnModeRadioB.CheckedChanged += new EventHandler(this.SetFirstMode);
            this.burnModeRadioB.Click += new EventHandler(this.OnSingleOptionChecked);
            // burnModeRadioA
            this.burnModeRadioA.AutoCheck = false;
            resources.ApplyResources(this.burnModeRadioA, StringTable.GetString265());
            this.burnModeRadioA.Name = StringTable.GetString265();
            this.toolTip.SetToolTip(this.burnModeRadioA, resources.GetString(StringTable.GetString266()));
            this.burnModeRadioA.UseVisualStyleBackColor = true;
            this.burnModeRadioA.CheckedChanged += new EventHandler(this.SetSecondMode);
            this.burnModeRadioA.Click += new EventHandler(this.OnDualOptionChecked);
            // burnButton
            resources.ApplyResources(this.burnButton, StringTable.GetString267());
            this.burnButton.Name = StringTable.GetString267();
            this.burnButton.UseVisualStyleBackColor = true;
            this.burnButton.Click += new EventHandler(this.OnBurnRequested);
            // statusStrip
            this.statusStrip.ImageScalingSize = new Size(32, 32);
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.fileStatusLabel, this.progressStatusLabel });
            resources.ApplyResources(this.statusStrip, StringTable.GetString268());
            this.statusStrip.Name = StringTable.GetString268();
            // fileStatusLabel
            this.fileStatusLabel.Name = StringTable.GetString269();
            resources.ApplyResources(this.fileStatusLabel, StringTable.GetString269());
            // progressStatusLabel
            this.progressStatusLabel.Name = StringTable.GetString270();
            resources.ApplyResources(this.progressStatusLabel, StringTable.GetString270());
            // mainMenuStrip
            this.mainMenuStrip.Items.AddRange(new ToolStripItem[] { this.fileMenu, this.saveAsItem, this.toolsMenu, this.formatItem, this.languageMenu, this.languageItemThree });
            resources.ApplyResources(this.mainMenuStrip, StringTable.GetString271());
            this.mainMenuStrip.Name = StringTable.GetString271();
            // fileMenu
            this.fileMenu.DropDownItems.AddRange(new ToolStripItem[] { this.burnItem, this.stopItem, this.fileMenuSeparatorA, this.exitItem });
            this.fileMenu.Name = StringTable.GetString272();
            resources.ApplyResources(this.fileMenu, StringTable.GetString272());
            // burnItem
            resources.ApplyResources(this.burnItem, StringTable.GetString273());
            this.burnItem.Name = StringTable.GetString273();
            this.burnItem.Click += new EventHandler(this.OnBurnClicked);
            // stopItem
            this.stopItem.Name = StringTable.GetString274();
            resources.ApplyResources(this.stopItem, StringTable.GetString274());
            this.stopItem.Click += new EventHandler(this.OnStopClicked);
            // fileMenuSeparatorA
            this.fileMenuSeparatorA.Name = StringTable.GetString275();
            resources.ApplyResources(this.fileMenuSeparatorA, StringTable.GetString275());
            // exitItem
            resources.ApplyResources(this.exitItem, StringTable.GetString276());
            this.exitItem.Name = StringTable.GetString276();
            this.exitItem.Click += new EventHandler(this.OnExitClicked);
            // saveAsItem
            this.saveAsItem.DropDownItems.AddRange(new ToolStripItem[] { this.addFilesItem, this.removeItem, this.clearItem, this.fileMenuSeparatorB, this.moveUpItem, this.moveDownItem, this.contextSeparatorB, this.themeItemOne });
            this.saveAsItem.Name = StringTable.GetString277();
            resources.ApplyResources(this.saveAsItem, StringTable.GetString277());
            // addFilesItem
            resources.ApplyResources(this.addFilesItem, StringTable.GetString278());
            this.addFilesItem.Name = StringTable.GetString278();
            this.addFilesItem.Click += new EventHandler(this.OnAddFilesClicked);
            // removeItem
            resources.ApplyResources(this.removeItem, StringTable.GetString279());
            this.removeItem.Name = StringTable.GetString279();
            this.removeItem.Click += new EventHandler(this.OnRemoveTrackClicked);
            // clearItem
            this.clearItem.Name = StringTable.GetString280();
            resources.ApplyResources(this.clearItem, StringTable.GetString280());
            this.clearItem.Click += new EventHandler(this.OnClearTracksClicked);
            // fileMenuSeparatorB
            this.fileMenuSeparatorB.Name = StringTable.GetString281();
            resources.ApplyResources(this.fileMenuSeparatorB, StringTable.GetString281());
            // moveUpItem
            resources.ApplyResources(this.moveUpItem, StringTable.GetString282());
            this.moveUpItem.Name = StringTable.GetString282();
            this.moveUpItem.Click += new EventHandler(this.OnMoveUpClicked);
            // moveDownItem
            resources.ApplyResources(this.moveDownItem, StringTable.GetString283());
            this.moveDownItem.Name = StringTable.GetString283();
            this.moveDownItem.Click += new EventHandler(this.OnMoveDownClicked);
            // contextSeparatorB
            this.contextSeparatorB.Name = StringTable.GetString284();
            resources.ApplyResources(this.contextSeparatorB, StringTable.GetString284());
            // themeItemOne
            resources.ApplyResources(this.themeItemOne, StringTable.GetString285());
            this.themeItemOne.Name = StringTable.GetString285();
            this.themeItemOne.Click += new EventHandler(this.OnBlankClicked);
            // toolsMenu
            this.toolsMenu.DropDownItems.AddRange(new ToolStripItem[] { this.settingsItem });
            this.toolsMenu.Name = StringTable.GetString286();
            resources.ApplyResources(this.toolsMenu, StringTable.GetString286());
            // settingsItem
            resources.ApplyResources(this.settingsItem, StringTable.GetString287());
            this.settingsItem.Name = StringTable.GetString287();
            this.settingsItem.Click += new EventHandler(this.OnSettingsClicked);
            // formatItem
            this.formatItem.DropDownItems.AddRange(new ToolStripItem[] { this.eraseItem, this.upgradeItem, this.aboutItem });
            this.formatItem.Name = StringTable.GetString288();
            resources.ApplyResources(this.formatItem, StringTable.GetString288());
            // eraseItem
            resources.ApplyResources(this.eraseItem, StringTable.GetString289());
            this.eraseItem.Name = StringTable.GetString289();
            this.eraseItem.Click += new EventHandler(this.OnEraseClicked);
            // upgradeItem
            this.upgradeItem.Name = StringTable.GetString290();
            resources.ApplyResources(this.upgradeItem, StringTable.GetString290());
            this.upgradeItem.Click += new EventHandler(this.OnPlaceholderClicked);
            // aboutItem
            this.aboutItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                this.reportItem, this.burnRetryItem, this.menuSeparatorG, this.burnOptionsItem, this.exportItem,
                this.themeItemTwo, this.helpItem, this.menuSeparatorD, this.checkDriveItem, this.menuSeparatorE,
                this.updateItem, this.supportItem, this.verifyItem, this.menuSeparatorF, this.importItem,
                this.logItem, this.clearLogItem, this.menuSeparatorH, this.burnAbortItem
            });
            this.aboutItem.Name = StringTable.GetString291();
            resources.ApplyResources(this.aboutItem, StringTable.GetString291());
            // reportItem
            this.reportItem.Name = StringTable.GetString292();
            resources.ApplyResources(this.reportItem, StringTable.GetString292());
            this.reportItem.Click += new EventHandler(this.OnMenuItem1Clicked);
            // burnRetryItem
            this.burnRetryItem.Name = StringTable.GetString293();
            resources.ApplyResources(this.burnRetryItem, StringTable.GetString293());
            this.burnRetryItem.Click += new EventHandler(this.OnMenuItem2Clicked);
            // menuSeparatorG
            this.menuSeparatorG.Name = StringTable.GetString294();
            resources.ApplyResources(this.menuSeparatorG, StringTable.GetString294());
            // burnOptionsItem
            this.burnOptionsItem.Name = StringTable.GetString295();
            resources.ApplyResources(this.burnOptionsItem, StringTable.GetString295());
            this.burnOptionsItem.Click += new EventHandler(this.OnMenuItem3Clicked);
            // exportItem
            this.exportItem.Name = StringTable.GetString296();
            resources.ApplyResources(this.exportItem, StringTable.GetString296());
            this.exportItem.Click += new EventHandler(this.OnWebsiteClicked);
            // themeItemTwo
            this.themeItemTwo.Name = StringTable.GetString297();
            resources.ApplyResources(this.themeItemTwo, StringTable.GetString297());
            this.themeItemTwo.Click += new EventHandler(this.OnForumClicked);
            // helpItem
            this.helpItem.Name = StringTable.GetString298();
            resources.ApplyResources(this.helpItem, StringTable.GetString298());
            this.helpItem.Click += new EventHandler(this.OnDocsClicked);
            // menuSeparatorD
            this.menuSeparatorD.Name = StringTable.GetString299();
            resources.ApplyResources(this.menuSeparatorD, StringTable.GetString299());
            // checkDriveItem
            this.checkDriveItem.Name = StringTable.GetString300();
            resources.ApplyResources(this.checkDriveItem, StringTable.GetString300());
            this.checkDriveItem.Click += new EventHandler(this.OnDonateClicked);
            // menuSeparatorE
            this.menuSeparatorE.Name = StringTable.GetString301();
            resources.ApplyResources(this.menuSeparatorE, StringTable.GetString301());
            // updateItem
            this.updateItem.Name = StringTable.GetString302();
            resources.ApplyResources(this.updateItem, StringTable.GetString302());
            this.updateItem.Click += new EventHandler(this.OnAboutClicked);
            // supportItem
            this.supportItem.Name = StringTable.GetString303();
            resources.ApplyResources(this.supportItem, StringTable.GetString303());
            this.supportItem.Click += new EventHandler(this.OnLicenseClicked);
            // verifyItem
            this.verifyItem.Name = StringTable.GetString304();
            resources.ApplyResources(this.verifyItem, StringTable.GetString304());
            this.verifyItem.Click += new EventHandler(this.OnPurchaseClicked);
            // menuSeparatorF
            this.menuSeparatorF.Name = StringTable.GetString305();
            resources.ApplyResources(this.menuSeparatorF, StringTable.GetString305());
            // importItem
            this.importItem.Name = StringTable.GetString306();
            resources.ApplyResources(this.importItem, StringTable.GetString306());
            this.importItem.Click += new EventHandler(this.OnUpdateCheckClicked);
            // logItem
            this.logItem.Name = StringTable.GetString307();
            resources.ApplyResources(this.logItem, StringTable.GetString307());
            this.logItem.Click += new EventHandler(this.OnContactClicked);
            // clearLogItem
            this.clearLogItem.Name = StringTable.GetString308();
            resources.ApplyResources(this.clearLogItem, StringTable.GetString308());
            this.clearLogItem.Click += new EventHandler(this.OnTranslateClicked);
            // menuSeparatorH
            this.menuSeparatorH.Name = StringTable.GetString309();
            resources.ApplyResources(this.menuSeparatorH, StringTable.GetString309());
            // burnAbortItem
            this.burnAbortItem.Name = StringTable.GetString310();
            resources.ApplyResources(this.burnAbortItem, StringTable.GetString310());
            this.burnAbortItem.Click += new EventHandler(this.OnMenuItem4Clicked);
            // languageMenu
            this.languageMenu.DropDownItems.AddRange(new ToolStripItem[] { this.languageItemOne, this.languageItemTwo });
            this.languageMenu.Name = StringTable.GetString311();
            resources.ApplyResources(this.languageMenu, StringTable.GetString311());
            // languageItemOne
            resources.ApplyResources(this.languageItemOne, StringTable.GetString312());
            this.languageItemOne.Name = StringTable.GetString312();
            this.languageItemOne.Click += new EventHandler(this.OnOpenLogClicked);
            // languageItemTwo
            resources.ApplyResources(this.languageItemTwo, StringTable.GetString313());
            this.languageItemTwo.Name = StringTable.GetString313();
            this.languageItemTwo.Click += new EventHandler(this.OnRefreshClicked);
            // languageItemThree
            this.languageItemThree.DropDownItems.AddRange(new ToolStripItem[] { this.languageItemFour, this.languageItemFive, this.languageItemSix, this.menuItemIconsA, this.languageItemSeven });
            this.languageItemThree.Name = StringTable.GetString314();
            resources.ApplyResources(this.languageItemThree, StringTable.GetString314());
            // languageItemFour
            resources.ApplyResources(this.languageItemFour, StringTable.GetString315());
            this.languageItemFour.Name = StringTable.GetString315();
            this.languageItemFour.Click += new EventHandler(this.OnAssistantClicked);
            // languageItemFive
            resources.ApplyResources(this.languageItemFive, StringTable.GetString316());
            this.languageItemFive.Name = StringTable.GetString316();
            this.languageItemFive.Click += new EventHandler(this.OnHomepageClicked);
            // languageItemSix
            this.languageItemSix.Name = StringTable.GetString317();
            resources.ApplyResources(this.languageItemSix, StringTable.GetString317());
            this.languageItemSix.Click += new EventHandler(this.OnReportClicked);
            // menuItemIconsA
            this.menuItemIconsA.Name = StringTable.GetString318();
            resources.ApplyResources(this.menuItemIconsA, StringTable.GetString318());
            this.menuItemIconsA.Click += new EventHandler(this.OnSupportClicked);
            // languageItemSeven
            resources.ApplyResources(this.languageItemSeven, StringTable.GetString319());
            this.languageItemSeven.Name = StringTable.GetString319();
            this.languageItemSeven.Click += new EventHandler(this.OnShowBusyClicked);
            // burnProgressBar
            resources.ApplyResources(this.burnProgressBar, StringTable.GetString320());
            this.burnProgressBar.Name = StringTable.GetString320();
            // burnProgressLabel
            resources.ApplyResources(this.burnProgressLabel, StringTable.GetString321());
            this.burnProgressLabel.Name = StringTable.GetString321();
            // scanProgressBar
            resources.ApplyResources(this.scanProgressBar, StringTable.GetString322());
            this.scanProgressBar.Name = StringTable.GetString322();
            // statusTextLabel
            resources.ApplyResources(this.statusTextLabel, StringTable.GetString323());
            this.statusTextLabel.Name = StringTable.GetString323();
            // speedLabel
            resources.ApplyResources(this.speedLabel, StringTable.GetString324());
            this.speedLabel.Name = StringTable.GetString324();
            // stopButton
            resources.ApplyResources(this.stopButton, StringTable.GetString325());
            this.stopButton.Name = StringTable.GetString325();
            this.stopButton.UseVisualStyleBackColor = true;
            this.stopButton.Click += new EventHandler(this.OnStopRequested);
            // mainTabs
            this.mainTabs.Controls.Add(this.burnTab);
            this.mainTabs.Controls.Add(this.verifyTab);
            this.mainTabs.Controls.Add(this.logTab);
            resources.ApplyResources(this.mainTabs, StringTable.GetString326());
            this.mainTabs.Name = StringTable.GetString326();
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.SelectedIndexChanged += new EventHandler(this.OnTabIndexChanged);
            // burnTab
            this.burnTab.Controls.Add(this.clearButton);
            this.burnTab.Controls.Add(this.removeButton);
            this.burnTab.Controls.Add(this.addFilesButton);
            this.burnTab.Controls.Add(this.assistantButton);
            this.burnTab.Controls.Add(this.fileListView);
            resources.ApplyResources(this.burnTab, StringTable.GetString327());
            this.burnTab.Name = StringTable.GetString327();
            this.burnTab.UseVisualStyleBackColor = true;
            // clearButton
            resources.ApplyResources(this.clearButton, StringTable.GetString328());
            this.clearButton.Name = StringTable.GetString328();
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new EventHandler(this.OnClearButtonClicked);
            // removeButton
            resources.ApplyResources(this.removeButton, StringTable.GetString329());
            this.removeButton.Name = StringTable.GetString329();
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(this.OnRemoveButtonClicked);
            // addFilesButton
            resources.ApplyResources(this.addFilesButton, StringTable.GetString330());
            this.addFilesButton.Name = StringTable.GetString330();
            this.addFilesButton.UseVisualStyleBackColor = true;
            this.addFilesButton.Click += new EventHandler(this.OnAddFilesButtonClicked);
            // assistantButton
            resources.ApplyResources(this.assistantButton, StringTable.GetString331());
            this.assistantButton.Name = StringTable.GetString331();
            this.assistantButton.UseVisualStyleBackColor = true;
            this.assistantButton.Click += new EventHandler(this.OnAssistantButtonClicked);
            // fileListView
            this.fileListView.Columns.AddRange(new ColumnHeader[] { this.sizeHeader, this.nameColumn, this.dateColumn, this.sizeColumn });
            this.fileListView.ContextMenuStrip = this.contextMenu;
            this.fileListView.FullRowSelect = true;
            this.fileListView.GridLines = true;
            resources.ApplyResources(this.fileListView, StringTable.GetString332());
            this.fileListView.Name = StringTable.GetString332();
            this.fileListView.UseCompatibleStateImageBehavior = false;
            this.fileListView.View = View.Details;
            resources.ApplyResources(this.sizeHeader, StringTable.GetString333());
            resources.ApplyResources(this.nameColumn, StringTable.GetString334());
            resources.ApplyResources(this.dateColumn, StringTable.GetString335());
            resources.ApplyResources(this.sizeColumn, StringTable.GetString336());
            // contextMenu
            this.contextMenu.Items.AddRange(new ToolStripItem[]
            {
                this.contextCopyItem, this.contextMenuItemTwo, this.contextSeparatorA, this.contextPasteItem, this.contextCutItem,
                this.menuSeparatorC, this.contextMenuItemOne, this.contextMenuItemThree, this.contextMenuItemFour
            });
            this.contextMenu.Name = StringTable.GetString337();
            resources.ApplyResources(this.contextMenu, StringTable.GetString337());
            // contextCopyItem
            resources.ApplyResources(this.contextCopyItem, StringTable.GetString338());
            this.contextCopyItem.Name = StringTable.GetString338();
            this.contextCopyItem.Click += new EventHandler(this.OnTrackDoubleClicked);
            // contextMenuItemTwo
            this.contextMenuItemTwo.Name = StringTable.GetString339();
            resources.ApplyResources(this.contextMenuItemTwo, StringTable.GetString339());
            this.contextMenuItemTwo.Click += new EventHandler(this.OnUpdateKeyPressed);
            // contextSeparatorA
            this.contextSeparatorA.Name = StringTable.GetString340();
            resources.ApplyResources(this.contextSeparatorA, StringTable.GetString340());
            // contextPasteItem
            resources.ApplyResources(this.contextPasteItem, StringTable.GetString341());
            this.contextPasteItem.Name = StringTable.GetString341();
            this.contextPasteItem.Click += new EventHandler(this.OnMoveUpKeyPressed);
            // contextCutItem
            resources.ApplyResources(this.contextCutItem, StringTable.GetString342());
            this.contextCutItem.Name = StringTable.GetString342();
            this.contextCutItem.Click += new EventHandler(this.OnMoveDownKeyPressed);
            // menuSeparatorC
            this.menuSeparatorC.Name = StringTable.GetString343();
            resources.ApplyResources(this.menuSeparatorC, StringTable.GetString343());
            // contextMenuItemOne
            resources.ApplyResources(this.contextMenuItemOne, StringTable.GetString344());
            this.contextMenuItemOne.Name = StringTable.GetString344();
            this.contextMenuItemOne.Click += new EventHandler(this.OnAddFilesMenuClicked);
            // contextMenuItemThree
            resources.ApplyResources(this.contextMenuItemThree, StringTable.GetString345());
            this.contextMenuItemThree.Name = StringTable.GetString345();
            this.contextMenuItemThree.Click += new EventHandler(this.OnRemoveMenuClicked);
            // contextMenuItemFour
            this.contextMenuItemFour.Name = StringTable.GetString346();
            resources.ApplyResources(this.contextMenuItemFour, StringTable.GetString346());
            this.contextMenuItemFour.Click += new EventHandler(this.OnClearMenuClicked);
            // verifyTab
            this.verifyTab.Controls.Add(this.optionsGroupBox);
            resources.ApplyResources(this.verifyTab, StringTable.GetString347());
            this.verifyTab.Name = StringTable.GetString347();
            this.verifyTab.UseVisualStyleBackColor = true;
            // optionsGroupBox
            this.optionsGroupBox.BackColor = Color.Transparent;
            this.optionsGroupBox.Controls.Add(this.optionsLabel);
            this.optionsGroupBox.Controls.Add(this.optionsButton);
            this.optionsGroupBox.Controls.Add(this.optionsTextBox);
            this.optionsGroupBox.Controls.Add(this.optionsValueLabel);
            this.optionsGroupBox.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(this.optionsGroupBox, StringTable.GetString348());
            this.optionsGroupBox.Name = StringTable.GetString348();
            this.optionsGroupBox.TabStop = false;
            // optionsLabel
            resources.ApplyResources(this.optionsLabel, StringTable.GetString349());
            this.optionsLabel.Name = StringTable.GetString349();
            // optionsButton
            resources.ApplyResources(this.optionsButton, StringTable.GetString350());
            this.optionsButton.Name = StringTable.GetString350();
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new EventHandler(this.OnOptionsBrowseClicked);
            // optionsTextBox
            resources.ApplyResources(this.optionsTextBox, StringTable.GetString351());
            this.optionsTextBox.Name = StringTable.GetString351();
            this.optionsTextBox.ReadOnly = true;
            // optionsValueLabel
            resources.ApplyResources(this.optionsValueLabel, StringTable.GetString352());
            this.optionsValueLabel.Name = StringTable.GetString352();
            // logTab
            this.logTab.Controls.Add(this.outputGroupBox);
            resources.ApplyResources(this.logTab, StringTable.GetString353());
            this.logTab.Name = StringTable.GetString353();
            this.logTab.UseVisualStyleBackColor = true;
            // outputGroupBox
            this.outputGroupBox.Controls.Add(this.outputLabel);
            this.outputGroupBox.Controls.Add(this.outputButton);
            this.outputGroupBox.Controls.Add(this.outputTextBox);
            this.outputGroupBox.Controls.Add(this.outputValueLabel);
            resources.ApplyResources(this.outputGroupBox, StringTable.GetString354());
            this.outputGroupBox.Name = StringTable.GetString354();
            this.outputGroupBox.TabStop = false;
            // outputLabel
            resources.ApplyResources(this.outputLabel, StringTable.GetString355());
            this.outputLabel.Name = StringTable.GetString355();
            // outputButton
            resources.ApplyResources(this.outputButton, StringTable.GetString356());
            this.outputButton.Name = StringTable.GetString356();
            this.outputButton.UseVisualStyleBackColor = true;
            this.outputButton.Click += new EventHandler(this.OnOutputBrowseClicked);
            // outputTextBox
            resources.ApplyResources(this.outputTextBox, StringTable.GetString357());
            this.outputTextBox.Name = StringTable.GetString357();
            this.outputTextBox.ReadOnly = true;
            // outputValueLabel
            resources.ApplyResources(this.outputValueLabel, StringTable.GetString358());
            this.outputValueLabel.Name = StringTable.GetString358();
            // mainToolStrip
            this.mainToolStrip.BackColor = Color.Transparent;
            resources.ApplyResources(this.mainToolStrip, StringTable.GetString359());
            this.mainToolStrip.ImageScalingSize = new Size(32, 32);
            this.mainToolStrip.Items.AddRange(new ToolStripItem[]
            {
                this.toolAddFilesButton, this.toolRemoveButton, this.toolSeparatorB, this.toolSettingsButton,
                this.toolSeparatorA, this.toolRefreshButton, this.toolAssistantButton, this.toolSupportButton
            });
            this.mainToolStrip.Name = StringTable.GetString359();
            // toolAddFilesButton
            resources.ApplyResources(this.toolAddFilesButton, StringTable.GetString360());
            this.toolAddFilesButton.Name = StringTable.GetString360();
            this.toolAddFilesButton.Click += new EventHandler(this.OnAddFilesKeyPressed);
            // toolRemoveButton
            resources.ApplyResources(this.toolRemoveButton, StringTable.GetString361());
            this.toolRemoveButton.Name = StringTable.GetString361();
            this.toolRemoveButton.Click += new EventHandler(this.OnRemoveKeyPressed);
            // toolSeparatorB
            this.toolSeparatorB.Name = StringTable.GetString362();
            resources.ApplyResources(this.toolSeparatorB, StringTable.GetString362());
            // toolSettingsButton
            resources.ApplyResources(this.toolSettingsButton, StringTable.GetString363());
            this.toolSettingsButton.Name = StringTable.GetString363();
            this.toolSettingsButton.Click += new EventHandler(this.OnSettingsKeyPressed);
            // toolSeparatorA
            this.toolSeparatorA.Name = StringTable.GetString364();
            resources.ApplyResources(this.toolSeparatorA, StringTable.GetString364());
            // toolRefreshButton
            resources.ApplyResources(this.toolRefreshButton, StringTable.GetString365());
            this.toolRefreshButton.Name = StringTable.GetString365();
            this.toolRefreshButton.Click += new EventHandler(this.OnRefreshKeyPressed);
            // toolAssistantButton
            resources.ApplyResources(this.toolAssistantButton, StringTable.GetString366());
            this.toolAssistantButton.Name = StringTable.GetString366();
            this.toolAssistantButton.Click += new EventHandler(this.OnAssistantKeyPressed);
            // toolSupportButton
            resources.ApplyResources(this.toolSupportButton, StringTable.GetString367());
            this.toolSupportButton.Name = StringTable.GetString367();
            this.toolSupportButton.Click += new EventHandler(this.OnFeedbackClicked);
            // dateLabel
            resources.ApplyResources(this.dateLabel, StringTable.GetString368());
            this.dateLabel.Name = StringTable.GetString368();
            // openFileDialog
            resources.ApplyResources(this.openFileDialog, StringTable.GetString369());
            this.openFileDialog.Multiselect = true;
            // imageOpenDialog
            resources.ApplyResources(this.imageOpenDialog, StringTable.GetString370());
            // uiTimer
            this.uiTimer.Tick += new EventHandler(this.OnUiTimerTick);
            // saveFileDialog
            this.saveFileDialog.DefaultExt = StringTable.GetString371();
            resources.ApplyResources(this.saveFileDialog, StringTable.GetString372());
            // smallIconsA
            this.smallIconsA.ColorDepth = ColorDepth.Depth32Bit;
            this.smallIconsA.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString373());
            this.smallIconsA.TransparentColor = Color.Transparent;
            this.smallIconsA.Images.SetKeyName(0, StringTable.GetString374());
            this.smallIconsA.Images.SetKeyName(1, StringTable.GetString375());
            this.smallIconsA.Images.SetKeyName(2, StringTable.GetString376());
            this.smallIconsA.Images.SetKeyName(3, StringTable.GetString377());
            this.smallIconsA.Images.SetKeyName(4, StringTable.GetString378());
            this.smallIconsA.Images.SetKeyName(5, StringTable.GetString379());
            // smallIconsB
            this.smallIconsB.ColorDepth = ColorDepth.Depth32Bit;
            this.smallIconsB.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString380());
            this.smallIconsB.TransparentColor = Color.Transparent;
            this.smallIconsB.Images.SetKeyName(0, StringTable.GetString381());
            this.smallIconsB.Images.SetKeyName(1, StringTable.GetString382());
            this.smallIconsB.Images.SetKeyName(2, StringTable.GetString383());
            this.smallIconsB.Images.SetKeyName(3, StringTable.GetString384());
            this.smallIconsB.Images.SetKeyName(4, StringTable.GetString385());
            this.smallIconsB.Images.SetKeyName(5, StringTable.GetString386());
            // mediumIconsA
            this.mediumIconsA.ColorDepth = ColorDepth.Depth32Bit;
            this.mediumIconsA.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString387());
            this.mediumIconsA.TransparentColor = Color.Transparent;
            this.mediumIconsA.Images.SetKeyName(0, StringTable.GetString388());
            this.mediumIconsA.Images.SetKeyName(1, StringTable.GetString389());
            this.mediumIconsA.Images.SetKeyName(2, StringTable.GetString390());
            this.mediumIconsA.Images.SetKeyName(3, StringTable.GetString391());
            this.mediumIconsA.Images.SetKeyName(4, StringTable.GetString392());
            this.mediumIconsA.Images.SetKeyName(5, StringTable.GetString393());
            this.mediumIconsA.Images.SetKeyName(6, StringTable.GetString394());
            this.mediumIconsA.Images.SetKeyName(7, StringTable.GetString395());
            this.mediumIconsA.Images.SetKeyName(8, StringTable.GetString396());
            this.mediumIconsA.Images.SetKeyName(9, StringTable.GetString397());
            // mediumIconsB
            this.mediumIconsB.ColorDepth = ColorDepth.Depth32Bit;
            this.mediumIconsB.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString398());
            this.mediumIconsB.TransparentColor = Color.Transparent;
            this.mediumIconsB.Images.SetKeyName(0, StringTable.GetString399());
            this.mediumIconsB.Images.SetKeyName(1, StringTable.GetString400());
            this.mediumIconsB.Images.SetKeyName(2, StringTable.GetString401());
            this.mediumIconsB.Images.SetKeyName(3, StringTable.GetString402());
            this.mediumIconsB.Images.SetKeyName(4, StringTable.GetString403());
            this.mediumIconsB.Images.SetKeyName(5, StringTable.GetString404());
            this.mediumIconsB.Images.SetKeyName(6, StringTable.GetString405());
            this.mediumIconsB.Images.SetKeyName(7, StringTable.GetString406());
            this.mediumIconsB.Images.SetKeyName(8, StringTable.GetString407());
            this.mediumIconsB.Images.SetKeyName(9, StringTable.GetString408());
            // mediumIconsC
            this.mediumIconsC.ColorDepth = ColorDepth.Depth32Bit;
            this.mediumIconsC.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString409());
            this.mediumIconsC.TransparentColor = Color.Transparent;
            this.mediumIconsC.Images.SetKeyName(0, StringTable.GetString410());
            this.mediumIconsC.Images.SetKeyName(1, StringTable.GetString411());
            this.mediumIconsC.Images.SetKeyName(2, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(3, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(4, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(5, StringTable.GetString413());
            this.mediumIconsC.Images.SetKeyName(6, StringTable.GetString414());
            this.mediumIconsC.Images.SetKeyName(7, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(8, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(9, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(10, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(11, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(12, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(13, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(14, StringTable.GetString412());
            this.mediumIconsC.Images.SetKeyName(15, StringTable.GetString415());
            // largeIconsA
            this.largeIconsA.ColorDepth = ColorDepth.Depth32Bit;
            this.largeIconsA.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString416());
            this.largeIconsA.TransparentColor = Color.Transparent;
            this.largeIconsA.Images.SetKeyName(0, StringTable.GetString417());
            this.largeIconsA.Images.SetKeyName(1, StringTable.GetString418());
            this.largeIconsA.Images.SetKeyName(2, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(3, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(4, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(5, StringTable.GetString420());
            this.largeIconsA.Images.SetKeyName(6, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(7, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(8, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(9, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(10, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(11, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(12, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(13, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(14, StringTable.GetString419());
            this.largeIconsA.Images.SetKeyName(15, StringTable.GetString421());
            // largeIconsB
            this.largeIconsB.ColorDepth = ColorDepth.Depth32Bit;
            this.largeIconsB.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString422());
            this.largeIconsB.TransparentColor = Color.Transparent;
            this.largeIconsB.Images.SetKeyName(0, StringTable.GetString423());
            this.largeIconsB.Images.SetKeyName(1, StringTable.GetString424());
            this.largeIconsB.Images.SetKeyName(2, StringTable.GetString425());
            this.largeIconsB.Images.SetKeyName(3, StringTable.GetString426());
            this.largeIconsB.Images.SetKeyName(4, StringTable.GetString427());
            this.largeIconsB.Images.SetKeyName(5, StringTable.GetString428());
            this.largeIconsB.Images.SetKeyName(6, StringTable.GetString429());
            // largeIconsC
            this.largeIconsC.ColorDepth = ColorDepth.Depth32Bit;
            this.largeIconsC.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString430());
            this.largeIconsC.TransparentColor = Color.Transparent;
            this.largeIconsC.Images.SetKeyName(0, StringTable.GetString431());
            this.largeIconsC.Images.SetKeyName(1, StringTable.GetString432());
            this.largeIconsC.Images.SetKeyName(2, StringTable.GetString433());
            this.largeIconsC.Images.SetKeyName(3, StringTable.GetString434());
            this.largeIconsC.Images.SetKeyName(4, StringTable.GetString435());
            this.largeIconsC.Images.SetKeyName(5, StringTable.GetString436());
            this.largeIconsC.Images.SetKeyName(6, StringTable.GetString437());
            // contextIconsA
            this.contextIconsA.ColorDepth = ColorDepth.Depth32Bit;
            this.contextIconsA.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString438());
            this.contextIconsA.TransparentColor = Color.Transparent;
            this.contextIconsA.Images.SetKeyName(0, StringTable.GetString439());
            this.contextIconsA.Images.SetKeyName(1, StringTable.GetString440());
            this.contextIconsA.Images.SetKeyName(2, StringTable.GetString393());
            this.contextIconsA.Images.SetKeyName(3, StringTable.GetString394());
            this.contextIconsA.Images.SetKeyName(4, StringTable.GetString390());
            this.contextIconsA.Images.SetKeyName(5, StringTable.GetString391());
            this.contextIconsA.Images.SetKeyName(6, StringTable.GetString392());
            // contextIconsB
            this.contextIconsB.ColorDepth = ColorDepth.Depth32Bit;
            this.contextIconsB.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString441());
            this.contextIconsB.TransparentColor = Color.Transparent;
            this.contextIconsB.Images.SetKeyName(0, StringTable.GetString442());
            this.contextIconsB.Images.SetKeyName(1, StringTable.GetString443());
            this.contextIconsB.Images.SetKeyName(2, StringTable.GetString404());
            this.contextIconsB.Images.SetKeyName(3, StringTable.GetString405());
            this.contextIconsB.Images.SetKeyName(4, StringTable.GetString401());
            this.contextIconsB.Images.SetKeyName(5, StringTable.GetString402());
            this.contextIconsB.Images.SetKeyName(6, StringTable.GetString403());
            // menuIconsA
            this.menuIconsA.ColorDepth = ColorDepth.Depth32Bit;
            this.menuIconsA.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString444());
            this.menuIconsA.TransparentColor = Color.Transparent;
            this.menuIconsA.Images.SetKeyName(0, StringTable.GetString445());
            this.menuIconsA.Images.SetKeyName(1, StringTable.GetString446());
            this.menuIconsA.Images.SetKeyName(2, StringTable.GetString447());
            this.menuIconsA.Images.SetKeyName(3, StringTable.GetString448());
            this.menuIconsA.Images.SetKeyName(4, StringTable.GetString449());
            this.menuIconsA.Images.SetKeyName(5, StringTable.GetString450());
            this.menuIconsA.Images.SetKeyName(6, StringTable.GetString451());
            this.menuIconsA.Images.SetKeyName(7, StringTable.GetString452());
            this.menuIconsA.Images.SetKeyName(8, StringTable.GetString453());
            this.menuIconsA.Images.SetKeyName(9, StringTable.GetString454());
            // menuIconsB
            this.menuIconsB.ColorDepth = ColorDepth.Depth32Bit;
            this.menuIconsB.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString455());
            this.menuIconsB.TransparentColor = Color.Transparent;
            this.menuIconsB.Images.SetKeyName(0, StringTable.GetString456());
            this.menuIconsB.Images.SetKeyName(1, StringTable.GetString457());
            this.menuIconsB.Images.SetKeyName(2, StringTable.GetString458());
            this.menuIconsB.Images.SetKeyName(3, StringTable.GetString459());
            this.menuIconsB.Images.SetKeyName(4, StringTable.GetString460());
            this.menuIconsB.Images.SetKeyName(5, StringTable.GetString461());
            this.menuIconsB.Images.SetKeyName(6, StringTable.GetString462());
            // menuIconsC
            this.menuIconsC.ColorDepth = ColorDepth.Depth32Bit;
            this.menuIconsC.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString463());
            this.menuIconsC.TransparentColor = Color.Transparent;
            this.menuIconsC.Images.SetKeyName(0, StringTable.GetString464());
            this.menuIconsC.Images.SetKeyName(1, StringTable.GetString465());
            this.menuIconsC.Images.SetKeyName(2, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(3, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(4, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(5, StringTable.GetString467());
            this.menuIconsC.Images.SetKeyName(6, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(7, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(8, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(9, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(10, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(11, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(12, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(13, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(14, StringTable.GetString466());
            this.menuIconsC.Images.SetKeyName(15, StringTable.GetString468());
            // toolIconsA
            this.toolIconsA.ColorDepth = ColorDepth.Depth32Bit;
            this.toolIconsA.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString469());
            this.toolIconsA.TransparentColor = Color.Transparent;
            this.toolIconsA.Images.SetKeyName(0, StringTable.GetString401());
            this.toolIconsA.Images.SetKeyName(1, StringTable.GetString402());
            this.toolIconsA.Images.SetKeyName(2, StringTable.GetString406());
            this.toolIconsA.Images.SetKeyName(3, StringTable.GetString432());
            this.toolIconsA.Images.SetKeyName(4, StringTable.GetString433());
            this.toolIconsA.Images.SetKeyName(5, StringTable.GetString436());
            // toolIconsB
            this.toolIconsB.ColorDepth = ColorDepth.Depth32Bit;
            this.toolIconsB.ImageStream = (ImageListStreamer)resources.GetObject(StringTable.GetString470());
            this.toolIconsB.TransparentColor = Color.Transparent;
            this.toolIconsB.Images.SetKeyName(0, StringTable.GetString471());
            this.toolIconsB.Images.SetKeyName(1, StringTable.GetString472());
            this.toolIconsB.Images.SetKeyName(2, StringTable.GetString450());
            this.toolIconsB.Images.SetKeyName(3, StringTable.GetString451());
            this.toolIconsB.Images.SetKeyName(4, StringTable.GetString447());
            this.toolIconsB.Images.SetKeyName(5, StringTable.GetString448());
            this.toolIconsB.Images.SetKeyName(6, StringTable.GetString449());
            // capacityGauge
            this.capacityGauge.MidThreshold = 100;
            this.capacityGauge.MidText = StringTable.GetString41();
            this.capacityGauge.LowThreshold = 88;
            this.capacityGauge.LowText = StringTable.GetString43();
            this.capacityGauge.MaxText = StringTable.GetString45();
            this.capacityGauge.Value = 0;
            this.capacityGauge.Maximum = 112;
            this.capacityGauge.MinText = StringTable.GetString39();
            resources.ApplyResources(this.capacityGauge, StringTable.GetString473());
            this.capacityGauge.Name = StringTable.GetString473();
            // FormMain
            resources.ApplyResources(this, StringTable.GetString23());
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.capacityGauge);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.speedLabel);
            this.Controls.Add(this.burnProgressBar);
            this.Controls.Add(this.burnProgressLabel);
            this.Controls.Add(this.scanProgressBar);
            this.Controls.Add(this.statusTextLabel);
            this.Controls.Add(this.mainMenuStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.burnButton);
            this.Controls.Add(this.burnGroupBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = StringTable.GetString474();
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
            this.Load += new EventHandler(this.OnFormLoad);
            if (typeof(Form).GetEvent("DpiChanged") != null)
                this.SubscribeDpiChanged();
            this.Paint += new PaintEventHandler(this.OnPaintRequested);
            this.burnGroupBox.ResumeLayout(false);
            this.burnGroupBox.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.mainTabs.ResumeLayout(false);
            this.burnTab.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.verifyTab.ResumeLayout(false);
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            this.logTab.ResumeLayout(false);
            this.outputGroupBox.ResumeLayout(false);
            this.outputGroupBox.PerformLayout();
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Kept apart from InitializeComponent: a runtime whose Form has no DpiChanged event
        /// fails only if this method runs.
        /// </summary>
        private void SubscribeDpiChanged()
        {
            this.DpiChanged += new DpiChangedEventHandler(this.OnDpiChanged);
        }
    }
}
