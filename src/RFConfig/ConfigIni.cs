/*
 * Saves and loads RFConfigMap settings as UTF-8 INI files, by default in a cfg folder next to the
 * executable. Save starts from the file already at the target path, if there is one, and writes a
 * device section and the common Parameters section. It then writes either ParametersE22 or
 * ParametersE28, chosen by CheckE22 on the modem type. Load reverses this and refuses a file whose
 * stored device type differs from the map's current modem. Both go through GetIniData, which gives
 * null for a missing or unreadable file.
 */
using IniParser;
using IniParser.Model;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Util;

namespace RFConfig
{
    public class ConfigIni
    {
        public enum FileLoadResult
        {
            OK,
            FileNotFound,
            ErrorTypeModem
        }


        /// <summary>
        /// Set by the static constructor, which runs before any member of the class is used, so the
        /// folder exists before Save or GetCfgPath writes into it.
        /// </summary>
        public static string ConfigPath;

        static ConfigIni()
        {
            ConfigPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "cfg");
            if (!Directory.Exists(ConfigPath))
            {
                Directory.CreateDirectory(ConfigPath);
            }
        }

        /// <summary>
        /// Сохраняет настроечные параметры
        /// </summary>
        /// <param name="rfConfigMap"></param>
        /// <param name="fName"></param>
        public static void Save(RFConfigMap rfConfigMap, string fName)
        {
            // A null fName gives the default name built from frequency, NetID or Channel, and
            // Address.
            string cfgPath = GetCfgPath(rfConfigMap, fName);
            bool isE22 = RFConfigMap.CheckE22(rfConfigMap.modemType);

            // An existing file is reused so that comment blocks already in it are kept, because
            // SetComments only adds comments to keys that have none. A new file gets ';' as its
            // comment marker, the same one GetIniData reads with.
            IniData data = GetIniData(cfgPath);
            if (data == null)
            {
                data = new IniData();
                data.Configuration.CommentString = CommentString;
            }

            // The device type is written here, so every saved file carries the key that Load
            // checks first.
            SaveCommonData(data, rfConfigMap);
            if (isE22)
            {
                SaveDataE22(data, rfConfigMap);
            }
            else
            {
                SaveDataE28(data, rfConfigMap);
            }
            var parser = new FileIniDataParser();
            // The whole IniData is written back, which replaces the file's previous contents with
            // the merged result.
            parser.WriteFile(cfgPath, data, Encoding.UTF8);
        }

        /// <summary>
        /// Загружает настроечные параметры
        /// </summary>
        /// <param name="cfgPath"></param>
        /// <param name="rfConfigMap"></param>
        /// <param name="modemType"></param>
        /// <returns></returns>
        public static FileLoadResult Load(string cfgPath, RFConfigMap rfConfigMap, out string modemType)
        {
            // A missing or unparsable file both arrive here as null and are reported as
            // FileNotFound, with modemType left null.
            IniData data = GetIniData(cfgPath);

            modemType = null;
            if (data == null)
            {
                return FileLoadResult.FileNotFound;
            }

            modemType = data["device"]["type"];
            // ModemTypeList maps the map's modem type to its name string. On a mismatch the out
            // value still holds the file's type, so the caller can report which modem the file was
            // made for, and the map is left untouched.
            if (!RFConfigMap.ModemTypeList[rfConfigMap.modemType].Equals(modemType))
            {
                return FileLoadResult.ErrorTypeModem;
            }

            // Each value is read into a RFConfigMap field passed by ref, so the map is updated in
            // place rather than returned. The common section is read before the model-specific
            // one.
            GetCommonData(data, rfConfigMap);

            bool isE22 = RFConfigMap.CheckE22(rfConfigMap.modemType);
            if (isE22)
            {
                GetDataE22(data, rfConfigMap);
            }
            else
            {
                GetDataE28(data, rfConfigMap);
            }

            return FileLoadResult.OK;
        }

