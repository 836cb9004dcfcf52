// STAND-IN, not FTDI's driver: a small replacement for FTDI's managed D2XX API (FTD2XX_NET.dll),
// which no package registry serves, with the 16-radio capture adapter behind it. It holds only
// the members FTDIDevice calls. It lists one device and answers each host frame as the adapter
// does; in live capture it replays the "air" file named by FTD2XX_STANDIN_AIR, one frame a line:
// "channel rsl hex-bytes-of-the-PDU". On a machine with the adapter, FTDI's own DLL takes its place.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace FTD2XX_NET
{
	public class FTDI
	{
		public enum FT_STATUS
		{
			FT_OK,
			FT_DEVICE_NOT_FOUND,
			FT_DEVICE_NOT_OPENED
		}

		public class FT_EVENTS
		{
			public const uint FT_EVENT_RXCHAR = 1;
		}

		public class FT_DEVICE_INFO_NODE
		{
			public string SerialNumber;
			public string Description;
		}

		private const string SERIAL = "SAA00001";
		private const byte STX = 0xA1, CHX = 0xA2, ETX = 0xA3;
		private const byte STATUS_REQ = 5, CONF_RADIO_REQ = 7, START_LIVE_CAPTURE_REQ = 8, RESET_PROCESSOR_REQ = 14;
		private const byte CONF_RADIO_RSP = 109, START_LIVE_CAPTURE_RSP = 110, RADIO_PACKET_RSP = 113;
		private const byte NACK_RSP = 114, RESET_PROCESSOR_RSP = 115, ED_PACKET_RSP = 116;
		// Pause between air lines for each rate of the start request, 1 (continuous) to 9.
		private static readonly int[] m_ratePauseMs = { 1, 1, 5, 50, 100, 500, 1000, 2000, 5000, 10000 };

		private readonly List<byte> m_fromHost = new List<byte>();
		private readonly List<byte> m_toHost = new List<byte>();
		private readonly byte[] m_radioModes = new byte[16];
		private readonly Stopwatch m_sinceOpen = new Stopwatch();
		private EventWaitHandle m_rxEvent;
		private Thread m_captureThread;
		private readonly ManualResetEvent m_captureStop = new ManualResetEvent(false);

		public bool IsOpen { get; private set; }

		public FT_STATUS GetNumberOfDevices(ref uint devcount)
		{
			// This stub always reports exactly one device; FTDI's driver counts the chips that are
			// actually connected.
			devcount = 1;
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
		{
			// This stub fills only the first slot, with a fixed serial and description; the driver
			// fills one node for each attached chip.
			devicelist[0] = new FT_DEVICE_INFO_NODE { SerialNumber = SERIAL, Description = "Site Analyzer Adapter stand-in" };
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS OpenBySerialNumber(string serialnumber)
		{
			if (serialnumber != SERIAL)
			{
				return FT_STATUS.FT_DEVICE_NOT_FOUND;
			}
			this.IsOpen = true;
			this.m_sinceOpen.Restart();
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS SetEventNotification(uint eventmask, EventWaitHandle eventhandle)
		{
			// This stub ignores the event mask and signals the handle for every queued reply; the
			// driver signals only for the events in the mask.
			this.m_rxEvent = eventhandle;
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
		{
			lock (this.m_toHost)
			{
				RxQueue = (uint)this.m_toHost.Count;
			}
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
		{
			lock (this.m_toHost)
			{
				// This stub returns at once with whatever is queued, even fewer bytes than were
				// asked for; FTDI's Read waits for the requested count until its read timeout.
				numBytesRead = (uint)Math.Min(numBytesToRead, this.m_toHost.Count);
				this.m_toHost.CopyTo(0, dataBuffer, 0, (int)numBytesRead);
				this.m_toHost.RemoveRange(0, (int)numBytesRead);
			}
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
		{
			if (!this.IsOpen)
			{
				return FT_STATUS.FT_DEVICE_NOT_OPENED;
			}
			// This stub sends nothing to hardware: it gathers bytes up to each ETX and answers the
			// finished frame locally.
			for (int i = 0; i < numBytesToWrite; i++)
			{
				this.m_fromHost.Add(dataBuffer[i]);
				if (dataBuffer[i] == ETX)
				{
					int stx = this.m_fromHost.LastIndexOf(STX);
					if (stx >= 0)
					{
						this.Answer(Unescape(this.m_fromHost.GetRange(stx + 1, this.m_fromHost.Count - stx - 2)));
					}
					this.m_fromHost.Clear();
				}
			}
			numBytesWritten = (uint)numBytesToWrite;
			return FT_STATUS.FT_OK;
		}

		public FT_STATUS Close()
		{
			this.StopCapture();
			this.IsOpen = false;
			lock (this.m_toHost)
			{
				this.m_toHost.Clear();
			}
			this.m_fromHost.Clear();
			return FT_STATUS.FT_OK;
		}

		private void Answer(List<byte> body)
		{
			if (body.Count < 3 || Crc(body, body.Count - 2) != (body[body.Count - 2] | body[body.Count - 1] << 8))
			{
				this.Send(NACK_RSP, 1);
				return;
			}
			byte id = body[0];
			switch (id)
			{
				case RESET_PROCESSOR_REQ:
					this.StopCapture();
					this.Send(RESET_PROCESSOR_RSP, 0);
					break;
				case CONF_RADIO_REQ:
					body.CopyTo(1, this.m_radioModes, 0, Math.Min(16, body.Count - 3));
					this.Send(CONF_RADIO_RSP, 0);
					break;
				case START_LIVE_CAPTURE_REQ:
					this.StopCapture();
					this.Send(START_LIVE_CAPTURE_RSP, 0);
					int rate = body.Count > 3 ? body[1] : 1;
					this.m_captureStop.Reset();
					this.m_captureThread = new Thread(() => this.PlayAir(m_ratePauseMs[Math.Min(rate, 9)]));
					this.m_captureThread.IsBackground = true;
					this.m_captureThread.Start();
					break;
				default:
					// STATUS_REQ and the firmware upgrade requests (0 to 2) answer with id + 100.
					if (id == STATUS_REQ || id <= 2)
					{
						this.Send((byte)(id + 100), 0);
					}
					break;
			}
		}

		private void PlayAir(int pauseMs)
		{
			string path = Environment.GetEnvironmentVariable("FTD2XX_STANDIN_AIR");
			string[] air = string.IsNullOrEmpty(path) ? new string[0] : File.ReadAllLines(path);
			while (true)
			{
				bool played = false;
				foreach (string line in air)
				{
					string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					int radio = f.Length == 3 ? int.Parse(f[0]) - 11 : -1;
					if (radio < 0 || radio > 15)
					{
						continue;
					}
					ulong timeStamp = (ulong)(this.m_sinceOpen.Elapsed.Ticks / 10);
					List<byte> frame = new List<byte>();
					frame.Add(this.m_radioModes[radio] == 0 ? RADIO_PACKET_RSP : ED_PACKET_RSP);
					frame.Add(0);
					frame.AddRange(BitConverter.GetBytes(timeStamp));
					frame.Add((byte)(radio + 11));
					frame.Add(byte.Parse(f[1]));
					frame.AddRange(new byte[8]);
					if (this.m_radioModes[radio] == 0)
					{
						frame.Add((byte)(f[2].Length / 2));
						for (int i = 0; i + 1 < f[2].Length; i += 2)
						{
							frame.Add(byte.Parse(f[2].Substring(i, 2), NumberStyles.HexNumber));
						}
					}
					this.Queue(frame);
					played = true;
					if (this.m_captureStop.WaitOne(pauseMs))
					{
						return;
					}
				}
				if (!played && this.m_captureStop.WaitOne(100))
				{
					return;
				}
			}
		}

		private void StopCapture()
		{
			this.m_captureStop.Set();
			if (this.m_captureThread != null)
			{
				this.m_captureThread.Join();
				this.m_captureThread = null;
			}
		}

		private void Send(byte id, byte status)
		{
			this.Queue(new List<byte> { id, status });
		}

		// Adds the CRC to the body, escapes it, wraps it in STX and ETX and hands it to the host.
		private void Queue(List<byte> body)
		{
			ushort crc = Crc(body, body.Count);
			body.Add((byte)crc);
			body.Add((byte)(crc >> 8));
			List<byte> frame = new List<byte> { STX };
			foreach (byte b in body)
			{
				if (b == STX || b == CHX || b == ETX)
				{
					frame.Add(CHX);
					frame.Add((byte)~b);
				}
				else
				{
					frame.Add(b);
				}
			}
			frame.Add(ETX);
			lock (this.m_toHost)
			{
				this.m_toHost.AddRange(frame);
			}
			if (this.m_rxEvent != null)
			{
				this.m_rxEvent.Set();
			}
		}

		private static List<byte> Unescape(List<byte> escaped)
		{
			List<byte> body = new List<byte>();
			for (int i = 0; i < escaped.Count; i++)
			{
				body.Add(escaped[i] == CHX && i + 1 < escaped.Count ? (byte)~escaped[++i] : escaped[i]);
			}
			return body;
		}

		// CRC-16/KERMIT, the IEEE 802.15.4 frame check sequence.
		private static ushort Crc(List<byte> data, int count)
		{
			ushort crc = 0;
			for (int i = 0; i < count; i++)
			{
				crc ^= data[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
				}
			}
			return crc;
		}
	}
}
