namespace SiteAnalyzerAdapter.Processors
{
	/// <summary>
	/// Decides which sniffed packets go on to Wireshark.
	/// </summary>
	public class ProcessorChain
	{
		/// <summary>
		/// Accepts a packet whose PDU ends with a valid 802.15.4 FCS; a corrupted or too short
		/// PDU is dropped.
		/// </summary>
		public bool ProcessPacket(Commands.RadioPacket_rsp packet)
		{
			return CRC.TestCRC(packet.m_ucPdu, packet.m_ucPdu.Count - 2);
		}
	}
}