        /// <summary>
        /// Reads back the six keys of Parameters; SystemSendMode, which Save always writes as 0, is
        /// not read.
        /// </summary>
        private static void GetCommonData(IniData data, RFConfigMap rfConfigMap)
        {
            var sectionKey = "Parameters";
            data[sectionKey]["TransmittingPower"].GetByte(ref rfConfigMap.parametersRW.TransmittingPower, false);
            data[sectionKey]["AirDataRate"].GetByte(ref rfConfigMap.parametersRW.AirDataRate, false);
            data[sectionKey]["Channel"].GetByte(ref rfConfigMap.parametersRW.Channel, false);
            data[sectionKey]["Address"].GetUshort(ref rfConfigMap.parametersRW.Address, false);
            data[sectionKey]["UartBaudrate"].GetByte(ref rfConfigMap.parametersRW.UartBaudrate, false);
            data[sectionKey]["UartParity"].GetByte(ref rfConfigMap.parametersRW.UartParity, false);
        }

        /// <summary>
        /// Reads all nine E22 keys, although Save writes comment blocks for only NetID and
        /// PacketSize.
        /// </summary>
        private static void GetDataE22(IniData data, RFConfigMap rfConfigMap)
        {
            var sectionKey = "ParametersE22";
            data[sectionKey]["NetID"].GetByte(ref rfConfigMap.parametersRW.parametersE22.NetID, false);
            data[sectionKey]["PacketSize"].GetByte(ref rfConfigMap.parametersRW.parametersE22.PacketSize, false);
            data[sectionKey]["RSSI_AmbientNoiseEnable"].GetByte(ref rfConfigMap.parametersRW.parametersE22.RSSI_AmbientNoiseEnable, false);
            data[sectionKey]["EnableRSSI"].GetByte(ref rfConfigMap.parametersRW.parametersE22.EnableRSSI, false);
            data[sectionKey]["FixedPoint"].GetByte(ref rfConfigMap.parametersRW.parametersE22.FixedPoint, false);
            data[sectionKey]["EnableReply"].GetByte(ref rfConfigMap.parametersRW.parametersE22.EnableReply, false);
            data[sectionKey]["LBT_enable_byte"].GetByte(ref rfConfigMap.parametersRW.parametersE22.LBT_enable_byte, false);
            data[sectionKey]["WOR_transreceiver_control"].GetByte(ref rfConfigMap.parametersRW.parametersE22.WOR_transreceiver_control, false);
            data[sectionKey]["WOR_cycle"].GetByte(ref rfConfigMap.parametersRW.parametersE22.WOR_cycle, false);
        }

        /// <summary>
        /// The four E28 keys are read back in the same order that SaveDataE28 writes them.
        /// </summary>
        private static void GetDataE28(IniData data, RFConfigMap rfConfigMap)
        {
            var sectionKey = "ParametersE28";
            data[sectionKey]["TransmissionMode"].GetByte(ref rfConfigMap.parametersRW.parametersE28.TransmissionMode, false);
            data[sectionKey]["MeasuringMode"].GetByte(ref rfConfigMap.parametersRW.parametersE28.MeasuringMode, false);
            data[sectionKey]["LBTswitch"].GetByte(ref rfConfigMap.parametersRW.parametersE28.LBTswitch, false);
            data[sectionKey]["IOdrivingMode"].GetByte(ref rfConfigMap.parametersRW.parametersE28.IOdrivingMode, false);
        }


