/*
 * Shows the progress of a firmware upload in a small window. On load it builds and starts a
 * FirmwareUpdate from FileSize, File and Device, which the caller must set beforehand. It redraws
 * the bar and the status text whenever the updater reports, and stops the updater on Cancel or on
 * close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace SiteAnalyzerAdapter
{
	public class FirmwareUpdateDialog : Form
    {
        FirmwareUpdate fwUpdate;

        public uint FileSize { get; set; }

        public Stream File { get; set; }

        public FTDIDevice Device { get; set; }
	
		public FirmwareUpdateDialog()
        {
			InitializeComponent();
		}

		private void FirmwareUpdateDialog_Load(object sender, EventArgs e)
        {
			fwUpdate = new FirmwareUpdate(FileSize, File, Device);
			fwUpdate.OnUpdate += new FirmwareUpdate.UpdateHandler(fwUpdate_OnUpdate);
			fwUpdate.Start();
			
			UpdateUI();
		}

		void fwUpdate_OnUpdate()
        {
			if (this.InvokeRequired)
            {
				// Reports arrive on the updater's reader thread. BeginInvoke queues the redraw on
				// the UI thread without blocking the reader thread.
				this.BeginInvoke((MethodInvoker)delegate() {this.UpdateUI();});
			}
            else
            {
				UpdateUI();
			}
		}

		private void FirmwareUpdateDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
			fwUpdate.Stop();
		}


		private void UpdateUI()
        {
            // Percent sent, computed in uint: with 150 of 250 bytes left this gives 100 - 60 = 40.
            // FileSize must be nonzero.
            progressBar1.Value = 100 - (int)(fwUpdate.remaining * 100/FileSize);

			switch (fwUpdate.state)
            {
				case FirmwareUpdate.State.Connecting:
                    lblStatus.Text = "Connecting...";
					// remaining is still 0 before the start response, which the formula would show
					// as 100%, so the bar is reset here.
					progressBar1.Value = 0;
					break;
				
				case FirmwareUpdate.State.Downloading:
					lblStatus.Text = "Uploading firmware...";
					break;
				
				case FirmwareUpdate.State.Done:
					lblStatus.Text = "Firmware update complete.";
					break;
			}

			if (fwUpdate.state == FirmwareUpdate.State.Done)
            {
				btnCancel.Text = "Close";
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
        {
			// FormClosing also calls Stop, so Stop can run twice. The second call skips the join.
			fwUpdate.Stop();
		}

		protected override void Dispose(bool disposing)
        {
			if (disposing && (components != null))
            {
				components.Dispose();
			}
			
            base.Dispose(disposing);
		}

		private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateDialog));
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCancel.Location = new System.Drawing.Point(248, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// progressBar1
            // 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(12, 30);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(311, 23);
			this.progressBar1.TabIndex = 1;
			//
			// lblStatus
			//
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new System.Drawing.Point(12, 77);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(0, 13);
			this.lblStatus.TabIndex = 2;
			//
			// FirmwareUpdateDialog
			//
			this.AcceptButton = this.btnCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(335, 107);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FirmwareUpdateDialog";
			this.Text = "Firmware Update ";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirmwareUpdateDialog_FormClosing);
			this.Load += new System.EventHandler(this.FirmwareUpdateDialog_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private IContainer components;
		private Button btnCancel;
		private ProgressBar progressBar1;
		private Label lblStatus;
    }
}
