/*
 * A single shared dialog erases a rewritable disc through Device.BurnerEngine. OnLoad subscribes
 * to the engine's EraseDoneEvent and OnClose unsubscribes from it. A click on Erase starts the
 * erase and marks the form busy. When the engine reports completion, the result is posted back
 * through the SynchronizationContext captured in the constructor, and OnEraseFinished then
 * restores the controls and shows a message. m_State records whether an erase is running, and both
 * the click handler and the paint handler read it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using FoxSDK;
using App.Burning;
using LicenseManager = App.Burning.LicenseManager;

namespace DVDBurner
{
    //! \brief DVD-RW、CD-RW無反転消去画面の表示クラス
    //!\ingroup DVDBurner
	public class FormEraseCDRW : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created on first GetInstance call and reused afterwards, because OnCancel only hides the
		/// form.
		/// </summary>
		private static FormEraseCDRW m_instance;
        private SynchronizationContext m_SyncContext;
        /// <summary>
        /// Set to Erasing only after the engine accepts an erase, and reset to Idle in
        /// OnEraseFinished.
        /// </summary>
        private ActivationMode m_State;
        /// <summary>
        /// Must be assigned before the form loads, since OnLoad dereferences it to subscribe to the
        /// engine event.
        /// </summary>
        public DiscBurner Device;
        private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label_SetDetail;
		private System.Windows.Forms.ProgressBar progressBar_Erase;
		private System.Windows.Forms.Button button_Cancel;
		private System.Windows.Forms.Button button_Erase;
        private System.Windows.Forms.CheckBox checkBox_Quick;
        private System.Windows.Forms.CheckBox checkBox_Reinit;

        public static FormEraseCDRW GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new FormEraseCDRW();
            }

            return m_instance;
        }

        void OnEraseDone(Object sender, EraseDoneEventArgs e)
        {
            // Posts the error string to the captured context so OnEraseFinished runs there and can
            // touch the controls.
            m_SyncContext.Post(new SendOrPostCallback(OnEraseFinished), e.m_strError);
        }

        public FormEraseCDRW()
		{
			InitializeComponent();
            // Captured here, so the form must be constructed on the UI thread for later posts to
            // reach it.
            m_SyncContext = SynchronizationContext.Current;
        }

        private void OnEraseFinished(Object result)
        {
            string msg = (String)result;

            button_Erase.Enabled = true;
            button_Cancel.Enabled = true;
            progressBar_Erase.Style = ProgressBarStyle.Blocks;
            // Back to Idle so OnEraseClick accepts a new erase.
            m_State = ActivationMode.Idle;
            // A string other than the finish string is shown as is; the finish string instead
            // shows the erase-title resource.
            if (msg != Res.m_strFinish)
            {
                LicenseManager.Instance().ShowMessage(msg);
                return;
            }
            String title = LicenseManager.Instance().GetResourceString(Res.m_strEraseTitle);
            LicenseManager.Instance().ShowMessage(title);
        }

        private void OnEraseClick(object sender, System.EventArgs e)
		{
            // Ignores the click while no device is set or an erase is running, so two erases never
            // overlap.
            if (Device == null || m_State != ActivationMode.Idle) return;

            bool bQuick = checkBox_Quick.Checked;
            bool bReinit = checkBox_Reinit.Checked;
            
            
            // On refusal the state stays Idle and the device's last error is shown.
            if (!Device.BurnerEngine.Erase(bQuick, bReinit))
            {
                Device.ShowLastError();
                return;
            }

            m_State = ActivationMode.Erasing;
            button_Erase.Enabled = false;
            button_Cancel.Enabled = false;
            progressBar_Erase.Style = ProgressBarStyle.Marquee;
        }

        private void OnCancel(object sender, System.EventArgs e)
		{
			// Hides instead of closing, keeping the singleton and its event subscription alive.
			this.Hide();
		}

        private void OnLoad(object sender, System.EventArgs e)
        {
            Device.BurnerEngine.EraseDoneEvent += new Burner.EraseDoneEventHandler(OnEraseDone);
        }
        private void OnClose(object sender, FormClosedEventArgs e)
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in OnLoad.
            Device.BurnerEngine.EraseDoneEvent -= new Burner.EraseDoneEventHandler(OnEraseDone);
        }
        private void OnFormPaint(object sender, PaintEventArgs e)
        {
            // Reapplies the busy or idle control state on each repaint so the controls match
            // m_State.
            if (m_State == ActivationMode.Erasing)
            {
                button_Erase.Enabled = false;
                button_Cancel.Enabled = false;
                progressBar_Erase.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                button_Erase.Enabled = true;
                button_Cancel.Enabled = true;
                progressBar_Erase.Style = ProgressBarStyle.Blocks;
            }
        }

        protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// このメソッドはデザイナ サポートに必要です。コード エディタで内容を変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVDBurner.FormEraseCDRW));
            this.label_SetDetail = new System.Windows.Forms.Label();
            this.progressBar_Erase = new System.Windows.Forms.ProgressBar();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Erase = new System.Windows.Forms.Button();
            this.checkBox_Quick = new System.Windows.Forms.CheckBox();
            this.checkBox_Reinit = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label_SetDetail
            // 
            resources.ApplyResources(this.label_SetDetail, "label_SetDetail");
            this.label_SetDetail.Name = "label_SetDetail";
            // 
            // progressBar_Erase
            // 
            resources.ApplyResources(this.progressBar_Erase, "progressBar_Erase");
            this.progressBar_Erase.MarqueeAnimationSpeed = 50;
            this.progressBar_Erase.Name = "progressBar_Erase";
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button_Cancel, "af");
            this.button_Cancel.Name = "af";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // button_Erase
            // 
            resources.ApplyResources(this.button_Erase, "ag");
            this.button_Erase.Name = "ag";
            this.button_Erase.UseVisualStyleBackColor = true;
            this.button_Erase.Click += new System.EventHandler(this.OnEraseClick);
            // 
            // checkBox_Quick
            // 
            resources.ApplyResources(this.checkBox_Quick, "checkBox_Quick");
            this.checkBox_Quick.Checked = true;
            this.checkBox_Quick.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Quick.Name = "checkBox_Quick";
            this.checkBox_Quick.UseVisualStyleBackColor = true;
            // 
            // checkBox_Reinit
            // 
            resources.ApplyResources(this.checkBox_Reinit, "checkBox_Reinit");
            this.checkBox_Reinit.Checked = true;
            this.checkBox_Reinit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Reinit.Name = "checkBox_Reinit";
            this.checkBox_Reinit.UseVisualStyleBackColor = true;
            // 
            // FormEraseCDRW
            // 
            this.AcceptButton = this.button_Erase;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ControlBox = false;
            this.Controls.Add(this.checkBox_Reinit);
            this.Controls.Add(this.checkBox_Quick);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Erase);
            this.Controls.Add(this.progressBar_Erase);
            this.Controls.Add(this.label_SetDetail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEraseCDRW";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClose);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnFormPaint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
