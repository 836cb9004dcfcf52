namespace SiteAnalyzerAdapter
{
  partial class MainForm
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
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.firmwareUpgradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pnlMain = new System.Windows.Forms.Panel();
        this.gbDevices = new System.Windows.Forms.GroupBox();
        this.gbWHart = new System.Windows.Forms.GroupBox();
        this.btnSetJoinKeys = new System.Windows.Forms.Button();
        this.cbJoinKeyList = new System.Windows.Forms.RadioButton();
        this.txtJoinKey = new System.Windows.Forms.TextBox();
        this.cbUniqueJoinKey = new System.Windows.Forms.RadioButton();
        this.gbOptions = new System.Windows.Forms.GroupBox();
        this.lblPacketRate = new System.Windows.Forms.Label();
        this.lblOutFile = new System.Windows.Forms.Label();
        this.btnOutFile = new System.Windows.Forms.Button();
        this.txtOutFile = new System.Windows.Forms.TextBox();
        this.lblEDFreq = new System.Windows.Forms.Label();
        this.cmbEDFreq = new System.Windows.Forms.ComboBox();
        this.txtPacketRate = new System.Windows.Forms.TextBox();
        this.pnlDevice = new System.Windows.Forms.Panel();
        this.lblApplication = new System.Windows.Forms.Label();
        this.cbApplication = new System.Windows.Forms.ComboBox();
        this.cmbDevices = new System.Windows.Forms.ComboBox();
        this.lblDevices = new System.Windows.Forms.Label();
        this.btnRefresh = new System.Windows.Forms.Button();
        this.btnStart = new System.Windows.Forms.Button();
        this.timer1 = new System.Windows.Forms.Timer(this.components);
        this.menuStrip1.SuspendLayout();
        this.pnlMain.SuspendLayout();
        this.gbDevices.SuspendLayout();
        this.gbWHart.SuspendLayout();
        this.gbOptions.SuspendLayout();
        this.pnlDevice.SuspendLayout();
        this.SuspendLayout();
        // 
        // menuStrip1
        // 
        this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        this.menuStrip1.Name = "menuStrip1";
        this.menuStrip1.Size = new System.Drawing.Size(387, 24);
        this.menuStrip1.TabIndex = 0;
        this.menuStrip1.Text = "menuStrip1";
        // 
        // fileToolStripMenuItem
        // 
        this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.firmwareUpgradeToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
        this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
        this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
        this.fileToolStripMenuItem.Text = "&File";
        // 
        // firmwareUpgradeToolStripMenuItem
        // 
        this.firmwareUpgradeToolStripMenuItem.Name = "firmwareUpgradeToolStripMenuItem";
        this.firmwareUpgradeToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
        this.firmwareUpgradeToolStripMenuItem.Text = "Firmware &Upgrade";
        this.firmwareUpgradeToolStripMenuItem.Click += new System.EventHandler(this.firmwareUpgradeToolStripMenuItem_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(168, 6);
        // 
        // exitToolStripMenuItem
        // 
        this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        this.exitToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
        this.exitToolStripMenuItem.Text = "E&xit";
        this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
        // 
        // helpToolStripMenuItem
        // 
        this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
        this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
        this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
        this.helpToolStripMenuItem.Text = "&Help";
        // 
        // aboutToolStripMenuItem
        // 
        this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
        this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
        this.aboutToolStripMenuItem.Text = "&About";
        this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
        // 
        // pnlMain
        // 
        this.pnlMain.Controls.Add(this.gbDevices);
        this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlMain.Location = new System.Drawing.Point(0, 24);
        this.pnlMain.Name = "pnlMain";
        this.pnlMain.Size = new System.Drawing.Size(387, 287);
        this.pnlMain.TabIndex = 1;
        // 
        // gbDevices
        // 
        this.gbDevices.Controls.Add(this.gbWHart);
        this.gbDevices.Controls.Add(this.gbOptions);
        this.gbDevices.Controls.Add(this.pnlDevice);
        this.gbDevices.Dock = System.Windows.Forms.DockStyle.Fill;
        this.gbDevices.Location = new System.Drawing.Point(0, 0);
        this.gbDevices.Name = "gbDevices";
        this.gbDevices.Size = new System.Drawing.Size(387, 287);
        this.gbDevices.TabIndex = 1;
        this.gbDevices.TabStop = false;
        this.gbDevices.Enter += new System.EventHandler(this.gbDevices_Enter);
        // 
        // gbWHart
        // 
        this.gbWHart.Controls.Add(this.btnSetJoinKeys);
        this.gbWHart.Controls.Add(this.cbJoinKeyList);
        this.gbWHart.Controls.Add(this.txtJoinKey);
        this.gbWHart.Controls.Add(this.cbUniqueJoinKey);
        this.gbWHart.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.gbWHart.Location = new System.Drawing.Point(3, 195);
        this.gbWHart.Name = "gbWHart";
        this.gbWHart.Size = new System.Drawing.Size(381, 89);
        this.gbWHart.TabIndex = 7;
        this.gbWHart.TabStop = false;
        this.gbWHart.Text = "WirelessHART options";
        this.gbWHart.Enter += new System.EventHandler(this.gbWHart_Enter);
        // 
        // btnSetJoinKeys
        // 
        this.btnSetJoinKeys.Enabled = false;
        this.btnSetJoinKeys.Location = new System.Drawing.Point(116, 46);
        this.btnSetJoinKeys.Name = "btnSetJoinKeys";
        this.btnSetJoinKeys.Size = new System.Drawing.Size(86, 23);
        this.btnSetJoinKeys.TabIndex = 3;
        this.btnSetJoinKeys.Text = "Set Join Keys";
        this.btnSetJoinKeys.UseVisualStyleBackColor = true;
        this.btnSetJoinKeys.Click += new System.EventHandler(this.btnSetJoinKeys_Click);
        // 
        // cbJoinKeyList
        // 
        this.cbJoinKeyList.AutoSize = true;
        this.cbJoinKeyList.Location = new System.Drawing.Point(9, 49);
        this.cbJoinKeyList.Name = "cbJoinKeyList";
        this.cbJoinKeyList.Size = new System.Drawing.Size(84, 17);
        this.cbJoinKeyList.TabIndex = 2;
        this.cbJoinKeyList.Text = "Join Key List";
        this.cbJoinKeyList.UseVisualStyleBackColor = true;
        this.cbJoinKeyList.CheckedChanged += new System.EventHandler(this.cbJoinKeyList_CheckedChanged);
        // 
        // txtJoinKey
        // 
        this.txtJoinKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
        this.txtJoinKey.Location = new System.Drawing.Point(118, 20);
        this.txtJoinKey.Name = "txtJoinKey";
        this.txtJoinKey.Size = new System.Drawing.Size(253, 20);
        this.txtJoinKey.TabIndex = 1;
        this.txtJoinKey.Text = "00001234000000000000000000000000";
        // 
        // cbUniqueJoinKey
        // 
        this.cbUniqueJoinKey.AutoSize = true;
        this.cbUniqueJoinKey.Checked = true;
        this.cbUniqueJoinKey.Location = new System.Drawing.Point(9, 22);
        this.cbUniqueJoinKey.Name = "cbUniqueJoinKey";
        this.cbUniqueJoinKey.Size = new System.Drawing.Size(102, 17);
        this.cbUniqueJoinKey.TabIndex = 0;
        this.cbUniqueJoinKey.TabStop = true;
        this.cbUniqueJoinKey.Text = "Unique Join Key";
        this.cbUniqueJoinKey.UseVisualStyleBackColor = true;
        this.cbUniqueJoinKey.CheckedChanged += new System.EventHandler(this.cbUniqueJoinKey_CheckedChanged);
        // 
        // gbOptions
        // 
        this.gbOptions.Controls.Add(this.lblPacketRate);
        this.gbOptions.Controls.Add(this.lblOutFile);
        this.gbOptions.Controls.Add(this.btnOutFile);
        this.gbOptions.Controls.Add(this.txtOutFile);
        this.gbOptions.Controls.Add(this.lblEDFreq);
        this.gbOptions.Controls.Add(this.cmbEDFreq);
        this.gbOptions.Controls.Add(this.txtPacketRate);
        this.gbOptions.Dock = System.Windows.Forms.DockStyle.Top;
        this.gbOptions.Location = new System.Drawing.Point(3, 80);
        this.gbOptions.Name = "gbOptions";
        this.gbOptions.Size = new System.Drawing.Size(381, 109);
        this.gbOptions.TabIndex = 5;
        this.gbOptions.TabStop = false;
        this.gbOptions.Text = "Options";
        // 
        // lblPacketRate
        // 
        this.lblPacketRate.AutoSize = true;
        this.lblPacketRate.Location = new System.Drawing.Point(9, 73);
        this.lblPacketRate.Name = "lblPacketRate";
        this.lblPacketRate.Size = new System.Drawing.Size(83, 13);
        this.lblPacketRate.TabIndex = 13;
        this.lblPacketRate.Text = "ED Packet rate:";
        // 
        // lblOutFile
        // 
        this.lblOutFile.AutoSize = true;
        this.lblOutFile.Location = new System.Drawing.Point(9, 46);
        this.lblOutFile.Name = "lblOutFile";
        this.lblOutFile.Size = new System.Drawing.Size(61, 13);
        this.lblOutFile.TabIndex = 12;
        this.lblOutFile.Text = "Output File:";
        // 
        // btnOutFile
        // 
        this.btnOutFile.Location = new System.Drawing.Point(321, 43);
        this.btnOutFile.Name = "btnOutFile";
        this.btnOutFile.Size = new System.Drawing.Size(36, 23);
        this.btnOutFile.TabIndex = 11;
        this.btnOutFile.Text = "...";
        this.btnOutFile.UseVisualStyleBackColor = true;
        this.btnOutFile.Click += new System.EventHandler(this.btnOutFile_Click);
        // 
        // txtOutFile
        // 
        this.txtOutFile.Location = new System.Drawing.Point(177, 43);
        this.txtOutFile.Name = "txtOutFile";
        this.txtOutFile.Size = new System.Drawing.Size(137, 20);
        this.txtOutFile.TabIndex = 10;
        // 
        // lblEDFreq
        // 
        this.lblEDFreq.AutoSize = true;
        this.lblEDFreq.Location = new System.Drawing.Point(9, 18);
        this.lblEDFreq.Name = "lblEDFreq";
        this.lblEDFreq.Size = new System.Drawing.Size(75, 13);
        this.lblEDFreq.TabIndex = 9;
        this.lblEDFreq.Text = "ED Frequency";
        // 
        // cmbEDFreq
        // 
        this.cmbEDFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbEDFreq.Enabled = false;
        this.cmbEDFreq.FormattingEnabled = true;
        this.cmbEDFreq.Items.AddRange(new object[] {
            "Continuous",
            "5 ms",
            "50 ms",
            "100 ms",
            "500 ms",
            "1 s",
            "2 s",
            "5 s",
            "10 s"});
        this.cmbEDFreq.Location = new System.Drawing.Point(177, 15);
        this.cmbEDFreq.Name = "cmbEDFreq";
        this.cmbEDFreq.Size = new System.Drawing.Size(180, 21);
        this.cmbEDFreq.TabIndex = 8;
        // 
        // txtPacketRate
        // 
        this.txtPacketRate.Location = new System.Drawing.Point(177, 70);
        this.txtPacketRate.Name = "txtPacketRate";
        this.txtPacketRate.ReadOnly = true;
        this.txtPacketRate.Size = new System.Drawing.Size(180, 20);
        this.txtPacketRate.TabIndex = 7;
        // 
        // pnlDevice
        // 
        this.pnlDevice.Controls.Add(this.lblApplication);
        this.pnlDevice.Controls.Add(this.cbApplication);
        this.pnlDevice.Controls.Add(this.cmbDevices);
        this.pnlDevice.Controls.Add(this.lblDevices);
        this.pnlDevice.Controls.Add(this.btnRefresh);
        this.pnlDevice.Controls.Add(this.btnStart);
        this.pnlDevice.Dock = System.Windows.Forms.DockStyle.Top;
        this.pnlDevice.Location = new System.Drawing.Point(3, 16);
        this.pnlDevice.Name = "pnlDevice";
        this.pnlDevice.Size = new System.Drawing.Size(381, 64);
        this.pnlDevice.TabIndex = 6;
        // 
        // lblApplication
        // 
        this.lblApplication.AutoSize = true;
        this.lblApplication.Location = new System.Drawing.Point(9, 34);
        this.lblApplication.Name = "lblApplication";
        this.lblApplication.Size = new System.Drawing.Size(62, 13);
        this.lblApplication.TabIndex = 5;
        this.lblApplication.Text = "Application:";
        // 
        // cbApplication
        // 
        this.cbApplication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbApplication.FormattingEnabled = true;
        this.cbApplication.Items.AddRange(new object[] {
            "16-channel Sniffer",
            "16-channel Energy Detect"});
        this.cbApplication.Location = new System.Drawing.Point(77, 31);
        this.cbApplication.Name = "cbApplication";
        this.cbApplication.Size = new System.Drawing.Size(186, 21);
        this.cbApplication.TabIndex = 4;
        this.cbApplication.SelectedIndexChanged += new System.EventHandler(this.cbApplication_SelectedIndexChanged);
        // 
        // cmbDevices
        // 
        this.cmbDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbDevices.FormattingEnabled = true;
        this.cmbDevices.Location = new System.Drawing.Point(77, 3);
        this.cmbDevices.Name = "cmbDevices";
        this.cmbDevices.Size = new System.Drawing.Size(186, 21);
        this.cmbDevices.TabIndex = 1;
        // 
        // lblDevices
        // 
        this.lblDevices.AutoSize = true;
        this.lblDevices.Location = new System.Drawing.Point(9, 6);
        this.lblDevices.Name = "lblDevices";
        this.lblDevices.Size = new System.Drawing.Size(44, 13);
        this.lblDevices.TabIndex = 0;
        this.lblDevices.Text = "Device:";
        // 
        // btnRefresh
        // 
        this.btnRefresh.Font = new System.Drawing.Font("Wingdings 3", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
        this.btnRefresh.Location = new System.Drawing.Point(269, 1);
        this.btnRefresh.Name = "btnRefresh";
        this.btnRefresh.Size = new System.Drawing.Size(20, 23);
        this.btnRefresh.TabIndex = 3;
        this.btnRefresh.Text = "P";
        this.btnRefresh.UseVisualStyleBackColor = true;
        this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
        // 
        // btnStart
        // 
        this.btnStart.Location = new System.Drawing.Point(296, 1);
        this.btnStart.Name = "btnStart";
        this.btnStart.Size = new System.Drawing.Size(75, 23);
        this.btnStart.TabIndex = 2;
        this.btnStart.Text = "Start";
        this.btnStart.UseVisualStyleBackColor = true;
        this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
        // 
        // timer1
        // 
        this.timer1.Interval = 1000;
        this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
        // 
        // MainForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(387, 311);
        this.Controls.Add(this.pnlMain);
        this.Controls.Add(this.menuStrip1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MainMenuStrip = this.menuStrip1;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "MainForm";
        this.Text = "Site Analyzer Adapter";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
        this.Load += new System.EventHandler(this.MainForm_Load);
        this.menuStrip1.ResumeLayout(false);
        this.menuStrip1.PerformLayout();
        this.pnlMain.ResumeLayout(false);
        this.gbDevices.ResumeLayout(false);
        this.gbWHart.ResumeLayout(false);
        this.gbWHart.PerformLayout();
        this.gbOptions.ResumeLayout(false);
        this.gbOptions.PerformLayout();
        this.pnlDevice.ResumeLayout(false);
        this.pnlDevice.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem firmwareUpgradeToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.Panel pnlMain;
    private System.Windows.Forms.GroupBox gbDevices;
    private System.Windows.Forms.Button btnStart;
    private System.Windows.Forms.ComboBox cmbDevices;
    private System.Windows.Forms.Label lblDevices;
    private System.Windows.Forms.Button btnRefresh;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;    
    private System.Windows.Forms.GroupBox gbOptions;
    private System.Windows.Forms.Panel pnlDevice;
    private System.Windows.Forms.Timer timer1;
    private System.Windows.Forms.TextBox txtPacketRate;
    private System.Windows.Forms.GroupBox gbWHart;
    private System.Windows.Forms.Button btnSetJoinKeys;
    private System.Windows.Forms.RadioButton cbJoinKeyList;
    private System.Windows.Forms.TextBox txtJoinKey;
    private System.Windows.Forms.RadioButton cbUniqueJoinKey;
    private System.Windows.Forms.Label lblApplication;
    private System.Windows.Forms.ComboBox cbApplication;
    private System.Windows.Forms.Label lblEDFreq;
    private System.Windows.Forms.ComboBox cmbEDFreq;
    private System.Windows.Forms.Label lblOutFile;
    private System.Windows.Forms.Button btnOutFile;
    private System.Windows.Forms.TextBox txtOutFile;
    private System.Windows.Forms.Label lblPacketRate;
  }
}
