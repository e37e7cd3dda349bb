/*
 * Maps a modem's identification reply to a ModemType and supplies, per model, the tables a
 * settings screen needs: dictionaries from byte codes to display labels, plus lists of recommended
 * labels. Most Get methods just pick a static table by model, and E22 models share tables by
 * frequency band. E28 channel tables are instead generated from the selected air-rate and UART
 * baud labels. An RFConfigMap instance pairs one ModemType with a ParametersRW and fills it with
 * that model's defaults on construction. The static dictionaries are shared instances returned
 * directly, so a caller that changes one changes it for every caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RFConfig
{
	public class RFConfigMap
	{
		public RFConfigMap.ModemType modemType { get; set; }
		public ParametersRW parametersRW { get; set; } 

		/// <summary>
		/// For the two E22 read commands, the payload is decoded as ASCII and searched for a model
		/// substring. Any other command is treated as an E28 reply and matched by fixed byte values
		/// at indices 1, 2 and 4, so that payload must be at least five bytes long. No match in
		/// either branch ends in UNKNOWN.
		/// </summary>
		public static RFConfigMap.ModemType GetModemType(DevSettingRWFrame frame )
		{
			if( frame.Command == BaseFrame.CommandType.ReadModel_E22 || frame.Command == BaseFrame.CommandType.ReadModelBeforeWrite_E22 )
			{
				string model = Encoding.ASCII.GetString( frame.Value );
				
				if( model.Contains( "E22-400T22S" ) )
					return ModemType.E22_400T22S;
				else
					if( model.Contains( "E22-400T33S" ) )
						return ModemType.E22_400T33S;
					else
						if( model.Contains( "E22-900T22S" ) )
							return ModemType.E22_900T22S;
						else
							if( model.Contains( "E22-900T30S" ) )
								return ModemType.E22_900T30S;
			}
			else
			{
				if( frame.Value[1] == 0 && ( frame.Value[2] == 0x28 || frame.Value[2] == 0x47 ) && frame.Value[4] == 12 )
					return ModemType.E28_2G4T12S;
				else
					if ( frame.Value[1] == 0 && ( frame.Value[2] == 0x28 || frame.Value[2] == 0x47 ) && frame.Value[4] == 27 )
						return ModemType.E28_2G4T27SX;
			}
			return ModemType.UNKNOWN;
		}

		/// <summary>
		/// True only for the four E22 members; UNKNOWN and both E28 members give false.
		/// </summary>
		public static bool CheckE22( RFConfigMap.ModemType modemType )
		{
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return true;
			}
			return false;
		}


        public enum ModemType
        {
            UNKNOWN = 0,
            E22_400T22S = 1,
            E22_400T33S = 2,
            E22_900T22S = 3,
			E22_900T30S = 4,
            E28_2G4T12S = 5,
            E28_2G4T27SX = 6,
        }

        public static Dictionary<ModemType, string> GetModemTypeList()
        {
            return ModemTypeList;
        }

        
        /// <summary>
        /// Has an entry for every enum member, UNKNOWN included, so indexing by any ModemType
        /// succeeds.
        /// </summary>
        public static Dictionary<ModemType, string> ModemTypeList = new Dictionary<ModemType, string>()
        {
		  { ModemType.UNKNOWN, "Неизвестная модель"},
          { ModemType.E22_400T22S, "PRIROTEC RF-433M" },
          { ModemType.E22_400T33S, "PRIROTEC RF-433L" },
          { ModemType.E22_900T22S, "PRIROTEC RF-868M" },
          { ModemType.E22_900T30S, "PRIROTEC RF-868L" },
          { ModemType.E28_2G4T12S, "PRIROTEC RF-2400S" },
          { ModemType.E28_2G4T27SX, "PRIROTEC RF-2400M" },
        };

		// Паря бит
		public static Dictionary<byte,string> UartParityList = new Dictionary<byte, string>()
        {
            {0, "8N1"},
            {1, "8O1" },
            {2, "8E1"},
        };

        #region E28

        /// <summary>
        /// The code is the value packed into the UART bits of the parameter byte, and the same
        /// label maps to different codes per family. For example, "9600" is 2 here but 3 in
        /// BaudrateE22List.
        /// </summary>
        public static Dictionary<byte, string> BaudrateE28List = new Dictionary<byte, string>()
        {
            {0, "1200" },
            {1, "4800" },
            {2, "9600" },
            {3, "19200" },
            {4, "57600" },
            {5, "115200" },
            {6, "460800" },
            {7, "921600" },
        };
        #endregion

        #region E22

        public static Dictionary<byte, string> BaudrateE22List = new Dictionary<byte, string>()
        {
            {0, "1200" },
            {1, "2400" },
            {2, "4800" },
            {3, "9600" },
            {4, "19200" },
            {5, "38400" },
            {6, "57600" },
            {7, "115200" },
        };
        #endregion

		// Маршрутизатор(Slave)
		// Координатор (Master)		
		public enum TransmissingType
        {
            Slave = 0,
            Master = 1,
        }
        public static Dictionary<TransmissingType, string> TransmissionModeList = new Dictionary<TransmissingType, string>() 
        {
            {TransmissingType.Slave, "Маршрутизатор (Slave)" },
			{TransmissingType.Master, "Координатор (Master)"},
        };

        public static Dictionary<byte, string> SystemSendModeList = new Dictionary<byte, string>()
        {
            {0, "Прозрачный" },
        };

		public enum ProtocolType
        {
			RF433_868 = 0,
			RF2400 = 1,
        }

		// Power
		// E22_400_900T22S:
		// 22 дБм (158 мВт)
		// 17 дБм (50 мВт)
		// 13 дБм (20 мВт)
		// 10 дБм (10 мВт) 
		public static Dictionary<byte, string> E22_400_900T22S_List = new Dictionary<byte, string>()
        {
            {0, "22 дБм (158 мВт)"},
            {1, "17 дБм (50 мВт)" },
            {2, "13 дБм (20 мВт)" },
            {3, "10 дБм (10 мВт)" },
        };
		/// <summary>
		/// Number of leading entries GetTransmissionPowerList drops from E22_400_900T22S_List when
		/// its limit flag is set.
		/// </summary>
		public static byte E22_400T22S_LimitStart = 1;
		/// <summary>
		/// Recommend lists hold label strings, not codes, so callers must match them against
		/// dictionary values. This one holds the label under key 2.
		/// </summary>
		public static List<string> E22_400T22S_Recommend_List = new List<string>() { E22_400_900T22S_List[2] };

		// E22_900T22S:
		public static List<string> E22_900T22S_Recommend_List = new List<string>() { E22_400_900T22S_List[1] };

		// E22_900T30S: 
		// 30 дБм (1 Вт) 
		// 27 дБм (500 мВт) 
		// 24 дБм (250 мВт) 
		// 21 дБм (125 мВт) 
		public static Dictionary<byte, string> E22_900T30S_List = new Dictionary<byte, string>()
        {
            {0, "30 дБм (1 Вт)"},
            {1, "27 дБм (500 мВт)" },
            {2, "24 дБм (250 мВт)" },
            {3, "21 дБм (125 мВт)" },
        };
		public static List<string> E22_900T30S_Recommend_List = new List<string>() { E22_900T30S_List[0] };

		// E22_400T33S : 
		// 33 дБм (2 Вт) 
		// 30 дБм (1 Вт) 
		// 27 дБм (500 мВт) 
		// 24 дБм (250 мВт) 
		
		public static Dictionary<byte, string> E22_400T33S_List = new Dictionary<byte, string>()
        {
            {0, "33 дБм (2 Вт)"},
            {1, "30 дБм (1 Вт)" },
            {2, "27 дБм (500 мВт)" },
            {3, "24 дБм (250 мВт)" },
        };
		public static List<string> E22_400T33S_Recommend_List = new List<string>() { E22_400T33S_List[0] };

		// E28_2G4T12S : 
		// 12 дБм (16 мВт) 
		// 10 дБм (10 мВт) 
		// 7 дБм (5 мВт) 
		// 4 дБм (2,5 мВт) 
		public static Dictionary<byte, string> E28_2G4T12S_List = new Dictionary<byte, string>()
        {
            {0, "12 дБм (16 мВт)"},
            {1, "10 дБм (10 мВт)" },
            {2, "7 дБм (5 мВт)" },
			{3, "4 дБм (2,5 мВт)" },
        };
		public static List<string> E28_2G4T12S_Recommend_List = new List<string>() { E28_2G4T12S_List[0] };

		// E28_2G4T27SX : 
		// 27 дБм (500 мВт) 
		// 23 дБм (200 мВт) 
		// 20 дБм (100 мВт) 
		// 17 дБм (50 мВт) 
		public static Dictionary<byte, string> E28_2G4T27SX_List = new Dictionary<byte, string>()
        {
            {0, "27 дБм (500 мВт)"},
			{1, "23 дБм (200 мВт)" },
            {2, "20 дБм (100 мВт)" },
			{3, "17 дБм (50 мВт)" },
        };
		
		/// <summary>
		/// Number of leading entries GetTransmissionPowerList drops from E28_2G4T27SX_List when its
		/// limit flag is set.
		/// </summary>
		public static byte E28_2G4T27SX_LimitStart = 1;
		public static List<string> E28_2G4T27SX_Recommend_List = new List<string>() { E28_2G4T27SX_List[2] };

		// PacketSize
		public static Dictionary<byte, string> PacketSize_List = new Dictionary<byte, string>()
		{
			{ 0, "240 байт"},
			{ 1, "128 байт" },
			{ 2, "64 байт" },
			{ 3, "32 байт" },
		};

		public static List<string> PacketSize_Recommend_List = new List<string>() { PacketSize_List[0] };

		// AirDataRateE22 : 
		// 0.3 Кбит/с (макс. дальность) 
		// 1.2 Кбит/с 
		// 2.4 Кбит/с 
		// 4.8 Кбит/с 
		// 9.6 Кбит/с 
		// 19.2 Кбит/с 
		// 38.4 Кбит/с 
		// 62.5 Кбит/с 
		public static Dictionary<byte, string> AirDataRateE22_List = new Dictionary<byte, string>()
        {
			{ 0, "0.3 Кбит/с (макс. дальность)"},
			{ 1, "1.2 Кбит/с" },
			{ 2, "2.4 Кбит/с" },
			{ 3, "4.8 Кбит/с" },
			{ 4, "9.6 Кбит/с" },
			{ 5, "19.2 Кбит/с" },
			{ 6, "38.4 Кбит/с" },
			{ 7, "62.5 Кбит/с" },
        };

		public static List<string> AirDataRateE22_Recommend_List = new List<string>() { AirDataRateE22_List[2] };

		// AirDataRateE28 : 
		// Адаптивная (потоковая передача) 
		// 1 Кбит/с (макс. дальность) 
		// 5 Кбит/с 
		// 10 Кбит/с 
		// 50 Кбит/с 
		// 100 Кбит/с
		// 1 Mбит/с
		// 2 Mбит/с
		public static Dictionary<byte, string> AirDataRateE28_List = new Dictionary<byte, string>()
        {
			{ 0, "Адаптивная (потоковая передача)"},
			{ 1, "1 Кбит/с (макс. дальность)" },
			{ 2, "5 Кбит/с" },
			{ 3, "10 Кбит/с" },
			{ 4, "50 Кбит/с" },
			{ 5, "100 Кбит/с" },
			{ 6, "1 Mбит/с" },
			{ 7, "2 Mбит/с" },
        };

		public static List<string> AirDataRateE28_Recommend_List = new List<string>() { AirDataRateE28_List[1] };

		// E22_400T22S 
		public static Dictionary<byte, string> Channel_E22_400_List = new Dictionary<byte, string>()
        {
            {24, "24 = 434.125 МГц"},         
        };
		public static List<string> ChannelE22_400_Recommend_List = new List<string>() { Channel_E22_400_List[24] };

		//E22_900T22S - E22_900T30S
		public static Dictionary<byte, string> Channel_E22_900_List = new Dictionary<byte, string>()
        {
			{19, "19 = 869.125 МГц"},  
        };
		public static List<string> ChannelE22_900_Recommend_List = new List<string>() { Channel_E22_900_List[19] };
				
		/// <summary>
		/// Takes the labels the caller holds rather than codes. The air-rate label is looked up in
		/// AirDataRateE28_List, and an unknown label makes FirstOrDefault return key 0, so it is
		/// handled as the adaptive rate. Only that rate also depends on baud, which is parsed with
		/// Int32.Parse (throwing on non-numeric text); an unlisted baud returns null.
		/// </summary>
		public static Dictionary<byte, string> Channel_E28_List(string airDataRate, string baudrate)
		{
			switch (AirDataRateE28_List.FirstOrDefault(x => x.Value.Equals(airDataRate)).Key)
			{
				case 0:
					switch (Int32.Parse(baudrate))
					{
						case 1200:
						case 9600:
						case 19200:
							// GetChannel(41, 2) gives channels 0-41 spaced 2 MHz apart, covering
							// 2400 to 2482 MHz.
							return GetChannel(41, 2);
						case 4800:
						case 57600:
						case 115200:
							return GetChannel(20, 4);
						case 460800:
						case 921600:
							return GetChannel(16, 5);
					}
					return null;
				case 1:
				case 2:
				case 3:
					return GetChannel(83, 1);
				case 4:
				case 5:
					return GetChannel(41, 2);
				case 6:
					return GetChannel(27, 3);
				case 7:
					return GetChannel(16, 5);
			}
			return null;
		}

		/// <summary>
		/// values must be the dictionary that Channel_E28_List returned for the same air rate and
		/// baud. The indexed keys lie within that table's range (for example, 80 is within 0-83 for
		/// rates 1-3), and a smaller table would throw KeyNotFoundException. The null results and
		/// the fallback to key 0 match Channel_E28_List.
		/// </summary>
		public static List<string> Channel_E28_Recommend_List(Dictionary<byte, string> values, string airDataRate, string baudrate)
		{
			switch (AirDataRateE28_List.FirstOrDefault(x => x.Value.Equals(airDataRate)).Key)
			{
				case 0:
					switch (Int32.Parse(baudrate))
					{
						case 1200:
						case 9600:
						case 19200:
							return new List<string> { values[12], values[25], values[37], values[40] };
						case 4800:
						case 57600:
						case 115200:
							return new List<string> { values[6], values[12], values[19], values[20] };
						case 460800:
						case 921600:
							return new List<string> { values[5], values[10], values[15], values[16] };
					}
					return null;
				case 1:
				case 2:
				case 3:
					return new List<string> { values[25], values[50], values[75], values[80] };
				case 4:
				case 5:
					return new List<string> { values[12], values[25], values[37], values[40] };
				case 6:
					return new List<string> { values[8], values[17], values[25], values[27] };
				case 7:
					return new List<string> { values[5], values[10], values[15], values[16] };
			}
			return null;
		}

		/// <summary>
		/// Builds channelMax+1 entries keyed 0 to channelMax, each labelled "n = f МГц" with f =
		/// 2400 + n*step. For example, channelMax 16 and step 5 give key 16 as "16 = 2480 МГц".
		/// Keys are cast to byte, so channelMax must stay at or below 255.
		/// </summary>
		private static Dictionary<byte, string> GetChannel(int channelMax, int step)
		{
			return Enumerable.Range(0, channelMax + 1).Select(x => new KeyValuePair<byte, string>((byte)x, String.Format("{0} = {1} МГц", x, (2400 + (x * step))))).ToDictionary(x => x.Key, x => x.Value);
		}
		
		/// <summary>
		/// E22 models get a fixed one-entry table for their band. Every other model, UNKNOWN
		/// included, goes to the E28 generator, which can return null.
		/// </summary>
		public static Dictionary<byte, string> GetChannelList(ModemType modemType, string airDataRate, string baudrate)
		{
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
					return Channel_E22_400_List;
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return Channel_E22_900_List;
			}
			return Channel_E28_List(airDataRate, baudrate);
		}

		/// <summary>
		/// Routes by model exactly like GetChannelList. For E28 it forwards values, which should be
		/// that method's result for the same arguments.
		/// </summary>
		public static List<string> GetChannelRecommendList(Dictionary<byte, string> values, ModemType modemType, string airDataRate, string baudrate)
		{
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
					return ChannelE22_400_Recommend_List;
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return ChannelE22_900_Recommend_List;
			}
			return Channel_E28_Recommend_List(values, airDataRate, baudrate);
		}

		/// <summary>
		/// Any model outside the four E22 members, UNKNOWN included, gets the E28 baud table.
		/// </summary>
		public static Dictionary<byte, string> GetBaudrateList(ModemType modemType)
        {
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return BaudrateE22List;
			}
			return BaudrateE28List;
        }

		public static Dictionary<byte, string> GetParityList()
		{
			return UartParityList;
		}
		
		/// <summary>
		/// 256 strings, "0" to "255", one per possible byte NetID.
		/// </summary>
		public static string[] GetNetIdList()
        {
            return Enumerable.Range(0, 256).Select(x => x.ToString()).ToArray();
        }

		public static Dictionary<TransmissingType, string> GetTransmissionModeList()
        {
            return TransmissionModeList;
        }

		public static Dictionary<byte, string> GetSendModeTypeList()
		{
			return SystemSendModeList;
		}

		/// <summary>
		/// E22_400T22S, UNKNOWN and any unlisted member take the default branch. With limit set,
		/// Skip drops the first entry (key 0) and ToDictionary builds a new dictionary on each call
		/// that keeps the original keys 1-3. Without limit, the shared static table is returned.
		/// </summary>
		public static Dictionary<byte, string> GetTransmissionPowerList(ModemType typeModem, bool limit)
        {
			switch (typeModem)
			{
				case ModemType.E22_900T30S:
					return E22_900T30S_List;
				case ModemType.E22_400T33S:
					return E22_400T33S_List;
				case ModemType.E28_2G4T12S:
					return E28_2G4T12S_List;
				case ModemType.E28_2G4T27SX:
					return limit ? E28_2G4T27SX_List.Skip(E28_2G4T27SX_LimitStart).ToDictionary(x => x.Key, x => x.Value) : E28_2G4T27SX_List;
				case ModemType.E22_900T22S:
					return E22_400_900T22S_List;
				 default:
					return limit ? E22_400_900T22S_List.Skip(E22_400T22S_LimitStart).ToDictionary(x => x.Key, x => x.Value) : E22_400_900T22S_List;
			}
        }

		/// <summary>
		/// Returns a one-label list that appears among the values of the table
		/// GetTransmissionPowerList gives for the same model. For E28_2G4T27SX and E22_400T22S the
		/// recommended label sits under key 2, so it remains present when limit drops key 0.
		/// </summary>
		public static List<string> GetTransmissionPowerRecommendList(ModemType typeModem)
        {
			switch (typeModem)
			{
				case ModemType.E22_900T30S:
					return E22_900T30S_Recommend_List;
				case ModemType.E22_400T33S:
					return E22_400T33S_Recommend_List;
				case ModemType.E28_2G4T12S:
					return E28_2G4T12S_Recommend_List;
				case ModemType.E28_2G4T27SX:
					return E28_2G4T27SX_Recommend_List;
				case ModemType.E22_900T22S:
					return E22_900T22S_Recommend_List;
				default:
					return E22_400T22S_Recommend_List;
			}
        }

		public static Dictionary<byte, string> GetAirDataRateList(ModemType modemType)
        {
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return AirDataRateE22_List;
			}
			return AirDataRateE28_List;
         }

		public static List<string> GetAirDataRateRecommendList(ModemType modemType)
        {
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return AirDataRateE22_Recommend_List;
			}
			return AirDataRateE28_Recommend_List;
        }

		public static Dictionary<byte, string> GetPacketSizeList()
		{
			return PacketSize_List;
		}
		public static List<string> GetPacketSizeRecommendList()
		{
			return PacketSize_Recommend_List;
		}

		/// <summary>
		/// Band in MHz per model; UNKNOWN gives 0.
		/// </summary>
		public static int GetFreq(ModemType modemType)
		{
			switch (modemType)
			{
				case ModemType.E22_400T22S:
				case ModemType.E22_400T33S:
					return 433;
				case ModemType.E22_900T22S:
				case ModemType.E22_900T30S:
					return 868;
				case ModemType.E28_2G4T12S:
				case ModemType.E28_2G4T27SX:
					return 2400;
			}
			return 0;
		}

		/// <summary>
		/// parametersRW must be assigned before SetDefault runs, because SetDefault dereferences
		/// it.
		/// </summary>
		public RFConfigMap(RFConfigMap.ModemType _modemType)
        {
			modemType = _modemType;
			parametersRW = new ParametersRW();
			SetDefault();
		}

		/// <summary>
		/// Resets every parameter to the defaults of the current modemType. Assigning a new
		/// modemType does not reset them until this method is called again.
		/// </summary>
		public void SetDefault()
		{
			parametersRW.SetDefault( modemType );
		}
	}
}
