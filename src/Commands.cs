/*
 * Defines the byte layout of a request/response protocol and the framing that carries it over the
 * wire. A request object builds a frame by appending its id, its payload and a CRC through
 * Serialize. EscapePacket then replaces every marker byte with an escape pair and wraps the result
 * in STX and ETX. On the way in, TakeFrame cuts one STX..ETX frame off an accumulating byte list,
 * UnEscapePacket strips the markers and restores the escaped bytes, and ParseResp turns the plain
 * bytes into a typed response, or null. Multi-byte fields are written least significant byte
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SiteAnalyzerAdapter
{
	public class Commands
	{
		#region Classes
		/// <summary>
		/// Each value is sent as the first byte of a frame. Requests count up from 0 and responses
		/// from 100, but GET_VERSION_RSP is pinned to 107, so 106 is unused and the later responses
		/// run from 108 to 117. A response id is therefore not always its request id plus 100:
		/// CONF_RADIO_REQ is 7 while CONF_RADIO_RSP is 109.
		/// </summary>
		public enum CMDID
		{
			FW_UPGRADE_START_REQ = 0,
			FW_UPGRADE_DATA_REQ,
			FW_UPGRADE_DONE_REQ,
			FW_UPGRADE_ABORT_REQ,
			START_APPLICATION_REQ,
			STATUS_REQ,
			GET_VERSION_REQ,
			CONF_RADIO_REQ,
			START_LIVE_CAPTURE_REQ,
			STOP_LIVE_CAPTURE_REQ,
			GET_SD_FILE_LIST_REQ,
			OPEN_SD_FILE_LIST_ITEM_REQ,
			ERASE_SD_FILE_LIST_ITEM_REQ,
			ERASE_SD_CARD_REQ,
			RESET_PROCESSOR_REQ,
			DEBUGINFO_REQ,

			// RESPONSE commands

			FW_UPGRADE_START_RSP = 100,
			FW_UPGRADE_DATA_RSP,
			FW_UPGRADE_DONE_RSP,
			FW_UPGRADE_ABORT_RSP,
			START_APPLICATION_RSP,
			STATUS_RSP,
			GET_VERSION_RSP = 107,
			FW_UPGRADE_RSP,
			CONF_RADIO_RSP,
			START_LIVE_CAPTURE_RSP,
			STOP_LIVE_CAPTURE_RSP,
			GET_SD_FILE_LIST_RSP,
			RADIO_PACKET_RSP,
			NACK_RSP,
			RESET_PROCESSOR_RSP,
			ED_PACKET_RSP,
			DEBUGINFO_RSP,
		}

		/// <summary>
		/// This class represents the protocol command.
		/// </summary>
		public class BasicCmd_req
		{
			/// <summary>
			/// Each subclass constructor sets this from CMDID, and Serialize writes it as the first
			/// byte of the frame.
			/// </summary>
			public byte m_ucCmdId;

			/// <summary>
			/// Appends to buf in the order id, subclass payload, CRC. It is not virtual, so a
			/// subclass changes only the payload, by overriding SerializeContent. Callers in this
			/// program pass an empty list and escape it afterwards.
			/// </summary>
			public void Serialize(List<byte> buf)
			{
				buf.Add(m_ucCmdId);
				SerializeContent(buf);
				CRC.AddCRC(buf);
			}
			
			/// <summary>
			/// Empty by default, which gives the id-plus-CRC frame used by requests that have no
			/// fields, such as StatusCmd_req.
			/// </summary>
			public virtual void SerializeContent(List<byte> buf)
			{
			
			}
		}

		/// <summary>
		/// This class represents the protocol response.
		/// </summary>
		public class BasicCmd_rsp
		{
			public byte m_ucCmdId;
			public byte m_ucStatus;

			/// <summary>
			/// Same shape as the request frame with a status byte after the id. ParseResp reads the
			/// status-only responses in exactly this order.
			/// </summary>
			public void Serialize(List<byte> buf)
			{
				buf.Add(m_ucCmdId);
				buf.Add(m_ucStatus);
				SerializeContent(buf);
				CRC.AddCRC(buf);
			}

			public virtual void SerializeContent(List<byte> buf)
			{

			}

		}

		public class ResetProcessorCmd_req : BasicCmd_req
		{
			public ResetProcessorCmd_req()
			{
				m_ucCmdId = (byte)CMDID.RESET_PROCESSOR_REQ;
			}
		}

		public class ResetProcessorCmd_rsp : BasicCmd_rsp
		{
			public ResetProcessorCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.RESET_PROCESSOR_RSP;
			}
		} 

		/// <summary>
		/// Get the hardware version.
		/// </summary>
		public class GetVersionCmd_req : BasicCmd_req
		{
			public GetVersionCmd_req()
			{
				m_ucCmdId = (byte)CMDID.GET_VERSION_REQ;
			}
		}

		/// <summary>
		/// Get the hardware version.
		/// </summary>
		public class GetVersionCmd_rsp : BasicCmd_rsp
		{
            public ushort m_unVersion;

			public GetVersionCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.GET_VERSION_RSP;
			}

			public override void SerializeContent(List<byte> buf)
			{
                // Low byte first: 0x0102 is written as 02 01, which is the order ParseResp reads
                // back in its GET_VERSION_RSP case.
                buf.Add((byte)(m_unVersion & 0xFF));
                buf.Add((byte)(m_unVersion >> 8));
			}
		}

		/// <summary>
		/// Firmware Upgrade Commands.
		/// </summary>
		public class FwUpgradeStartCmd_req : BasicCmd_req
		{
            /// <summary>
            /// Total firmware length in bytes; FirmwareUpdate fills it with the file size.
            /// </summary>
            public uint m_ulFwLen;

			public FwUpgradeStartCmd_req()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_START_REQ;
			}

			public override void SerializeContent(List<byte> buf)
			{
                // Little-endian: 70000 (0x00011170) goes out as 70 11 01 00.
                buf.Add((byte)(m_ulFwLen & 0xFF));
                buf.Add((byte)(m_ulFwLen >> 8));
                buf.Add((byte)(m_ulFwLen >> 16));
                buf.Add((byte)(m_ulFwLen >> 24));
			}
		}

		/// <summary>
		/// Response from Start command for Firmware Upgrade.
		/// </summary>
		public class FwUpgradeStartCmd_rsp : BasicCmd_rsp
		{
			public FwUpgradeStartCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_START_RSP;
			}
		}

		/// <summary>
		/// Firmware Upgrade Data Command.
		/// </summary>
		public class FwUpgradeDataCmd_req : BasicCmd_req
		{
            /// <summary>
            /// A chunk index, not a byte offset: FirmwareUpdate numbers successive chunks 0, 1, 2
            /// and so on.
            /// </summary>
            public uint m_ulSeqNo;
            /// <summary>
            /// Written exactly as set and not taken from bytes.Count, so the caller must keep the
            /// two equal. Being one byte, it limits a chunk to 255 bytes.
            /// </summary>
            public byte m_ucPduLen;
			public List<byte> bytes = new List<byte>();

			public FwUpgradeDataCmd_req()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_DATA_REQ;
			}

			/// <summary>
			/// Payload is a four-byte sequence number, one length byte, then the chunk bytes as
			/// they stand.
			/// </summary>
			public override void SerializeContent(List<byte> buf)
			{
				buf.Add((byte)(m_ulSeqNo & 0xFF));
				buf.Add((byte)(m_ulSeqNo >> 8));
				buf.Add((byte)(m_ulSeqNo >> 16));
				buf.Add((byte)(m_ulSeqNo >> 24));
                buf.Add(m_ucPduLen);
                buf.AddRange(bytes);
			}
		}

		/// <summary>
		/// Response for Firmware Upgrade Data Command.
		/// </summary>
		public class FwUpgradeDataCmd_rsp : BasicCmd_rsp
		{
			public FwUpgradeDataCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_DATA_RSP;
			}
		}

		/// <summary>
		/// End command for Firmware Upgrade.
		/// </summary>
		public class FwUpgradeDoneCmd_req : BasicCmd_req
		{
            public uint m_ulBytesTransferred;
            public ushort m_unFwVersion;
            public ushort m_unFwCrc;

			public FwUpgradeDoneCmd_req()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_DONE_REQ;
			}

			/// <summary>
			/// Eight payload bytes: transferred length (4), firmware version (2) and firmware CRC
			/// (2), each low byte first.
			/// </summary>
			public override void SerializeContent(List<byte> buf)
			{
                buf.Add((byte)(m_ulBytesTransferred & 0xFF));
                buf.Add((byte)(m_ulBytesTransferred >> 8));
                buf.Add((byte)(m_ulBytesTransferred >> 16));
                buf.Add((byte)(m_ulBytesTransferred >> 24));
                buf.Add((byte)(m_unFwVersion & 0xFF));
                buf.Add((byte)(m_unFwVersion >> 8));
                buf.Add((byte)(m_unFwCrc & 0xFF));
                buf.Add((byte)(m_unFwCrc >> 8));
			}
		}

		/// <summary>
		/// Response from Done command for Firmware Upgrade.
		/// </summary>
		public class FwUpgradeDoneCmd_rsp : BasicCmd_rsp
		{
			public FwUpgradeDoneCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_DONE_RSP;
			}
		}

		/// <summary>
		/// A command abort a Firmware Upgrade session.
		/// </summary>
		public class FwUpgradeAbortCmd_req : BasicCmd_req
		{
			public FwUpgradeAbortCmd_req()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_ABORT_REQ;
			}
		}

		/// <summary>
		/// The response for the Abort command.
		/// </summary>
		public class FwUpgradeAbortCmd_rsp : BasicCmd_rsp
		{
			public FwUpgradeAbortCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.FW_UPGRADE_ABORT_RSP;
			}
		}

		/// <summary>
		/// This command must be issued after the Firmware Upgrade is completed 
		/// to start the application.
		/// </summary>
		public class StartApplicationCmd_req : BasicCmd_req
		{
			public StartApplicationCmd_req()
			{
				m_ucCmdId = (byte)CMDID.START_APPLICATION_REQ;
			}
		}

		/// <summary>
		/// The response from the Start Application command.
		/// </summary>
		public class StartApplicationCmd_rsp : BasicCmd_rsp
		{
			public StartApplicationCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.START_APPLICATION_RSP;
			}
		}

		/// <summary>
		/// This command requests the current status of the device.
		/// </summary>
		public class StatusCmd_req : BasicCmd_req
		{
			public StatusCmd_req()
			{
				m_ucCmdId = (byte)CMDID.STATUS_REQ;
			}
		}

		/// <summary>
		/// The response from the get status command.
		/// </summary>
		public class StatusCmd_rsp : BasicCmd_rsp
		{
			public StatusCmd_rsp()
			{
				m_ucCmdId = (byte)CMDID.STATUS_RSP;
			}
		}

		public class ConfRadio_req : BasicCmd_req
		{
			public byte[] m_ucMode = new byte[16];

			public ConfRadio_req()
			{
				m_ucCmdId = (byte)CMDID.CONF_RADIO_REQ;
			}

			/// <summary>
			/// Always emits exactly 16 bytes. A shorter m_ucMode is padded with 0x00, and any bytes
			/// past index 15 are dropped.
			/// </summary>
			public override void SerializeContent(List<byte> buf)
			{
                for (int i = 0; i < 16; i++)
                {
                    if (i < m_ucMode.Length)
                    {
                        buf.Add(m_ucMode[i]);
                    }
                    else
                    {
                        buf.Add(0x00);
                    }
                }
			}
		}

		public class ConfRadio_rsp : BasicCmd_rsp
		{
			public ConfRadio_rsp()
			{
                m_ucCmdId = (byte)CMDID.CONF_RADIO_RSP;
			}
		}

		public class StartLiveCapture_req : BasicCmd_req
		{
            public byte m_ucMode;

			public StartLiveCapture_req()
			{
				m_ucCmdId = (byte)CMDID.START_LIVE_CAPTURE_REQ;
			}

			public override void SerializeContent(List<byte> buf)
			{
				buf.Add(m_ucMode);
			}
		}

		public class StartLiveCapture_rsp : BasicCmd_rsp
		{
			public StartLiveCapture_rsp()
			{
				m_ucCmdId = (byte)CMDID.START_LIVE_CAPTURE_RSP;
			}
		}

        public class DebugInfo_req : BasicCmd_req
        {
            public DebugInfo_req()
            {
                m_ucCmdId = (byte)CMDID.DEBUGINFO_REQ;
            }
        }

        public class DebugInfo_rsp : BasicCmd_rsp
        {
            public byte m_ucFlags;
            /// <summary>
            /// ParseResp fills this with exactly 16 bytes; an instance built only by the
            /// constructor leaves it null.
            /// </summary>
            public Byte[] m_radioStatus;

            public DebugInfo_rsp()
            {
                m_ucCmdId = (byte)CMDID.DEBUGINFO_RSP;
            }
        }
        /// <summary>
        /// Holds the same fixed fields as RadioPacket_rsp but no PDU. It has no SerializeContent
        /// override, so serializing one writes only id, status and CRC.
        /// </summary>
        public class EDPacket_rsp : BasicCmd_rsp
        {
            public byte m_ucFlags;
            public ulong m_ullTimeStamp;
            public byte m_ucChannel;
            public byte m_ucRsl;
            public uint m_ulGpsLat;
            public uint m_ulGpsLong;

            public EDPacket_rsp()
            {
                m_ucCmdId = (byte)Commands.CMDID.ED_PACKET_RSP;
            }
        }

		public class RadioPacket_rsp : BasicCmd_rsp
		{
            public byte m_ucFlags;
            public ulong m_ullTimeStamp;
            public byte m_ucChannel;
            public byte m_ucRsl;
            public uint m_ulGpsLat;
            public uint m_ulGpsLong;
            public byte m_ucPduLen;
            /// <summary>
            /// The 200 is only an initial capacity: the list starts empty, and ParseResp adds
            /// exactly m_ucPduLen bytes to it.
            /// </summary>
            public List<byte> m_ucPdu;
            public byte decFlags;
            /// <summary>
            /// Serialized after the PDU with its own one-byte count. ParseResp does not fill it.
            /// </summary>
            public List<byte> extraPDU;

            public RadioPacket_rsp() 
            {
                m_ucCmdId = (byte)CMDID.RADIO_PACKET_RSP;
                m_ucPdu = new List<byte>(200);
                extraPDU = new List<byte>();
            }

			/// <summary>
			/// Layout after id and status: flags, 8-byte timestamp, channel, RSL, 4-byte latitude,
			/// 4-byte longitude (all low byte first), PDU length, PDU, extra-byte count, then the
			/// extra bytes.
			/// </summary>
			public override void SerializeContent(List<byte> buf)
			{
				buf.Add(m_ucFlags);
				buf.Add((byte)(m_ullTimeStamp & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 8)  & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 16) & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 24) & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 32) & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 40) & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 48) & 0xFF));
				buf.Add((byte)((m_ullTimeStamp >> 56) & 0xFF));
				buf.Add(m_ucChannel);
                buf.Add(m_ucRsl);
                buf.Add((byte)(m_ulGpsLat & 0xFF));
                buf.Add((byte)((m_ulGpsLat >> 8)  & 0xFF));
                buf.Add((byte)((m_ulGpsLat >> 16) & 0xFF));
                buf.Add((byte)((m_ulGpsLat >> 24) & 0xFF));
                buf.Add((byte)(m_ulGpsLong & 0xFF));
                buf.Add((byte)((m_ulGpsLong >> 8) & 0xFF));
                buf.Add((byte)((m_ulGpsLong >> 16) & 0xFF));
                buf.Add((byte)((m_ulGpsLong >> 24) & 0xFF));
                buf.Add(m_ucPduLen);
                // Writes m_ucPduLen bytes taken from m_ucPdu. The list must hold at least that
                // many, since ElementAt throws otherwise, and any bytes beyond that count are not
                // written.
                for (ushort i = 0; i < m_ucPduLen; i++) 
                {
                    buf.Add(m_ucPdu.ElementAt(i));
                }

                // The count is cast to byte, so extraPDU must stay within 255 bytes for this count
                // to match the bytes that follow it.
                buf.Add((byte)extraPDU.Count);
                for (int i = 0; i < extraPDU.Count; i++) {
                    buf.Add(extraPDU.ElementAt(i));
                }
			}
		}

        public class Nack_rsp : BasicCmd_rsp
        {
            public byte m_ucCode;

            public Nack_rsp()
            {
                m_ucCmdId = (byte)Commands.CMDID.NACK_RSP;
            }

            public override void SerializeContent(List<byte> buf)
            {
                buf.Add(m_ucCode);
            }
        }
        #endregion
        /// <summary>
        /// Parse a command message from the buffer.
        /// </summary>
        public static BasicCmd_rsp ParseResp(List<byte> buffer)
        {
            // Expects one frame that is already stripped of STX/ETX and unescaped, with the id at
            // index 0. Empty input, an id with no case below, a frame too short for its fields, or
            // a failed CRC all give null.
            if (buffer.Count == 0)
               return null;

            // Cursor into buffer. It starts past the id byte, and each case advances it field by
            // field, so TestCRC receives the offset where the payload ends.
            int buffPos = 1;

		    BasicCmd_rsp rsp = null;
		    byte ucCmdId = buffer[buffPos - 1];

		    switch (ucCmdId) {

			    case (byte)CMDID.GET_VERSION_RSP :
                {
                    // Needs the id, the status and the two version bytes.
                    if (buffer.Count < 4)
                        return null;

					GetVersionCmd_rsp temprsp = new GetVersionCmd_rsp();
					temprsp.m_ucCmdId = (byte)CMDID.GET_VERSION_RSP;
					temprsp.m_ucStatus = buffer[buffPos++];
                    // Reads the high byte at buffPos+1 first, then adds the low byte. For bytes 02
                    // 01 after the status, m_unVersion becomes 0x0102 and buffPos ends at 4.
                    temprsp.m_unVersion = buffer[buffPos + 1];
                    temprsp.m_unVersion <<= 8;
                    temprsp.m_unVersion += buffer[buffPos++];
					buffPos++;

                    if (CRC.TestCRC(buffer, buffPos))
                        rsp = temprsp;
				    break;
                }

			    case (byte)CMDID.FW_UPGRADE_START_RSP :
				    {
                        // Id plus status is the whole frame before the CRC, here and in the
                        // status-only cases that follow, so TestCRC starts at offset 2.
                        if (buffer.Count < 2)
                            return null;

					    FwUpgradeStartCmd_rsp temprsp = new FwUpgradeStartCmd_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.FW_UPGRADE_START_RSP;
					    temprsp.m_ucStatus = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.FW_UPGRADE_DATA_RSP :
				    {
                        if (buffer.Count < 2)
                            return null;

					    FwUpgradeDataCmd_rsp temprsp = new FwUpgradeDataCmd_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.FW_UPGRADE_DATA_RSP;
					    temprsp.m_ucStatus = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.FW_UPGRADE_DONE_RSP :
				    {
                        if (buffer.Count < 2)
                            return null;

					    FwUpgradeDoneCmd_rsp temprsp = new FwUpgradeDoneCmd_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.FW_UPGRADE_DONE_RSP;
					    temprsp.m_ucStatus = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.FW_UPGRADE_ABORT_RSP :
				    {
                        if (buffer.Count < 2)
                            return null;

					    FwUpgradeAbortCmd_rsp temprsp = new FwUpgradeAbortCmd_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.FW_UPGRADE_ABORT_RSP;
					    temprsp.m_ucStatus = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.START_APPLICATION_RSP :
				    {
                        if (buffer.Count < 2)
                            return null;

					    StartApplicationCmd_rsp temprsp = new StartApplicationCmd_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.START_APPLICATION_RSP;
					    temprsp.m_ucStatus = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.STATUS_RSP:
				    {
                        if (buffer.Count < 2)
                            return null;

					    StatusCmd_rsp temprsp = new StatusCmd_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.STATUS_RSP;
					    temprsp.m_ucStatus = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.NACK_RSP:
				    {
                        if (buffer.Count < 2)
                            return null;
                        
                        Nack_rsp temprsp = new Nack_rsp();
				
					    temprsp.m_ucCmdId = (byte)CMDID.NACK_RSP;
					    // The one byte after the id serves as both the generic status and the NACK
					    // code.
					    temprsp.m_ucStatus = temprsp.m_ucCode = buffer[buffPos++];

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.RADIO_PACKET_RSP :
				    {
                        // 21 bytes covers the id, flags, timestamp (8), channel, RSL, latitude
                        // (4), longitude (4) and the PDU length byte. This parser reads flags
                        // directly after the id, with no status byte.
                        if (buffer.Count < 21)
                            return null;

                        int i;
					    RadioPacket_rsp temprsp = new RadioPacket_rsp();
					    temprsp.m_ucCmdId = (byte)CMDID.RADIO_PACKET_RSP;
					    temprsp.m_ucFlags	= buffer[buffPos++];

                        // BitConverter reads in the host's byte order, which matches the
                        // low-byte-first layout on little-endian machines. Each read copies the
                        // whole list through ToArray.
                        temprsp.m_ullTimeStamp = BitConverter.ToUInt64(buffer.ToArray(), buffPos);
                        buffPos += 8;

					    temprsp.m_ucChannel	= buffer[buffPos++];
                        temprsp.m_ucRsl = buffer[buffPos++];
                        temprsp.m_ulGpsLat = BitConverter.ToUInt32(buffer.ToArray(), buffPos);
                        buffPos += 4;
                        temprsp.m_ulGpsLong = BitConverter.ToUInt32(buffer.ToArray(), buffPos);
                        buffPos += 4;
                        temprsp.m_ucPduLen = buffer[buffPos++];
                        // The fixed fields end at offset 21, so a PDU length of 10 needs at least
                        // 31 bytes before the copy loop may index into them.
                        if (buffer.Count < (buffPos + temprsp.m_ucPduLen))
                            return null;

                        for (i = 0; i < temprsp.m_ucPduLen; i++)
                        {
                            temprsp.m_ucPdu.Add(buffer[buffPos]);
                            buffPos++;
                        }

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    case (byte)CMDID.ED_PACKET_RSP :
				    {
                        // 20 is the id plus the fixed fields, as for a radio packet but without the
                        // PDU length.
                        if (buffer.Count < 20)
                            return null;

					    // No status byte is read for this packet, so m_ucStatus stays 0.
					    EDPacket_rsp temprsp = new EDPacket_rsp();
					    temprsp.m_ucFlags	= buffer[buffPos++];

                        temprsp.m_ullTimeStamp = BitConverter.ToUInt64(buffer.ToArray(), buffPos);
                        buffPos += 8;

					    temprsp.m_ucChannel	= buffer[buffPos++];
                        temprsp.m_ucRsl = buffer[buffPos++];
                        temprsp.m_ulGpsLat = BitConverter.ToUInt32(buffer.ToArray(), buffPos);
                        buffPos += 4;
                        temprsp.m_ulGpsLong = BitConverter.ToUInt32(buffer.ToArray(), buffPos);
                        buffPos += 4;

					    if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
				    }
				    break;

			    // These responses carry only their status.
			    case (byte)CMDID.RESET_PROCESSOR_RSP:
				    // ParseStatus does the shared length check, status read and CRC test for these
				    // responses.
				    rsp = ParseStatus(new ResetProcessorCmd_rsp(), buffer);
				    break;

                case (byte)CMDID.CONF_RADIO_RSP:
				    rsp = ParseStatus(new ConfRadio_rsp(), buffer);
				    break;

			    case (byte)CMDID.START_LIVE_CAPTURE_RSP:
				    rsp = ParseStatus(new StartLiveCapture_rsp(), buffer);
				    break;

                case (byte)CMDID.DEBUGINFO_RSP:
                    {
                        // Needs id, flags, sixteen radio states and status.
                        if (buffer.Count < 19)
                            return null;

                        int i;
                        DebugInfo_rsp temprsp = new DebugInfo_rsp();
                        // Here the status byte follows the 17-byte payload rather than the id, so
                        // it sits at offset 18 and the CRC test starts at 19.
                        temprsp.m_ucFlags = buffer[buffPos++];
                        temprsp.m_radioStatus = new byte[16];

                        for (i = 0; i < 16; i++)
                            temprsp.m_radioStatus[i] = buffer[buffPos++];

                        temprsp.m_ucStatus = buffer[buffPos++];

                        if (CRC.TestCRC(buffer, buffPos))
                            rsp = temprsp;
                    }
                    break;

			    default:
				    // An id with no case here, for example STOP_LIVE_CAPTURE_RSP or
				    // GET_SD_FILE_LIST_RSP, leaves rsp null.
				    break;
		    }

		    return rsp;
        }

        /// <summary>
        /// Reads the status byte after the id; null when the frame is too short or its CRC fails.
        /// </summary>
        private static BasicCmd_rsp ParseStatus(BasicCmd_rsp rsp, List<byte> buffer)
        {
            if (buffer.Count < 2)
                return null;

            // Fixed offsets work because these frames hold only the id and the status: status at
            // 1, CRC test from 2.
            rsp.m_ucStatus = buffer[1];
            return CRC.TestCRC(buffer, 2) ? rsp : null;
        }

        /// <summary>
        /// Takes the first whole frame, STX to ETX, off the front of buf; null while there is none.
        /// </summary>
        public static List<byte> TakeFrame(List<byte> buf)
        {
            List<byte> packet = null;

            // Drops every byte before the first STX, so noise or the tail of a lost frame is
            // discarded. If no STX is present, buf ends up empty.
            while (buf.Count > 0 && buf[0] != Consts.STX)
            {
                buf.RemoveAt(0);
            }

            // Scans for the first ETX after the leading STX. An STX met on the way is kept inside
            // the frame rather than starting a new one.
            int etx = 1;
            for (; etx < buf.Count; etx++)
            {
                if (buf[etx] == Consts.ETX)
                    break;
            }

            // Without an ETX the frame is incomplete, and buf keeps its bytes from the STX on for
            // the next call. Example: [00 A1 05 A3 07] returns [A1 05 A3] and leaves [07].
            if (etx < buf.Count)
            {
                packet = new List<byte>(buf.GetRange(0, etx + 1));
                buf.RemoveRange(0, etx + 1);
            }
            return packet;
        }

        /// <summary>
        /// Reverses EscapePacket in place. Every STX or ETX byte is removed as framing, and each
        /// CHX that has a following byte is removed while that byte is complemented back. For
        /// example, [A1 05 A2 5E A3] becomes [05 A1].
        /// </summary>
        public static void UnEscapePacket(List<byte> packet)
        {
            int i = 0;
            while (i < packet.Count)
            {
                if (packet[i] == Consts.STX || packet[i] == Consts.ETX)
                {
                    packet.RemoveAt(i);
                }
                else if (packet[i] == Consts.CHX && i + 1 < packet.Count)
                {
                    packet.RemoveAt(i);
                    packet[i] = (byte)~packet[i];
                    // Steps past the restored byte. It can itself equal STX, ETX or CHX, and
                    // without this step it would be removed or unescaped a second time.
                    i++;
                }
                else
                {
                    // Ordinary bytes are kept, and so is a CHX that ends the packet with nothing
                    // after it.
                    i++;
                }
            }
        }

        /// <summary>
        /// Escapes in place, then frames. Each STX, ETX or CHX becomes CHX followed by its
        /// complement (A1 to A2 5E, A3 to A2 5C, A2 to A2 5D), so no marker appears inside the
        /// frame. For example, [05 A1] becomes [A1 05 A2 5E A3].
        /// </summary>
        public static void EscapePacket(List<byte> packet)
        {
            for (int i = 0; i < packet.Count; i++)
            {
                if (packet[i] == Consts.STX)
                {
                    // Complements first, then inserts CHX in front. The data byte moves to i+1,
                    // and i++ steps over it, since a complemented marker is never itself a marker.
                    packet[i] = (byte)~packet[i];
                    packet.Insert(i, Consts.CHX);
                    i++;
                }
                else if (packet[i] == Consts.ETX)
                {
                    packet[i] = (byte)~packet[i];
                    packet.Insert(i, Consts.CHX);
                    i++;
                }
                else if (packet[i] == Consts.CHX)
                {
                    packet[i] = (byte)~packet[i];
                    packet.Insert(i, Consts.CHX);
                    i++;
                }
            }

            // The framing bytes are added only after escaping, so they are the only bare markers
            // in the packet. The CRC that Serialize appended has been escaped like any other byte.
            packet.Insert(0, Consts.STX);
            packet.Add(Consts.ETX);
        }
	}
}