        /// <summary>
        /// Each key gets its value and then a comment block listing the choices offered for the
        /// current modem type. Every choice is formatted as "Value - Key" from the list entry, and
        /// a title line is inserted first.
        /// </summary>
        private static void SaveCommonData(IniData data, RFConfigMap rfConfigMap)
        {
            data["device"]["type"] = RFConfigMap.ModemTypeList[rfConfigMap.modemType];
            SetComments(data, "device", "type", "Тип устройства - НЕ РЕДАКТИРОВАТЬ");

            var sectionKey = "Parameters";

            data[sectionKey]["TransmittingPower"] = rfConfigMap.parametersRW.TransmittingPower.ToString();
            var list = RFConfigMap.GetTransmissionPowerList(rfConfigMap.modemType, false).Select(s => string.Format("{0} - {1}", s.Value, s.Key)).ToList();
            list.Insert(0, "Мощность");
            SetComments(data, sectionKey, "TransmittingPower", list);

            data[sectionKey]["AirDataRate"] = rfConfigMap.parametersRW.AirDataRate.ToString();
            var list2 = RFConfigMap.GetAirDataRateList(rfConfigMap.modemType).Select(s => string.Format("{0} - {1}", s.Value, s.Key)).ToList();
            list2.Insert(0, "Скорость в радиоканале");
            SetComments(data, sectionKey, "AirDataRate", list2);


            data[sectionKey]["Channel"] = rfConfigMap.parametersRW.Channel.ToString();
            // The channel choices depend on the current air data rate and UART baud rate. The
            // stored AirDataRate and UartBaudrate bytes index into those two lists, and the chosen
            // entries are passed on, so the listed channels match the saved rate settings.
            var list3 = RFConfigMap.GetChannelList(rfConfigMap.modemType,
                RFConfigMap.GetAirDataRateList(rfConfigMap.modemType)[rfConfigMap.parametersRW.AirDataRate],
                RFConfigMap.GetBaudrateList(rfConfigMap.modemType)[rfConfigMap.parametersRW.UartBaudrate])
                .Select(s => string.Format("{0} - {1}", s.Value, s.Key)).ToList();
            list3.Insert(0, "Канал");
            SetComments(data, sectionKey, "Channel", list3);

            // SystemSendMode is always written as "0", and its comment offers only that one mode.
            data[sectionKey]["SystemSendMode"] = "0";
            SetComments(data, sectionKey, "SystemSendMode", new System.Collections.Generic.List<string>() { "Режим опроса: прозрачный - 0" });

            data[sectionKey]["Address"] = rfConfigMap.parametersRW.Address.ToString();
            SetComments(data, sectionKey, "Address", new System.Collections.Generic.List<string>() { "Адрес устройства: 1-65535" });

            data[sectionKey]["UartBaudrate"] = rfConfigMap.parametersRW.UartBaudrate.ToString();
            var list4 = RFConfigMap.GetBaudrateList(rfConfigMap.modemType).Select(s => string.Format("{0} - {1}", s.Value, s.Key)).ToList();
            list4.Insert(0, "Подключение устройства RS-485/RS-232");
            SetComments(data, sectionKey, "UartBaudrate", list4);

            data[sectionKey]["UartParity"] = rfConfigMap.parametersRW.UartParity.ToString();
            var list5 = RFConfigMap.GetParityList().Select(s => string.Format("{0} - {1}", s.Value, s.Key)).ToList();
            list5.Insert(0, "Подключение устройства RS-485/RS-232");
            SetComments(data, sectionKey, "UartParity", list5);

        }


        /// <summary>
        /// Only NetID and PacketSize get comment blocks; the remaining E22 bytes are written as
        /// plain decimal values.
        /// </summary>
        private static void SaveDataE22(IniData data, RFConfigMap rfConfigMap)
        {
            var sectionKey = "ParametersE22";

            data[sectionKey]["NetID"] = rfConfigMap.parametersRW.parametersE22.NetID.ToString();
            SetComments(data, sectionKey, "NetID", "Идентификатор сети NET ID: 0-255");

            data[sectionKey]["PacketSize"] = rfConfigMap.parametersRW.parametersE22.PacketSize.ToString();
            var list = RFConfigMap.GetPacketSizeList().Select(s => string.Format("{0} - {1}", s.Value, s.Key)).ToList();
            list.Insert(0, "Неразрывный пакет");
            SetComments(data, sectionKey, "PacketSize", list);

            data[sectionKey]["RSSI_AmbientNoiseEnable"] = rfConfigMap.parametersRW.parametersE22.RSSI_AmbientNoiseEnable.ToString();

            data[sectionKey]["EnableRSSI"] = rfConfigMap.parametersRW.parametersE22.EnableRSSI.ToString();

            data[sectionKey]["FixedPoint"] = rfConfigMap.parametersRW.parametersE22.FixedPoint.ToString();

            data[sectionKey]["EnableReply"] = rfConfigMap.parametersRW.parametersE22.EnableReply.ToString();

            data[sectionKey]["LBT_enable_byte"] = rfConfigMap.parametersRW.parametersE22.LBT_enable_byte.ToString();

            data[sectionKey]["WOR_transreceiver_control"] = rfConfigMap.parametersRW.parametersE22.WOR_transreceiver_control.ToString();

            data[sectionKey]["WOR_cycle"] = rfConfigMap.parametersRW.parametersE22.WOR_cycle.ToString();

        }

