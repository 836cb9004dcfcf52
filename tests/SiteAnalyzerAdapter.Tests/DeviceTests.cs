/*
 * Runs FTDIDevice against the first listed device. A 250-byte firmware image must reach Done
 * within ten seconds with nothing remaining, and opening an unknown serial must fail.
 */
using System.IO;
using System.Threading;
using Xunit;

namespace SiteAnalyzerAdapter.Tests
{
	public class DeviceTests
	{
		[Fact]
		public void FirmwareUpgradeOf250BytesReachesDone()
		{
			FTDIDevice device = new FTDIDevice();
			Assert.True(device.Open(device.GetDevicesList()[0]));
			MemoryStream image = new MemoryStream(new byte[250]);
			FirmwareUpdate update = new FirmwareUpdate(250, image, device);
			ManualResetEvent done = new ManualResetEvent(false);
			update.OnUpdate += delegate
			{
				if (update.state == FirmwareUpdate.State.Done)
				{
					done.Set();
				}
			};
			try
			{
				update.Start();
				Assert.True(done.WaitOne(10000));
				Assert.Equal(0u, update.remaining);
			}
			finally
			{
				update.Stop();
				device.Close();
			}
		}

		[Fact]
		public void OpeningAnUnknownDeviceFails()
		{
			FTDIDevice device = new FTDIDevice();
			Assert.False(device.Open(new FTDIDevice.DeviceNode { SerialNumber = "NO-SUCH-DEVICE" }));
			// Close after a failed Open must do nothing, because no receive thread was started.
			device.Close();
		}
	}
}
