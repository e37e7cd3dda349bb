/*
 * Holds one radio modem's settings as plain fields: values shared by both module families sit on
 * ParametersRW itself, and family-specific ones sit in the nested ParametersE22 and ParametersE28
 * objects made by the constructor. ParseE22 and ParseE28 unpack a byte reply into these fields and
 * keep a hex dump in ConfigData. GetBytesE22 and GetBytesE28 pack the same fields back into bytes
 * using the matching bit layout. SetDefault fills the fields with per-model values chosen by the
 * GetDefault helpers.
 */
using System;
using System.Linq;
using System.IO;

namespace RFConfig
{
    public class ParametersRW
    {
        public string Version;
        public UInt16 Address;
        public Byte UartBaudrate;
        public Byte UartParity;
        public Byte AirDataRate;
        public Byte TransmittingPower;
        public Byte Channel;

		/// <summary>
		/// Space-separated "0xNN" dump of the bytes last parsed; empty after SetDefault.
		/// </summary>
		public String ConfigData;

		public ParametersE22 parametersE22;
		public ParametersE28 parametersE28;
        /// <summary>
        /// Both nested objects are created here so that SetDefault, Parse and GetBytes can
        /// dereference them without null checks.
        /// </summary>
        public ParametersRW()
		{
			parametersE22 = new ParametersE22();
			parametersE28 = new ParametersE28();
		}

        public void SetDefault( RFConfigMap.ModemType modemType )
        {
            Address = 0xFFFF;
			// Picks the key whose label is "9600" in the model's baud table, so the stored code
			// differs by family: 3 for E22 models and 2 for the E28 table. If no label matched,
			// FirstOrDefault would yield key 0.
			UartBaudrate = RFConfigMap.GetBaudrateList(modemType).FirstOrDefault(x => x.Value.Equals("9600")).Key;
            UartParity = 0;
            AirDataRate = GetDefaultAirDataRate(modemType);
            TransmittingPower = GetDefaultTransPower(modemType);
            Channel = GetDefaultChannel( modemType);
			parametersE22.SetDefault();
			parametersE28.SetDefault();

			ConfigData = "";
			Version = "";
        }

		public Byte GetDefaultChannel(RFConfigMap.ModemType modemType )
		{
			switch (modemType)
			{
				case RFConfigMap.ModemType.E22_400T22S:
				case RFConfigMap.ModemType.E22_400T33S:
					return 24;
				case RFConfigMap.ModemType.E22_900T22S:
				case RFConfigMap.ModemType.E22_900T30S:
					return 19;
				default:
					return 25;
			}
		}


		public Byte GetDefaultTransPower(RFConfigMap.ModemType modemType)
		{
			switch (modemType)
			{
				case RFConfigMap.ModemType.E22_400T22S:
				case RFConfigMap.ModemType.E28_2G4T27SX:
					return 2;
				case RFConfigMap.ModemType.E22_900T22S:
					return 1;
				default:
					return 0;
			}
		}

		public Byte GetDefaultAirDataRate(RFConfigMap.ModemType modemType)
		{
			switch (modemType)
			{
				case RFConfigMap.ModemType.E22_400T22S:
				case RFConfigMap.ModemType.E22_400T33S:
				case RFConfigMap.ModemType.E22_900T22S:
				case RFConfigMap.ModemType.E22_900T30S:
					return 2;
				default:
					return 1;
			}
		}

		public void ParseE22(Byte[] bytes)
		{
			// The first three reply bytes are skipped and the fields are read from index 3 on, so
			// the array needs at least 10 bytes.
			int offset = 3;
			// The address arrives high byte first, and on a little-endian host the pair is
			// reversed before BitConverter. For example, bytes 0x12 0x34 give 0x1234 on either
			// kind of host.
			Address = BitConverter.IsLittleEndian ? BitConverter.ToUInt16(bytes.Skip(offset).Take(2).Reverse().ToArray(), 0) : BitConverter.ToUInt16(bytes.Skip(offset).Take(2).ToArray(), 0);
			parametersE22.NetID = bytes[offset + 2];
			// The byte at offset+3 packs baud in bits 7-5, parity in bits 4-3 and air rate in bits
			// 2-0. For example, 0x62 gives baud 3, parity 0 and air rate 2.
			UartBaudrate = (Byte)((bytes[offset + 3] & 0xE0) >> 5);
			UartParity = (Byte)((bytes[offset + 3] & 0x18) >> 3);
			AirDataRate = (Byte)((bytes[offset + 3] & 0x07) >> 0);
			parametersE22.PacketSize = (Byte)((bytes[offset + 4] & 0xC0) >> 6);
			parametersE22.RSSI_AmbientNoiseEnable = (Byte)((bytes[offset + 4] & 0x20) >> 5);
			TransmittingPower = (Byte)((bytes[offset + 4] & 0x03) >> 0);
			Channel = bytes[offset + 5];
			parametersE22.EnableRSSI = (Byte)((bytes[offset + 6] & 0x80) >> 7);
			parametersE22.FixedPoint = (Byte)((bytes[offset + 6] & 0x40) >> 6);
			parametersE22.EnableReply = (Byte)((bytes[offset + 6] & 0x20) >> 5);
			parametersE22.LBT_enable_byte = (Byte)((bytes[offset + 6] & 0x10) >> 4);
			parametersE22.WOR_transreceiver_control = (Byte)((bytes[offset + 6] & 0x08) >> 3);
			parametersE22.WOR_cycle = (Byte)((bytes[offset + 6] & 0x07) >> 0);
			// Only bytes from the offset on are dumped, so the three skipped leading bytes are not
			// in ConfigData.
			ConfigData = String.Join(" ", bytes.Skip(offset).Select(x => String.Format("0x{0:X2}", x)));
		}

