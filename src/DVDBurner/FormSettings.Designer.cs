using System.Windows.Forms;

namespace DVDBurner
{
    partial class FormSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            checkBoxRunExplorerAfterBurn = new CheckBox();
            checkBoxBackupIso = new CheckBox();
            groupBoxGeneral = new GroupBox();
            checkBoxUseFfmpeg = new CheckBox();
            btnBrowseTempDir = new Button();
            checkBoxCreateNewFolderEachTimeWhenBurningFinished = new CheckBox();
            buttonBrowseSaveFolder = new Button();
            textBoxTempDir = new TextBox();
            labelTempDir = new Label();
            comboBox_DiscType = new ComboBox();
            labelDiscType = new Label();
            comboBox_DiscTitle = new ComboBox();
            labelDiscTitle = new Label();
            checkBoxDeletePartialFilesWhenBurningFinished = new CheckBox();
            checkBoxDeleteFilesAfterBuring = new CheckBox();
            btnOk = new Button();
            btnCancel = new Button();
            folderBrowserDialog = new FolderBrowserDialog();
            groupBoxGeneral.SuspendLayout();
            SuspendLayout();
            // 
            // checkBoxRunExplorerAfterBurn
            // 
            resources.ApplyResources(checkBoxRunExplorerAfterBurn, "checkBoxRunExplorerAfterBurn");
            checkBoxRunExplorerAfterBurn.Name = "checkBoxRunExplorerAfterBurn";
            checkBoxRunExplorerAfterBurn.UseVisualStyleBackColor = true;
            // 
            // checkBoxBackupIso
            // 
            resources.ApplyResources(checkBoxBackupIso, "checkBoxBackupIso");
            checkBoxBackupIso.Checked = true;
            checkBoxBackupIso.CheckState = CheckState.Checked;
            checkBoxBackupIso.Name = "checkBoxBackupIso";
            checkBoxBackupIso.UseVisualStyleBackColor = true;
            // 
            // groupBoxGeneral
            // 
            groupBoxGeneral.Controls.Add(checkBoxUseFfmpeg);
            groupBoxGeneral.Controls.Add(btnBrowseTempDir);
            groupBoxGeneral.Controls.Add(checkBoxCreateNewFolderEachTimeWhenBurningFinished);
            groupBoxGeneral.Controls.Add(buttonBrowseSaveFolder);
            groupBoxGeneral.Controls.Add(textBoxTempDir);
            groupBoxGeneral.Controls.Add(labelTempDir);
            groupBoxGeneral.Controls.Add(comboBox_DiscType);
            groupBoxGeneral.Controls.Add(labelDiscType);
            groupBoxGeneral.Controls.Add(comboBox_DiscTitle);
            groupBoxGeneral.Controls.Add(labelDiscTitle);
            groupBoxGeneral.Controls.Add(checkBoxDeletePartialFilesWhenBurningFinished);
            groupBoxGeneral.Controls.Add(checkBoxDeleteFilesAfterBuring);
            groupBoxGeneral.Controls.Add(checkBoxBackupIso);
            groupBoxGeneral.Controls.Add(checkBoxRunExplorerAfterBurn);
            resources.ApplyResources(groupBoxGeneral, "groupBoxGeneral");
            groupBoxGeneral.Name = "groupBoxGeneral";
            groupBoxGeneral.TabStop = false;
            // 
            // checkBoxUseFfmpeg
            // 
            resources.ApplyResources(checkBoxUseFfmpeg, "checkBoxUseFfmpeg");
            checkBoxUseFfmpeg.Name = "checkBoxUseFfmpeg";
            checkBoxUseFfmpeg.UseVisualStyleBackColor = true;
            // 
            // btnBrowseTempDir
            // 
            resources.ApplyResources(btnBrowseTempDir, "btnBrowseTempDir");
            btnBrowseTempDir.Name = "btnBrowseTempDir";
            btnBrowseTempDir.UseVisualStyleBackColor = true;
            btnBrowseTempDir.Click += buttonBrowseSaveFolder_Click;
            // 
            // checkBoxCreateNewFolderEachTimeWhenBurningFinished
            // 
            resources.ApplyResources(checkBoxCreateNewFolderEachTimeWhenBurningFinished, "checkBoxCreateNewFolderEachTimeWhenBurningFinished");
            checkBoxCreateNewFolderEachTimeWhenBurningFinished.Name = "checkBoxCreateNewFolderEachTimeWhenBurningFinished";
            checkBoxCreateNewFolderEachTimeWhenBurningFinished.UseVisualStyleBackColor = true;
            // 
            // buttonBrowseSaveFolder
            // 
            resources.ApplyResources(buttonBrowseSaveFolder, "buttonBrowseSaveFolder");
            buttonBrowseSaveFolder.Name = "buttonBrowseSaveFolder";
            buttonBrowseSaveFolder.UseVisualStyleBackColor = true;
            buttonBrowseSaveFolder.Click += buttonBrowseSaveFolder_Click;
            // 
            // textBoxTempDir
            // 
            resources.ApplyResources(textBoxTempDir, "textBoxTempDir");
            textBoxTempDir.Name = "textBoxTempDir";
            // 
            // labelTempDir
            // 
            resources.ApplyResources(labelTempDir, "labelTempDir");
            labelTempDir.Name = "labelTempDir";
            // 
            // comboBox_DiscType
            // 
            comboBox_DiscType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_DiscType.FormattingEnabled = true;
            comboBox_DiscType.Items.AddRange(new object[] { resources.GetString("comboBox_DiscType.Items"), resources.GetString("comboBox_DiscType.Items1"), resources.GetString("comboBox_DiscType.Items2") });
            resources.ApplyResources(comboBox_DiscType, "comboBox_DiscType");
            comboBox_DiscType.Name = "comboBox_DiscType";
            // 
            // labelDiscType
            // 
            resources.ApplyResources(labelDiscType, "labelUIStyle");
            labelDiscType.Name = "labelUIStyle";
            // 
            // comboBox_DiscTitle
            // 
            comboBox_DiscTitle.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_DiscTitle.FormattingEnabled = true;
            comboBox_DiscTitle.Items.AddRange(new object[] { resources.GetString("comboBox_DiscTitle.Items"), resources.GetString("comboBox_DiscTitle.Items1"), resources.GetString("comboBox_DiscTitle.Items2"), resources.GetString("comboBox_DiscTitle.Items3") });
            resources.ApplyResources(comboBox_DiscTitle, "comboBox_DiscTitle");
            comboBox_DiscTitle.Name = "comboBox_DiscTitle";
            // 
            // labelDiscTitle
            // 
            resources.ApplyResources(labelDiscTitle, "labelDiscTitle");
            labelDiscTitle.Name = "labelDiscTitle";
            // 
            // checkBoxDeletePartialFilesWhenBurningFinished
            // 
            resources.ApplyResources(checkBoxDeletePartialFilesWhenBurningFinished, "checkBoxDeletePartialFilesWhenBurningFinished");
            checkBoxDeletePartialFilesWhenBurningFinished.Checked = true;
            checkBoxDeletePartialFilesWhenBurningFinished.CheckState = CheckState.Checked;
            checkBoxDeletePartialFilesWhenBurningFinished.Name = "checkBoxDeletePartialFilesWhenBurningFinished";
            checkBoxDeletePartialFilesWhenBurningFinished.UseVisualStyleBackColor = true;
            // 
            // checkBoxDeleteFilesAfterBuring
            // 
            resources.ApplyResources(checkBoxDeleteFilesAfterBuring, "checkBoxDeleteFilesAfterBuring");
            checkBoxDeleteFilesAfterBuring.Checked = true;
            checkBoxDeleteFilesAfterBuring.CheckState = CheckState.Checked;
            checkBoxDeleteFilesAfterBuring.Name = "checkBoxDeleteFilesAfterBuring";
            checkBoxDeleteFilesAfterBuring.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // FormSettings
            // 
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(groupBoxGeneral);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSettings";
            Load += FormSettings_Load;
            groupBoxGeneral.ResumeLayout(false);
            groupBoxGeneral.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
        private CheckBox checkBoxRunExplorerAfterBurn;
        private CheckBox checkBoxDeleteFilesAfterBuring;
        private GroupBox groupBoxGeneral;
        private Button btnOk;
        private Button btnCancel;
        private CheckBox checkBoxDeletePartialFilesWhenBurningFinished;
        private CheckBox checkBoxBackupIso;
        private ComboBox comboBox_DiscType;
        private Label labelDiscType;
        private ComboBox comboBox_DiscTitle;
        private Label labelDiscTitle;
        private Button buttonBrowseSaveFolder;
        private TextBox textBoxTempDir;
        private Label labelTempDir;
        private FolderBrowserDialog folderBrowserDialog;
        private CheckBox checkBoxCreateNewFolderEachTimeWhenBurningFinished;
        private Button btnBrowseTempDir;
        private CheckBox checkBoxUseFfmpeg;
    }
}
