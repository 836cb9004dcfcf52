/*
 * Checks the framing and parsing in Commands, and the CRC helper, without any device. The tests
 * cover an escape-and-parse round trip, rejection of corrupted or truncated frames, the fixed
 * width of the radio configuration request, and the CRC's standard check value.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SiteAnalyzerAdapter.Tests
{
	public class ProtocolTests
	{
		private static List<byte> Frame(Commands.BasicCmd_rsp rsp)
		{
			List<byte> buf = new List<byte>();
			rsp.Serialize(buf);
			Commands.EscapePacket(buf);
			return buf;
		}

		[Fact]
		public void ResponseWithControlBytesSurvivesEscapingAndParsesBack()
		{
			// CHX as the status, together with the chosen version value, puts framing bytes inside
			// the body, so escaping must hide every one of them.
			Commands.GetVersionCmd_rsp sent = new Commands.GetVersionCmd_rsp { m_ucStatus = Consts.CHX, m_unVersion = 0xA3A1 };
			List<byte> frame = Frame(sent);

			// STX may appear only at index 0 and ETX only at the last index; any unescaped control
			// byte in the body would add another index.
			Assert.Equal(new[] { 0 }, Enumerable.Range(0, frame.Count).Where(i => frame[i] == Consts.STX));
			Assert.Equal(new[] { frame.Count - 1 }, Enumerable.Range(0, frame.Count).Where(i => frame[i] == Consts.ETX));
			Commands.UnEscapePacket(frame);
			Commands.GetVersionCmd_rsp parsed = Assert.IsType<Commands.GetVersionCmd_rsp>(Commands.ParseResp(frame));
			Assert.Equal(Consts.CHX, parsed.m_ucStatus);
			Assert.Equal(0xA3A1, parsed.m_unVersion);
		}

		[Fact]
		public void CorruptedCrcOrShortFrameParsesToNull()
		{
			List<byte> corrupted = Frame(new Commands.StatusCmd_rsp());
			Commands.UnEscapePacket(corrupted);
			// Flipping the low bit of the last byte breaks the trailing CRC, so parsing must give
			// null rather than a StatusCmd_rsp.
			corrupted[corrupted.Count - 1] ^= 0x01;
			Assert.Null(Commands.ParseResp(corrupted));

			// A lone id byte has no room for its fields or its CRC; parsing must return null, not
			// throw.
			Assert.Null(Commands.ParseResp(new List<byte> { (byte)Commands.CMDID.STATUS_RSP }));
			// A radio packet whose PDU length runs past the received bytes.
			List<byte> radio = new List<byte> { (byte)Commands.CMDID.RADIO_PACKET_RSP };
			// Nineteen zero bytes follow the id, then a PDU length of 10 with no PDU after it, so
			// the length claims more bytes than are present.
			radio.AddRange(new byte[19]);
			radio.Add(10);
			Assert.Null(Commands.ParseResp(radio));
			// ED and debug-info responses cut short of their fixed fields.
			Assert.Null(Commands.ParseResp(new List<byte> { (byte)Commands.CMDID.ED_PACKET_RSP, 0, 1, 2 }));
			Assert.Null(Commands.ParseResp(new List<byte> { (byte)Commands.CMDID.DEBUGINFO_RSP, 0, 1, 2 }));
		}

		[Fact]
		public void ConfRadioAlwaysWritesSixteenModes()
		{
			List<byte> shorter = new List<byte>();
			new Commands.ConfRadio_req { m_ucMode = new byte[] { 1, 1, 1 } }.SerializeContent(shorter);
			// Three modes are padded with 13 zeros and twenty modes are cut to 16, so the request
			// content is always exactly 16 bytes.
			Assert.Equal(new byte[] { 1, 1, 1 }.Concat(new byte[13]), shorter);

			List<byte> longer = new List<byte>();
			new Commands.ConfRadio_req { m_ucMode = Enumerable.Repeat((byte)1, 20).ToArray() }.SerializeContent(longer);
			Assert.Equal(Enumerable.Repeat((byte)1, 16), longer);
		}

		[Fact]
		public void CrcIsTheFrameCheckSequenceOf802154()
		{
			List<byte> buf = "123456789".Select(c => (byte)c).ToList();
			CRC.AddCRC(buf);
			// The CRC of ASCII "123456789" is 0x2189, the standard CRC-16/KERMIT check value, and
			// it is appended low byte first.
			Assert.Equal(new byte[] { 0x89, 0x21 }, buf.Skip(9));
			Assert.True(CRC.TestCRC(buf, 9));
			// Positions 8 and 10 shift the checked range, so the bytes there no longer match; -1
			// fails the bounds check.
			Assert.False(CRC.TestCRC(buf, 8));
			Assert.False(CRC.TestCRC(buf, 10));
			Assert.False(CRC.TestCRC(new List<byte> { 0 }, -1));
		}
	}
}
