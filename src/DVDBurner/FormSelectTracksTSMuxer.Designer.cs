using System.Windows.Forms;

namespace DVDBurner
{
    partial class FormSelectTracksTSMuxer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectTracksTSMuxer));
            labelFileDescription = new Label();
            labelFilename = new Label();
            listViewStreams = new ListView();
            columnHeaderStreamIndex = new ColumnHeader();
            columnHeaderStreamType = new ColumnHeader();
            columnHeaderCodecName = new ColumnHeader();
            columnHeaderStreamLabel = new ColumnHeader();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // labelFileDescription
            // 
            resources.ApplyResources(labelFileDescription, "labelFileDescription");
            labelFileDescription.Name = "labelFileDescription";
            // 
            // labelFilename
            // 
            resources.ApplyResources(labelFilename, "labelFilename");
            labelFilename.Name = "labelFilename";
            // 
            // listViewStreams
            // 
            listViewStreams.CheckBoxes = true;
            listViewStreams.Columns.AddRange(new ColumnHeader[] { columnHeaderStreamIndex, columnHeaderStreamType, columnHeaderCodecName, columnHeaderStreamLabel });
            listViewStreams.FullRowSelect = true;
            listViewStreams.GridLines = true;
            resources.ApplyResources(listViewStreams, "listViewStreams");
            listViewStreams.MultiSelect = false;
            listViewStreams.Name = "listViewStreams";
            listViewStreams.UseCompatibleStateImageBehavior = false;
            listViewStreams.View = View.Details;
            // 
            // columnHeaderStreamIndex
            // 
            resources.ApplyResources(columnHeaderStreamIndex, "columnHeaderStreamIndex");
            // 
            // columnHeaderStreamType
            // 
            resources.ApplyResources(columnHeaderStreamType, "columnHeaderStreamType");
            // 
            // columnHeaderCodecName
            // 
            resources.ApplyResources(columnHeaderCodecName, "columnHeaderCodecName");
            // 
            // columnHeaderStreamLabel
            // 
            resources.ApplyResources(columnHeaderStreamLabel, "columnHeaderStreamLabel");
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
            // FormSelectTracksTSMuxer
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(listViewStreams);
            Controls.Add(labelFilename);
            Controls.Add(labelFileDescription);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSelectTracksTSMuxer";
            Load += FormSelectTracksTSMuxer_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Label labelFileDescription;
        private Label labelFilename;
        private ListView listViewStreams;
        private Button btnOk;
        private Button btnCancel;
        private ColumnHeader columnHeaderStreamIndex;
        private ColumnHeader columnHeaderStreamType;
        private ColumnHeader columnHeaderCodecName;
        private ColumnHeader columnHeaderStreamLabel;
    }
}
