namespace App.Burning {
    partial class LevelGaugeControl {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージャー リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.minLabel = new System.Windows.Forms.Label();
            this.midLabel = new System.Windows.Forms.Label();
            this.lowLabel = new System.Windows.Forms.Label();
            this.maxLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // minLabel
            // 
            this.minLabel.AutoSize = true;
            this.minLabel.Location = new System.Drawing.Point(3, 201);
            this.minLabel.Name = App.StringTable.GetString38();
            this.minLabel.Size = new System.Drawing.Size(11, 12);
            this.minLabel.TabIndex = 0;
            this.minLabel.Text = App.StringTable.GetString39();
            // 
            // midLabel
            // 
            this.midLabel.AutoSize = true;
            this.midLabel.Location = new System.Drawing.Point(380, 200);
            this.midLabel.Name = App.StringTable.GetString40();
            this.midLabel.Size = new System.Drawing.Size(29, 12);
            this.midLabel.TabIndex = 1;
            this.midLabel.Text = App.StringTable.GetString41();
            // 
            // lowLabel
            // 
            this.lowLabel.AutoSize = true;
            this.lowLabel.Location = new System.Drawing.Point(267, 200);
            this.lowLabel.Name = App.StringTable.GetString42();
            this.lowLabel.Size = new System.Drawing.Size(23, 12);
            this.lowLabel.TabIndex = 3;
            this.lowLabel.Text = App.StringTable.GetString43();
            // 
            // maxLabel
            // 
            this.maxLabel.AutoSize = true;
            this.maxLabel.Location = new System.Drawing.Point(560, 200);
            this.maxLabel.Name = App.StringTable.GetString44();
            this.maxLabel.Size = new System.Drawing.Size(17, 12);
            this.maxLabel.TabIndex = 4;
            this.maxLabel.Text = App.StringTable.GetString45();
            // 
            // LevelGaugeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.maxLabel);
            this.Controls.Add(this.lowLabel);
            this.Controls.Add(this.midLabel);
            this.Controls.Add(this.minLabel);
            this.Name = App.StringTable.GetString46();
            this.Size = new System.Drawing.Size(580, 213);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LevelGaugeControl_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label minLabel;
        private System.Windows.Forms.Label midLabel;
        private System.Windows.Forms.Label lowLabel;
        private System.Windows.Forms.Label maxLabel;
    }
}
