using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;

namespace SiteAnalyzerAdapter
{
	/// <summary>
	/// The named pipe "analyzer" that Wireshark reads as a libpcap stream (\\.\pipe\analyzer on
	/// Windows). Packets go to a connected reader and are dropped while none is connected; a reader
	/// that leaves makes the pipe wait for the next one.
	/// </summary>
	public class WiresharkPipe
	{
		/// <summary>
		/// libpcap link type DLT_USER0: the packet's serialized header, PDU and extra bytes.
		/// </summary>
		private const uint LINKTYPE_USER0 = 147;

		private NamedPipeServerStream m_pipe;
		private bool m_connected;

		/// <summary>
		/// Creates the pipe and returns at once; a reader is taken when it connects.
		/// </summary>
		public void Open()
		{
			this.m_pipe = new NamedPipeServerStream("analyzer", PipeDirection.Out, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
			this.m_pipe.BeginWaitForConnection(new AsyncCallback(this.ReaderConnected), this.m_pipe);
		}

		public void PacketReceived(Commands.RadioPacket_rsp packet)
		{
			List<byte> data = new List<byte>();
			packet.SerializeContent(data);
			TimeSpan arrival = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			List<byte> record = new List<byte>();
			record.AddRange(BitConverter.GetBytes((uint)(arrival.Ticks / TimeSpan.TicksPerSecond)));
			record.AddRange(BitConverter.GetBytes((uint)(arrival.Ticks % TimeSpan.TicksPerSecond / 10)));
			record.AddRange(BitConverter.GetBytes((uint)data.Count));
			record.AddRange(BitConverter.GetBytes((uint)data.Count));
			record.AddRange(data);
			this.Send(record);
		}

		public void Close()
		{
			lock (this)
			{
				this.m_connected = false;
				if (this.m_pipe != null)
				{
					this.m_pipe.Close();
					this.m_pipe = null;
				}
			}
		}

		private void ReaderConnected(IAsyncResult result)
		{
			List<byte> header = new List<byte>();
			header.AddRange(BitConverter.GetBytes(0xa1b2c3d4));
			header.AddRange(BitConverter.GetBytes((ushort)2));
			header.AddRange(BitConverter.GetBytes((ushort)4));
			header.AddRange(new byte[8]);
			header.AddRange(BitConverter.GetBytes(65535u));
			header.AddRange(BitConverter.GetBytes(LINKTYPE_USER0));
			lock (this)
			{
				if (this.m_pipe != result.AsyncState)
				{
					return;
				}
				try
				{
					this.m_pipe.EndWaitForConnection(result);
					this.m_connected = true;
				}
				catch (IOException)
				{
				}
				this.Send(header);
			}
		}

		// Writes to the connected reader; when it has gone, waits for the next one.
		private void Send(List<byte> bytes)
		{
			lock (this)
			{
				if (!this.m_connected)
				{
					return;
				}
				try
				{
					this.m_pipe.Write(bytes.ToArray(), 0, bytes.Count);
					this.m_pipe.Flush();
				}
				catch (IOException)
				{
					this.m_connected = false;
					this.m_pipe.Disconnect();
					this.m_pipe.BeginWaitForConnection(new AsyncCallback(this.ReaderConnected), this.m_pipe);
				}
			}
		}
	}
}
