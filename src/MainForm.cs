/*
 * Hosts the adapter's main window, which lists the attached FTDIDevice nodes, lets the user choose
 * an application mode and energy-detect options, and starts or stops a capture session. Start
 * opens the chosen device, sends a processor reset command, and hands the device to a
 * PacketProcessor; in sniffer mode, radio packets raised by the processor go through the
 * ProcessorChain filter and on to a WiresharkPipe. The fields ft, processor, pipe and started
 * carry session state between the Start/Stop button, the once-a-second timer that shows the packet
 * rate, and the closing handlers. Output file, application index and ED frequency index are saved
 * to and reloaded from user settings.
 */
namespace SiteAnalyzerAdapter
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;

  using SiteAnalyzerAdapter.Processors;

  public partial class MainForm : Form
  {
    /// <summary>
    /// Filter applied to every received radio packet; only packets it accepts are sent on to the
    /// Wireshark pipe.
    /// </summary>
    ProcessorChain processorChain = new ProcessorChain();

    /// <summary>
    /// A single FTDIDevice instance is reused across sessions and firmware upgrades; it is opened
    /// per session and closed on Stop, on Exit and on form closing.
    /// </summary>
    private FTDIDevice ft;
    private List<FTDIDevice.DeviceNode> devices;
    private PacketProcessor processor;
    private WiresharkPipe pipe;
    /// <summary>
    /// Table of address and join key pairs, created empty here and handed to JoinKeyForm for
    /// editing.
    /// </summary>
    private DataTable joinKeys = new DataTable();
    /// <summary>
    /// True between a Start click and the matching Stop click; it picks which branch btnStart_Click
    /// runs.
    /// </summary>
    private bool started;

    public MainForm()
    {
      this.InitializeComponent();
      
      // Initialize ftdi
      this.ft = new FTDIDevice();
      this.joinKeys.Columns.Add("Address");
      this.joinKeys.Columns.Add("Join Key");
    }
  
    private void MainForm_Load(object sender, EventArgs e)
    {
    
      //
      // Try to initialize devices by default
      //
      this.btnRefresh_Click(sender, e);

      // The WirelessHART group is docked at the bottom, so shrinking the form by its height and
      // hiding it removes that strip without leaving an empty gap.
      this.Size = new Size(this.Size.Width, this.Size.Height - this.gbWHart.Size.Height);
      this.gbWHart.Visible = false;

      //
      // Load settings from the config file.
      //
      if (Properties.Settings.Default["OutFileName"] == null)
      {
        Properties.Settings.Default["OutFileName"] = "out.txt";
      }
      if (Properties.Settings.Default["Application"] == null)
      {
        Properties.Settings.Default["Application"] = "0";
      }
      if (Properties.Settings.Default["EDFreq"] == null)
      {
        Properties.Settings.Default["EDFreq"] = "1";
      }
      
      Properties.Settings.Default.Save();
      txtOutFile.Text = Properties.Settings.Default["OutFileName"].ToString();
      int app = 0;
      // If the stored value does not parse, TryParse leaves app at 0, which selects the first
      // application in the list.
      int.TryParse(Properties.Settings.Default["Application"].ToString(), out app);
      cbApplication.SelectedIndex = app;
      int edFreq = 0;
      int.TryParse(Properties.Settings.Default["EDFreq"].ToString(), out edFreq);
      // Out-of-range indexes become -1, which clears the selection; for example a stored "12" with
      // 9 entries leaves the combo box empty.
      if (edFreq >= cmbEDFreq.Items.Count)
      {
        edFreq = -1;
      }
      cmbEDFreq.SelectedIndex = edFreq;
    }

    //
    // Lists all devices
    //
    public void UpdateDevices()
    {
      // Rebuilds the list from scratch each time, so a refresh drops unplugged devices and shows
      // newly attached ones.
      this.devices = this.ft.GetDevicesList();
      this.cmbDevices.Items.Clear();
      foreach (FTDIDevice.DeviceNode d in this.devices)
      {
        this.cmbDevices.Items.Add(d);
      }
      
      // Select first item by default
      if (this.devices.Count > 0)
      {
          this.cmbDevices.SelectedIndex = 0;
      }
    }

    //
    // Enables/disables start button
    //
    public void UpdateButtons()
    {
      if (this.devices != null && this.devices.Count > 0 && this.cmbDevices.SelectedIndex > -1)
      {
        this.btnStart.Enabled = true;
        this.firmwareUpgradeToolStripMenuItem.Enabled = true;
      }
      else
      {
          this.btnStart.Enabled = true;
          this.firmwareUpgradeToolStripMenuItem.Enabled = false;
      }
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (this.ft != null)
      {
        this.ft.Close();
      }
      Application.Exit();
    }

     //
    // Start
    //
    private void btnStart_Click(object sender, EventArgs e)
    {      
      if (!this.started)
      {
        if (!this.ValidateInputs())
        {
          return;
        }

        Properties.Settings.Default["OutFileName"] = this.txtOutFile.Text;
        Properties.Settings.Default["Application"] = this.cbApplication.SelectedIndex.ToString();
        Properties.Settings.Default["EDFreq"] = this.cmbEDFreq.SelectedIndex.ToString();
        Properties.Settings.Default.Save();
      
        // The selected item can be null when no device is listed; in that case only the Wireshark
        // pipe is opened and no processor runs.
        FTDIDevice.DeviceNode d = this.cmbDevices.SelectedItem as FTDIDevice.DeviceNode;
        if (d != null)
        {
          if (!ft.Open(d))
          {
              MessageBox.Show("An error has occured while trying to start device", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
              return;
          }

          // Reset processor
          Commands.ResetProcessorCmd_req cmd = new Commands.ResetProcessorCmd_req();
          List<byte> buf = new List<byte>();
          cmd.Serialize(buf);
          Commands.EscapePacket(buf);
          this.ft.Write(buf.ToArray());

          PacketProcessor.ApplicationIndex app = (PacketProcessor.ApplicationIndex)this.cbApplication.SelectedIndex;

          this.processor = new PacketProcessor(this.ft, app);
          // The combo index is shifted by one, so "Continuous" (index 0) becomes 1 and "10 s"
          // (index 8) becomes 9; no selection (-1) gives 0.
          this.processor.EDFrequency = this.cmbEDFreq.SelectedIndex + 1;
          this.processor.EDFileName = this.txtOutFile.Text;
          this.processor.EDRawLog = false;
          this.processor.Start();
          
          // Only sniffer mode creates a pipe and subscribes to packets; in energy-detect mode the
          // processor writes to EDFileName instead.
          if (app == PacketProcessor.ApplicationIndex.Application16ChannelSniffer)
          {
              this.pipe = new WiresharkPipe();
              this.processor.OnPacketReceived += new PacketProcessor.PacketReceivedHandler(this.processor_OnPacketReceived);
              this.pipe.Open();
          }
        }
        else
        {
          this.pipe = new WiresharkPipe();
          this.pipe.Open();
        }

        this.btnStart.Text = "Stop";
        this.cmbDevices.Enabled = false;
        this.firmwareUpgradeToolStripMenuItem.Enabled = false;
        this.cbApplication.Enabled = false;
        this.timer1.Start();
        this.started = true;
      }
      else
      {
        this.timer1.Stop();
        // Closes the device only when a device node is selected, which is the case in which Start
        // opened it.
        if (this.cmbDevices.SelectedItem is FTDIDevice.DeviceNode)
        {
          this.ft.Close();
        }
        if (this.processor != null)
        {
          this.processor.Stop();
          // Removing a handler that was never attached, as in energy-detect mode, has no effect on
          // the event.
          this.processor.OnPacketReceived -= this.processor_OnPacketReceived;
        }
        this.processor = null;
        if (this.pipe != null)
        {
          this.pipe.Close();
        }
        this.pipe = null;

        this.btnStart.Text = "Start";
        this.cmbDevices.Enabled = true;
        this.firmwareUpgradeToolStripMenuItem.Enabled = true;
        this.cbApplication.Enabled = true;
        this.started = false;
      }
    }

    //
    // Validate Join Key
    //
    private bool ValidateJoinKey(string jk)
    {
      // Colons and dashes are removed and letters upper-cased before checking, so "00:11-aa..." is
      // accepted; 32 hex digits make a 16-byte key.
      jk = jk.Replace(":", "").Replace("-", "").ToUpper();

      if (jk.Length != 32)
      {
          return false;
      }

      for (int i = 0; i < 32; i++)
      {
        if ((jk[i] < '0' || jk[i] > '9') && (jk[i] < 'A' || jk[i] > 'F'))
        {
          return false;
        }
      }
       
      return true;
    }

    //
    // Validate Address
    //
    private bool ValidateAddress(string addr)
    {
      // Same normalisation as join keys, but 16 hex digits are required, which gives an 8-byte
      // address.
      addr = addr.Replace(":", "").Replace("-", "").ToUpper();

      if (addr.Length != 16)
      {
        return false;
      }

      for (int i = 0; i < 16; i++)
      {
        if ((addr[i] < '0' || addr[i] > '9') && (addr[i] < 'A' || addr[i] > 'F'))
        {
          return false;
        }
      }
       
      return true;
    }

    //
    // Validate
    //
    private bool ValidateInputs()
    {
      return true;
    }

    //
    // Handle received packet
    //
    private void processor_OnPacketReceived(Commands.BasicCmd_rsp response)
    {
      // Responses other than radio packets are dropped here without any message.
      Commands.RadioPacket_rsp packetRsp = response as Commands.RadioPacket_rsp;

      if (packetRsp != null)
      {
        if (processorChain.ProcessPacket(packetRsp))
        {
          // The pipe exists whenever this runs, because the handler is attached only in the branch
          // that creates the pipe.
          this.pipe.PacketReceived(packetRsp);
        }
      }
    }

    private void btnRefresh_Click(object sender, EventArgs e)
    {
      this.UpdateDevices();
      this.UpdateButtons();
    }

    private void firmwareUpgradeToolStripMenuItem_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        FTDIDevice.DeviceNode d = this.cmbDevices.SelectedItem as FTDIDevice.DeviceNode;
        if (d != null)
        {
          if (!ft.Open(d))
          {
            MessageBox.Show("Cannot open device!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
          {
            FirmwareUpdateDialog upd = new FirmwareUpdateDialog();
            // The upgrade dialog receives an open stream for the file and its length in bytes,
            // cast to uint.
            upd.File = dlg.OpenFile();
            upd.FileSize = (uint)new System.IO.FileInfo(dlg.FileName).Length;
            upd.Device = this.ft;

            // Reset processor
            Commands.ResetProcessorCmd_req rcmd = new Commands.ResetProcessorCmd_req();
            List<byte> buf = new List<byte>();
            rcmd.Serialize(buf);
            Commands.EscapePacket(buf);
            this.ft.Write(buf.ToArray());

            upd.ShowDialog();
            // The device stays open while the modal dialog runs and is closed only after the
            // dialog returns.
            ft.Close();
          }
        }
      }
    }

    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AboutBox box = new AboutBox();
      box.ShowDialog();
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Stops the processor before closing the device and pipe, so it is not left using a closed
      // device or pipe.
      if (this.processor != null)
      {
        this.processor.Stop();
      }
      if (this.ft != null)
      {
        this.ft.Close();
      }
      if (this.pipe != null)
      {
        this.pipe.Close();
      }
    }

    private void gbWHart_Enter(object sender, EventArgs e)
    {

    }

    private void cbJoinKeyList_CheckedChanged(object sender, EventArgs e)
    {
      if (this.cbJoinKeyList.Checked)
      {
        this.btnSetJoinKeys.Enabled = true;
      }
      else
      {
        this.btnSetJoinKeys.Enabled = false;
      }
    }

    private void gbDevices_Enter(object sender, EventArgs e)
    {

    }

    private void checkBox1_CheckedChanged(object sender, EventArgs e)
    {
        // Growing and then shrinking by the same height while toggling visibility leaves the form
        // size and the group hidden as they were.
        this.Size = new Size(this.Size.Width, this.Size.Height + this.gbWHart.Size.Height);
        this.gbWHart.Visible = true;
        this.Size = new Size(this.Size.Width, this.Size.Height - this.gbWHart.Size.Height);
        this.gbWHart.Visible = false;
    }

    private void cbUniqueJoinKey_CheckedChanged(object sender, EventArgs e)
    {
      if (this.cbUniqueJoinKey.Checked)
      {
        this.txtJoinKey.Enabled = true;
      }
      else
      {
        this.txtJoinKey.Enabled = false;
      }
    }

    private void btnSetJoinKeys_Click(object sender, EventArgs e)
    {
      // The form receives the shared table itself, so edits made in the dialog are kept for later
      // use.
      JoinKeyForm form = new JoinKeyForm();
      if (this.joinKeys != null)
      {
        form.Data = this.joinKeys;
      }
      
      form.ShowDialog();
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
        if (this.processor == null)
        {
            return;
        }
        // Reads and resets the processor's counter on each tick, so every reading covers one
        // interval; with the 1000 ms interval, 250 packets show as "250 pkt/s".
        int packetCount = this.processor.pktCount;
        this.processor.pktCount = 0;
        // Multiplies before dividing to keep integer precision; with a 500 ms interval, 125
        // packets would still give 250 pkt/s.
        this.txtPacketRate.Text = (packetCount * 1000 / this.timer1.Interval).ToString() + " pkt/s";
    }

    private void cbApplication_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 0 is the sniffer, which has no ED frequency; index 1 is energy detect, which enables
      // the frequency choice.
      if (this.cbApplication.SelectedIndex == 0)
      {
        this.cmbEDFreq.Enabled = false;
      }
      else if (this.cbApplication.SelectedIndex == 1)
      {
        this.cmbEDFreq.Enabled = true;
      }
    }

    private void btnOutFile_Click(object sender, EventArgs e)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.AddExtension = true;
        // The chosen path is only copied into the text box here; it is saved to settings on the
        // next Start.
        dlg.OverwritePrompt = true;
        if (dlg.ShowDialog() == DialogResult.OK)
        {
            this.txtOutFile.Text = dlg.FileName;
        }
    }
  }
}
