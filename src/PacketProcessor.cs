using System;
using System.Collections.Generic;
using System.IO;

namespace SiteAnalyzerAdapter
{
	/// <summary>
	/// Runs a live capture on an open device: configures the radios for the application, starts
	/// the capture, parses what the device sends back and logs energy-detect readings.
	/// </summary>
	public class PacketProcessor
	{
		/// <summary>
		/// The capture applications, in the order of the main window's Application box; the value
		/// is also the mode every radio is set to.
		/// </summary>
		public enum ApplicationIndex
		{
			Application16ChannelSniffer = 0,
			Application16ChannelEnergyDetect
		}

		public delegate void PacketReceivedHandler(Commands.BasicCmd_rsp response);

		public event PacketReceivedHandler OnPacketReceived;

		/// <summary>
		/// Rate of the energy-detect readings, sent as the start request's mode.
		/// </summary>
		public int EDFrequency;
		public string EDFileName;
		public bool EDRawLog;
		/// <summary>
		/// Radio and ED packets received; the main window reads and clears it each tick.
		/// </summary>
		public int pktCount;

		private FTDIDevice m_device;
		private ApplicationIndex m_application;
		private List<byte> m_buffer = new List<byte>();
		private StreamWriter m_edFile;

		public PacketProcessor(FTDIDevice device, ApplicationIndex application)
		{
			this.m_device = device;
			this.m_application = application;
		}

		public void Start()
		{
			this.m_device.OnBytesReceived += new FTDIDevice.PacketReceivedHandler(this.Device_OnBytesReceived);
			if (this.m_application == ApplicationIndex.Application16ChannelEnergyDetect)
			{
				this.m_edFile = new StreamWriter(this.EDFileName);
				this.m_edFile.AutoFlush = true;
			}

			Commands.ConfRadio_req conf = new Commands.ConfRadio_req();
			for (int i = 0; i < conf.m_ucMode.Length; i++)
			{
				conf.m_ucMode[i] = (byte)this.m_application;
			}
			this.Send(conf);

			Commands.StartLiveCapture_req start = new Commands.StartLiveCapture_req();
			start.m_ucMode = (byte)this.EDFrequency;
			this.Send(start);
		}

		public void Stop()
		{
			this.m_device.OnBytesReceived -= this.Device_OnBytesReceived;
			lock (this.m_buffer)
			{
				if (this.m_edFile != null)
				{
					this.m_edFile.Close();
					this.m_edFile = null;
				}
			}
		}

		private void Send(Commands.BasicCmd_req cmd)
		{
			List<byte> buf = new List<byte>();
			cmd.Serialize(buf);
			Commands.EscapePacket(buf);
			this.m_device.Write(buf.ToArray());
		}

		private void Device_OnBytesReceived(List<byte> bytes)
		{
			lock (this.m_buffer)
			{
				this.m_buffer.AddRange(bytes);
				List<byte> packet;
				while ((packet = Commands.TakeFrame(this.m_buffer)) != null)
				{
					Commands.UnEscapePacket(packet);
					Commands.BasicCmd_rsp rsp = Commands.ParseResp(packet);
					if (rsp == null)
					{
						continue;
					}
					if (rsp is Commands.RadioPacket_rsp || rsp is Commands.EDPacket_rsp)
					{
						this.pktCount++;
					}
					Commands.EDPacket_rsp ed = rsp as Commands.EDPacket_rsp;
					if (ed != null && this.m_edFile != null)
					{
						this.m_edFile.WriteLine(this.EDRawLog ? BitConverter.ToString(packet.ToArray()).Replace("-", "")
							: ed.m_ullTimeStamp + "," + ed.m_ucChannel + "," + ed.m_ucRsl);
					}
					PacketReceivedHandler handler = this.OnPacketReceived;
					if (handler != null)
					{
						handler(rsp);
					}
				}
			}
		}
	}
}