		/// <summary>
		/// Writes seven bytes in the order ParseE22 reads them from its offset, with no leading
		/// header. Nothing masks the fields, so each must fit its bit width (UartParity 0-3,
		/// AirDataRate 0-7); a larger value spills into the bits of the neighbouring field.
		/// </summary>
		public Byte[] GetBytesE22()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				
				writer.Write((Byte)(Address >> 8));
				writer.Write((Byte)(Address >> 0));
				writer.Write(parametersE22.NetID);
				Byte tmp = (Byte)((UartBaudrate << 5) | (UartParity << 3) | (AirDataRate << 0));
				writer.Write(tmp);
				tmp = (Byte)((parametersE22.PacketSize << 6) | (parametersE22.RSSI_AmbientNoiseEnable << 5) | (TransmittingPower << 0));
				writer.Write(tmp);
				writer.Write(Channel);
				tmp = (Byte)((parametersE22.EnableRSSI << 7) | (parametersE22.FixedPoint << 6) | (parametersE22.EnableReply << 5) | (parametersE22.LBT_enable_byte << 4) | (parametersE22.WOR_transreceiver_control << 3) | (parametersE22.WOR_cycle << 0));
				writer.Write(tmp);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Byte 0 goes into a local that nothing reads, and the fields start at index 1, so the
		/// array needs at least 6 bytes. Unlike the E22 layout, parity sits in bits 7-6 of byte 3
		/// and baud in bits 5-3.
		/// </summary>
		public void ParseE28(Byte[] bytes)
		{
			Byte module = bytes[0];
			Address = BitConverter.IsLittleEndian ? BitConverter.ToUInt16(bytes.Skip(1).Take(2).Reverse().ToArray(), 0) : BitConverter.ToUInt16(bytes.Skip(1).Take(2).ToArray(), 0);
			UartParity = (Byte)((bytes[3] & 0xC0) >> 6);
			UartBaudrate = (Byte)((bytes[3] & 0x38) >> 3);
			AirDataRate = (Byte)((bytes[3] & 0x07) >> 0);
			Channel = bytes[4];
			parametersE28.TransmissionMode = (Byte)((bytes[5] & 0x80) >> 7);
			parametersE28.MeasuringMode = (Byte)((bytes[5] & 0x10) >> 4);
			parametersE28.LBTswitch = (Byte)((bytes[5] & 0x08) >> 3);
			parametersE28.IOdrivingMode = (Byte)((bytes[5] & 0x04) >> 2);
			TransmittingPower = (Byte)((bytes[5] & 0x03) >> 0);
			// Unlike ParseE22, this dump covers every byte, including byte 0.
			ConfigData = String.Join(" ", bytes.Select(x => String.Format("0x{0:X2}", x)));
		}

		/// <summary>
		/// Produces five bytes: address high, address low, the parity/baud/air-rate byte, channel,
		/// and the mode/power byte. The same no-masking rule as in GetBytesE22 applies, and bits
		/// 6-5 of the last byte are always 0.
		/// </summary>
		public Byte[] GetBytesE28()
		{
			using (MemoryStream stream = new MemoryStream())
			{
				BinaryWriter writer = new BinaryWriter(stream);
				writer.Write((Byte)(Address >> 8));
				writer.Write((Byte)(Address >> 0));
				Byte tmp = (Byte)((UartParity << 6) | (UartBaudrate << 3) | (AirDataRate << 0));
				writer.Write(tmp);
				writer.Write(Channel);
				tmp = (Byte)((parametersE28.TransmissionMode << 7) | (parametersE28.MeasuringMode << 4) | (parametersE28.LBTswitch << 3) | (parametersE28.IOdrivingMode << 2) | (TransmittingPower << 0));
				writer.Write(tmp);
				return stream.ToArray();
			}
		}

		public class ParametersE22
		{
			public Byte NetID;
			public Byte PacketSize;
			public Byte RSSI_AmbientNoiseEnable;
			public Byte EnableRSSI;
			public Byte FixedPoint;
			public Byte EnableReply;
			public Byte LBT_enable_byte;
			public Byte WOR_transreceiver_control;
			public Byte WOR_cycle;

			public void SetDefault()
			{
				NetID = 0x00;
				PacketSize = 0;
				RSSI_AmbientNoiseEnable = 0;
				EnableRSSI = 0;
				FixedPoint = 0;
				EnableReply = 0;
				LBT_enable_byte = 0;
				WOR_transreceiver_control = 0;
				// WOR_cycle defaults to 3, while every other E22-only field defaults to 0.
				WOR_cycle = 3;
			}
		}
		public class ParametersE28
		{
			public Byte TransmissionMode;
			public Byte MeasuringMode;
			public Byte LBTswitch;
			public Byte IOdrivingMode;

			public void SetDefault()
			{
				TransmissionMode = 0x00;
				MeasuringMode = 0x00;
				LBTswitch = 0x00;
				IOdrivingMode = 0x00;
			}
		}
	}
}