        /// <summary>
        /// E28 values are written without comment blocks.
        /// </summary>
        private static void SaveDataE28(IniData data, RFConfigMap rfConfigMap)
        {
            var sectionKey = "ParametersE28";
            data[sectionKey]["TransmissionMode"] = rfConfigMap.parametersRW.parametersE28.TransmissionMode.ToString();
            data[sectionKey]["MeasuringMode"] = rfConfigMap.parametersRW.parametersE28.MeasuringMode.ToString();
            data[sectionKey]["LBTswitch"] = rfConfigMap.parametersRW.parametersE28.LBTswitch.ToString();
            data[sectionKey]["IOdrivingMode"] = rfConfigMap.parametersRW.parametersE28.IOdrivingMode.ToString();
        }

        /// <summary>
        /// Wraps a single comment line in a list for the overload below.
        /// </summary>
        private static void SetComments(IniData data, string sectionName, string keyName, string value)
        {
            SetComments(data, sectionName, keyName, new System.Collections.Generic.List<string>() { value });
        }

        /// <summary>
        /// Adds a header line, each text line indented by two spaces, and a footer. For example,
        /// the key Channel gets the header "***** Channel Description ****". isSection swaps the
        /// key name for the section name in the header, and every call here leaves it false.
        /// </summary>
        private static void SetComments(IniData data, string sectionName, string keyName, System.Collections.Generic.List<string> lst, bool isSection = false)
        {
            // GetKeyData needs the key to exist already, which is why each caller assigns the
            // value before calling this. A key that already has comments, such as one loaded from
            // an earlier save, is left as it is, so re-saving does not duplicate blocks.
            var comments = data[sectionName].GetKeyData(keyName).Comments;
            if (comments.Count == 0)
            {
                comments.Add(string.Format("***** {0} Description ****", isSection ? sectionName : keyName));
                foreach (var s in lst)
                {
                    comments.Add(string.Format("  {0}", s));
                }
                comments.Add("**********************************");
            }
        }

        const string CommentString = ";";

        /// <summary>
        /// The parser is set to the same ';' marker used for writing, so comment blocks are
        /// recognised when the file is read back.
        /// </summary>
        private static IniData GetIniData(string iniPath)
        {
            if (!File.Exists(iniPath))
            {
                return null;
            }
            var parser = new FileIniDataParser();
            parser.Parser.Configuration.CommentString = CommentString;
            // Any parse error is swallowed and turned into null, so Save treats a corrupt file as
            // absent and rewrites it from scratch.
            try
            {
                return parser.ReadFile(iniPath, Encoding.UTF8);
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// A non-null fName is returned unchanged, and no extension is added in either case.
        /// </summary>
        public static string GetCfgPath(RFConfigMap rfConfigMap, string fName)
        {
            if (fName != null)
            {
                return fName;
            }
            else
            {
                bool isE22 = RFConfigMap.CheckE22(rfConfigMap.modemType);
                // E22 files are named by NetID, others by Channel; for example 433-5-1 in ConfigPath.
                var netIdOrChannel = (isE22 ? rfConfigMap.parametersRW.parametersE22.NetID : rfConfigMap.parametersRW.Channel);
                return Path.Combine(ConfigPath, string.Format("{0}-{1}-{2}", RFConfigMap.GetFreq(rfConfigMap.modemType), netIdOrChannel, rfConfigMap.parametersRW.Address));
            }
        }
    }


}
