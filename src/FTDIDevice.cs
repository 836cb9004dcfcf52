/*
 * Open starts a background thread that sleeps on an event the driver signals when bytes arrive.
 * That thread reads every waiting byte and raises OnBytesReceived itself, so handlers run off the
 * UI thread and must not touch controls directly. Write goes to the driver from the caller's
 * thread. Close stops and joins that thread before it closes the driver, so no handler is running
 * once Close returns.
 */
using System.Collections.Generic;
using System.Threading;
using FTD2XX_NET;

namespace SiteAnalyzerAdapter
{
	/// <summary>
	/// The adapter's FTDI USB link: lists the attached chips, opens one, writes to it and hands on
	/// the received bytes from a receive thread that runs while the device is open.
	/// </summary>
	public class FTDIDevice
	{
		public class DeviceNode
		{
			public string SerialNumber;
			public string Description;

			public override string ToString()
			{
				return this.Description + " (" + this.SerialNumber + ")";
			}
		}

		public delegate void PacketReceivedHandler(List<byte> bytes);

		public event PacketReceivedHandler OnBytesReceived;

		private FTDI m_ftdi = new FTDI();
		/// <summary>
		/// Auto-reset: each Set wakes one wait, and both the driver and Close signal it.
		/// </summary>
		private AutoResetEvent m_rxEvent = new AutoResetEvent(false);
		private Thread m_rxThread;
		private volatile bool m_stopRequested;

		public List<DeviceNode> GetDevicesList()
		{
			List<DeviceNode> devices = new List<DeviceNode>();
			uint count = 0;
			if (this.m_ftdi.GetNumberOfDevices(ref count) != FTDI.FT_STATUS.FT_OK || count == 0)
			{
				return devices;
			}
			FTDI.FT_DEVICE_INFO_NODE[] nodes = new FTDI.FT_DEVICE_INFO_NODE[count];
			if (this.m_ftdi.GetDeviceList(nodes) == FTDI.FT_STATUS.FT_OK)
			{
				foreach (FTDI.FT_DEVICE_INFO_NODE node in nodes)
				{
					devices.Add(new DeviceNode { SerialNumber = node.SerialNumber, Description = node.Description });
				}
			}
			return devices;
		}

		public bool Open(DeviceNode node)
		{
			if (this.m_ftdi.OpenBySerialNumber(node.SerialNumber) != FTDI.FT_STATUS.FT_OK)
			{
				return false;
			}
			// The event is registered before the thread starts, so bytes that arrive at once
			// already signal it.
			this.m_ftdi.SetEventNotification(FTDI.FT_EVENTS.FT_EVENT_RXCHAR, this.m_rxEvent);
			this.m_stopRequested = false;
			this.m_rxThread = new Thread(new ThreadStart(this.ReceiveThread));
			this.m_rxThread.IsBackground = true;
			this.m_rxThread.Start();
			return true;
		}

		public void Write(byte[] data)
		{
			uint written = 0;
			this.m_ftdi.Write(data, data.Length, ref written);
		}

		/// <summary>
		/// Ends the receive thread and closes the device; does nothing when no device is open.
		/// </summary>
		public void Close()
		{
			if (this.m_rxThread != null)
			{
				// The flag must be set before Set. In the other order the thread could wake, find
				// no flag, wait again and hang Join.
				this.m_stopRequested = true;
				this.m_rxEvent.Set();
				this.m_rxThread.Join();
				this.m_rxThread = null;
			}
			if (this.m_ftdi.IsOpen)
			{
				this.m_ftdi.Close();
			}
		}

		private void ReceiveThread()
		{
			while (true)
			{
				this.m_rxEvent.WaitOne();
				if (this.m_stopRequested)
				{
					break;
				}
				uint available = 0;
				// One wake can stand for several arrivals, so everything waiting is read at once;
				// a wake with nothing waiting just loops.
				this.m_ftdi.GetRxBytesAvailable(ref available);
				if (available == 0)
				{
					continue;
				}
				byte[] data = new byte[available];
				uint read = 0;
				this.m_ftdi.Read(data, available, ref read);
				PacketReceivedHandler handler = this.OnBytesReceived;
				if (handler != null && read > 0)
				{
					// Only the count actually read is passed on, because Read may return fewer
					// bytes than were available.
					handler(new List<byte>(data).GetRange(0, (int)read));
				}
			}
		}
	}
}
