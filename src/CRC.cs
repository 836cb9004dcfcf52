using System.Collections.Generic;

namespace SiteAnalyzerAdapter
{
	/// <summary>
	/// The CRC-16 of IEEE 802.15.4's frame check sequence (CRC-16/KERMIT): polynomial 0x1021
	/// reflected, initial value 0, no final XOR, appended low byte first.
	/// </summary>
	public class CRC
	{
		public static void AddCRC(List<byte> buffer)
		{
			ushort crc = Compute(buffer, buffer.Count);
			buffer.Add((byte)(crc & 0xFF));
			buffer.Add((byte)(crc >> 8));
		}

		/// <summary>
		/// True when the two bytes at pos hold the CRC of buffer[0..pos).
		/// </summary>
		public static bool TestCRC(List<byte> buffer, int pos)
		{
			if (pos < 0 || pos + 2 > buffer.Count)
			{
				return false;
			}
			ushort crc = Compute(buffer, pos);
			return buffer[pos] == (byte)(crc & 0xFF) && buffer[pos + 1] == (byte)(crc >> 8);
		}

		private static ushort Compute(List<byte> buffer, int count)
		{
			ushort crc = 0;
			for (int i = 0; i < count; i++)
			{
				crc ^= buffer[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
				}
			}
			return crc;
		}
	}
}
