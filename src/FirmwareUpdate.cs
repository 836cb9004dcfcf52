/*
 * Runs a firmware upload to a device as a chain of request and response. Start launches a reader
 * thread and sends a status request. Incoming bytes are appended to a shared buffer under a lock,
 * and an event is signalled. The reader thread takes whole frames, unescapes and parses them, and
 * answers each response with the next request: a start request carrying the file size, then data
 * chunks of up to 100 bytes, then a done request. OnUpdate reports progress, and Stop detaches
 * from the device and joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;

namespace SiteAnalyzerAdapter
{
    public class FirmwareUpdate
    {
        public enum State
        {
            Connecting,
            Downloading,
            Done
        }
        /// <summary>
        /// The dialog reads this. It changes from Connecting to Downloading on the start response
        /// and to Done on the done response.
        /// </summary>
        public
        State state = State.Connecting;

        /// <summary>
        /// Bytes received but not yet framed. The device callback appends to it and the reader
        /// thread takes frames from it, each under lock(buf).
        /// </summary>
        private List<byte> buf = new List<byte>();
        /// <summary>
        /// Auto-reset: one Set releases one WaitOne, and several Sets before a wait collapse into
        /// one. This is why RunThread signals itself again.
        /// </summary>
        private AutoResetEvent ev = new AutoResetEvent(false);
        private bool stopRequested = false;
        private Thread runnerThread;

		/// <summary>
		/// Sequence number of the last data chunk sent, not a byte offset.
		/// </summary>
		private uint position = 0;
		/// <summary>
		/// Bytes of the file not yet sent; the dialog derives the progress bar from it.
		/// </summary>
		public uint remaining;
		private uint fileSize;
		private Stream File;
        private FTDIDevice Device;

		/// <summary>
		/// Raised on the reader thread and invoked without a null check, so a handler must be
		/// attached before Start.
		/// </summary>
		public event UpdateHandler OnUpdate;

		public delegate void UpdateHandler();

        public FirmwareUpdate(uint fileSize, Stream file, FTDIDevice device)
        {
			this.fileSize = fileSize;
			this.File = file;
            this.Device = device;
			// Stop takes the handler back from the device.
			this.Device.OnBytesReceived += new FTDIDevice.PacketReceivedHandler(Device_OnBytesReceived);
        }

        public void Start()
        {
            runnerThread = new Thread(new ThreadStart(RunThread));
            runnerThread.Start();
            // By this point the reader thread is already running, and the receive handler was
            // attached in the constructor.
            InitFwUpgrade();
        }

        public void Stop()
        {
            stopRequested = true;
            // Unhooks before waking the thread, so new bytes cannot signal it again. A second Stop
            // finds runnerThread null and skips the join.
            this.Device.OnBytesReceived -= this.Device_OnBytesReceived;
            ev.Set();

            if (runnerThread != null)
            {
                runnerThread.Join();
                runnerThread = null;
            }
        }

        private void Device_OnBytesReceived(List<byte> bytes)
        {
            lock (buf)
            {
                buf.AddRange(bytes);
            }
            ev.Set();
        }

        private void RunThread()
        {
            while (true)
            {
                // Wait until there is data on the serial port.
                ev.WaitOne();
                if (stopRequested)
                    break;

                List<byte> packet = null;

                lock (buf)
                {
                    packet = Commands.TakeFrame(buf);
                }

                if (packet != null)
                {
                    ProcessPacket(packet);

                    // If another frame has already arrived, signals again so it is handled without
                    // waiting for more input.
                    if (buf.Count > 0)
                        ev.Set();
                }
            }
        }

        private void InitFwUpgrade()
        {
            List<byte> toSend = new List<byte>();
            new Commands.StatusCmd_req().Serialize(toSend);
            Commands.EscapePacket(toSend);
            this.Device.Write(toSend.ToArray());
        }

        private void ProcessPacket(List<byte> packet)
        {
            bool uiUpdateNeeded = false;

            Commands.UnEscapePacket(packet);
            Commands.BasicCmd_rsp rsp = Commands.ParseResp(packet);
            if (rsp == null)
                return;

            List<byte> toSend = new List<byte>();
            // With a 250-byte file the chunks are 100 bytes (seq 0), 100 (seq 1) and 50 (seq 2).
            // The data response after the last chunk finds remaining at 0 and sends the done
            // request. Responses not listed here send nothing.
            switch (rsp.m_ucCmdId) {
				case (byte)Commands.CMDID.STATUS_RSP:
					Commands.FwUpgradeStartCmd_req req = new Commands.FwUpgradeStartCmd_req();
					req.m_ulFwLen = this.fileSize;
					req.Serialize(toSend);
					break;

				case (byte)Commands.CMDID.FW_UPGRADE_START_RSP:
					this.state = State.Downloading;
					this.position = 0;
					this.remaining = this.fileSize;
					// Send first Fw upgrade data command.
					Commands.FwUpgradeDataCmd_req dataReq = new Commands.FwUpgradeDataCmd_req();
					dataReq.m_ulSeqNo = this.position;
                    dataReq.m_ucPduLen = (byte)(this.remaining > 100 ? 100 : this.remaining);

                    byte[] data = new byte[dataReq.m_ucPduLen];
                    this.File.Read(data, 0, dataReq.m_ucPduLen);
					dataReq.bytes.AddRange(data);
                    remaining -= dataReq.m_ucPduLen;
					dataReq.Serialize(toSend);
					break;
						
				case (byte)Commands.CMDID.FW_UPGRADE_DATA_RSP:
					if(this.remaining > 0){
						this.position++;

						Commands.FwUpgradeDataCmd_req nextDataReq = new Commands.FwUpgradeDataCmd_req();
						nextDataReq.m_ulSeqNo = this.position;
                        nextDataReq.m_ucPduLen= (byte)(this.remaining > 100 ? 100 : this.remaining);
                        byte[] nextData = new byte[nextDataReq.m_ucPduLen];
                        this.File.Read(nextData, 0, nextDataReq.m_ucPduLen);
						nextDataReq.bytes.AddRange(nextData);
                        remaining -= nextDataReq.m_ucPduLen;
						nextDataReq.Serialize(toSend);
					}else{
						Commands.FwUpgradeDoneCmd_req doneReq = new Commands.FwUpgradeDoneCmd_req();
						doneReq.m_ulBytesTransferred = this.fileSize;
                        doneReq.m_unFwVersion = 1;
                        doneReq.m_unFwCrc = 0x1234;
						doneReq.Serialize(toSend);
					}
					break;
						
				case (byte)Commands.CMDID.FW_UPGRADE_DONE_RSP:
					this.FinalizeUpgrade();
					uiUpdateNeeded = true;
                    this.File.Close();
					break;
            }

            if (toSend.Count > 0)
            {
                Commands.EscapePacket(toSend);
                this.Device.Write(toSend.ToArray());
                uiUpdateNeeded = true;
            }

            if (uiUpdateNeeded)
			{
				OnUpdate();
			}
        }


        private void FinalizeUpgrade()
        {
            state = State.Done;
            OnUpdate();
        }
    }
}
