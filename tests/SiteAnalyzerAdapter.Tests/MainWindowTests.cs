/*
 * Drives MainForm end to end through its named controls. Each test gets a freshly shown form and a
 * temporary air file whose path is placed in FTD2XX_STANDIN_AIR. The test clicks Start, checks
 * what reaches the "analyzer" pipe or the energy-detect output file, and then clicks Start again
 * to stop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SiteAnalyzerAdapter.Tests
{
	// Shows the main window (run under xvfb-run) on the stand-in adapter, whose air file holds two
	// good frames and, on channel 18, one with a broken FCS.
	public class MainWindowTests : IDisposable
	{
		/// <summary>
		/// Each line gives channel, RSL and the PDU as hex. Channels 11, 15 and 18 are replayed on
		/// radios 0, 4 and 7, all within the 0 to 15 range.
		/// </summary>
		private static readonly string[] Air =
		{
			"11 200 4188013412ffff010068656c6c6f9b3e",
			"15 180 4188023412ffff0100a1a2a38be5",
			"18 150 4188033412ffff010062726f6b656e6cad",
		};

		private string m_airFile = Path.GetTempFileName();
		private MainForm m_form = new MainForm();

		public MainWindowTests()
		{
			File.WriteAllLines(this.m_airFile, Air);
			// The variable is process-wide, and the replay reads it together with the file each
			// time a live capture starts, so it must be set before Start is clicked.
			Environment.SetEnvironmentVariable("FTD2XX_STANDIN_AIR", this.m_airFile);
			this.m_form.Show();
			// DoEvents handles the queued window messages, so the form has finished showing before
			// any test inspects it.
			Application.DoEvents();
		}

		public void Dispose()
		{
			this.m_form.Close();
			File.Delete(this.m_airFile);
		}

		private T Find<T>(string name) where T : Control
		{
			return (T)this.m_form.Controls.Find(name, true)[0];
		}

		private static byte[] ReadExactly(Stream stream, int count)
		{
			byte[] data = new byte[count];
			// Read may return fewer bytes than asked, so it loops; a zero read means the writer
			// went away early, and the test fails.
			for (int read = 0, n; read < count; read += n)
			{
				Assert.True((n = stream.Read(data, read, count - read)) > 0);
			}
			return data;
		}

		private static NamedPipeClientStream ConnectReader()
		{
			NamedPipeClientStream reader = new NamedPipeClientStream(".", "analyzer", PipeDirection.In);
			reader.Connect(5000);
			// The 24 bytes are the libpcap global header; the magic number at offset 0 and the
			// link type at offset 20 are checked.
			byte[] header = ReadExactly(reader, 24);
			Assert.Equal(0xa1b2c3d4, BitConverter.ToUInt32(header, 0));
			Assert.Equal(147u, BitConverter.ToUInt32(header, 20));
			return reader;
		}

		// The PDU of the next pcap record: after the 20-byte header, up to the extra-PDU count.
		private static string ReadPdu(Stream reader)
		{
			// The 16-byte record header holds seconds, microseconds, captured length and original
			// length, and the captured length at offset 8 sizes the read. In the content, byte 19
			// is the PDU length: 2 for the AB CD packet, which gives "abcd".
			byte[] data = ReadExactly(reader, (int)BitConverter.ToUInt32(ReadExactly(reader, 16), 8));
			return BitConverter.ToString(data, 20, data[19]).Replace("-", "").ToLower();
		}

		[Fact]
		public void MainWindowListsAndSelectsTheStandIn()
		{
			Assert.Equal("Site Analyzer Adapter", this.m_form.Text);
			ComboBox devices = this.Find<ComboBox>("cmbDevices");
			Assert.Single(devices.Items);
			Assert.Equal(0, devices.SelectedIndex);
			Assert.True(this.Find<Button>("btnStart").Enabled);
		}

		[Fact]
		public void SnifferSendsOnlyFramesWithAGoodFcsToThePipe()
		{
			this.Find<ComboBox>("cbApplication").SelectedIndex = 0;
			this.Find<Button>("btnStart").PerformClick();
			HashSet<string> seen = new HashSet<string>();
			using (NamedPipeClientStream reader = ConnectReader())
			{
				// Reading twelve records takes several replay passes, so each good frame repeats;
				// the set collapses the repeats.
				for (int i = 0; i < 12; i++)
				{
					seen.Add(ReadPdu(reader));
				}
			}
			this.Find<Button>("btnStart").PerformClick();

			// Both sides are in ascending order, and any frame from channel 18 would add a third
			// PDU, which fails the comparison.
			Assert.Equal(Air.Take(2).Select(line => line.Split(' ')[2]), seen.OrderBy(pdu => pdu));
		}

		[Fact]
		public void EnergyDetectWritesOneLinePerReading()
		{
			string outFile = Path.GetTempFileName();
			this.Find<ComboBox>("cbApplication").SelectedIndex = 1;
			this.Find<ComboBox>("cmbEDFreq").SelectedIndex = 0;
			this.Find<TextBox>("txtOutFile").Text = outFile;
			this.Find<Button>("btnStart").PerformClick();
			// The pause lets the replay run; the later check that lines.Length is at least 3 needs
			// a full pass through the air file.
			System.Threading.Thread.Sleep(300);
			this.Find<Button>("btnStart").PerformClick();
			string[] lines = File.ReadAllLines(outFile);
			File.Delete(outFile);

			Assert.True(lines.Length >= Air.Length);
			for (int i = 0; i < lines.Length; i++)
			{
				string[] reading = lines[i].Split(',');
				Assert.Equal(Air[i % Air.Length].Split(' ').Take(2), reading.Skip(1));
			}
		}

		[Fact]
		public void PipeWaitsForTheNextReaderWhenOneLeaves()
		{
			WiresharkPipe pipe = new WiresharkPipe();
			pipe.Open();
			Commands.RadioPacket_rsp packet = new Commands.RadioPacket_rsp { m_ucPduLen = 2 };
			packet.m_ucPdu.AddRange(new byte[] { 0xAB, 0xCD });
			try
			{
				// The first reader takes the header and leaves. Writing to it then fails, so the
				// pipe disconnects and waits again, and the packets sent meanwhile are lost. After
				// its own header, the second reader must see only the third packet.
				ConnectReader().Close();
				pipe.PacketReceived(packet);
				pipe.PacketReceived(packet);
				using (NamedPipeClientStream reader = ConnectReader())
				{
					pipe.PacketReceived(packet);
					Assert.Equal("abcd", ReadPdu(reader));
				}
			}
			finally
			{
				pipe.Close();
			}
		}
	}
}
