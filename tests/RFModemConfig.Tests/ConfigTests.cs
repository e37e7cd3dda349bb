/*
 * Tests the modem settings layer without hardware. ConfigIni saves an RFConfigMap to an INI file
 * and loads it back, and it refuses a file written for another modem type. RFConfigMap supplies
 * per-model power, channel, air-rate and baud lists, plus the defaults. These lists map a register
 * value to its display text, so a test looks up a parameter's stored byte to get the text the form
 * shows. The last test covers PosSize, which keeps a window's position as a semicolon-separated
 * INI string. Files are written to the working directory, so each test uses its own file names.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RFConfig;
using Xunit;

namespace RFModemConfig.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SaveWritesSectionsWithOneCommentBlock()
        {
            var map = new RFConfigMap(RFConfigMap.ModemType.E22_400T22S);
            map.parametersRW.Address = 258;
            map.parametersRW.parametersE22.NetID = 5;
            // The same file is saved twice. The second save must leave exactly one
            // channel-description block, and the channel 24 change made before it must be the one
            // listed.
            ConfigIni.Save(map, "save.ini");
            map.parametersRW.Channel = 24;
            ConfigIni.Save(map, "save.ini");

            var text = File.ReadAllText("save.ini");
            Assert.Contains("[device]", text);
            Assert.Matches(@"type = PRIROTEC RF-433M", text);
            // [^\[]* stops at the next section header, so a match proves Address sits inside
            // [Parameters] and not in a later section.
            Assert.Matches(@"\[Parameters\][^\[]*Address = 258", text);
            Assert.Matches(@"\[ParametersE22\][^\[]*NetID = 5", text);
            Assert.Single(Regex.Matches(text, @";\*\*\*\*\* Channel Description \*\*\*\*"));
            Assert.Contains(";  24 = 434.125 МГц - 24", text);
            Assert.DoesNotContain("ParametersE28", text);
            // With no name given, GetCfgPath builds band-NetID-Address: band 433, NetID 5 and
            // address 258.
            Assert.Equal(Path.Combine(ConfigIni.ConfigPath, "433-5-258"), ConfigIni.GetCfgPath(map, null));

            var e28 = new RFConfigMap(RFConfigMap.ModemType.E28_2G4T12S);
            e28.parametersRW.parametersE28.TransmissionMode = 1;
            ConfigIni.Save(e28, "save28.ini");
            Assert.Matches(@"\[ParametersE28\][^\[]*TransmissionMode = 1", File.ReadAllText("save28.ini"));
            // For the E28 map the middle number is 25, the same as its default channel in
            // DefaultsPerModel. The last number is the default address 0xFFFF, which is 65535.
            Assert.Equal(Path.Combine(ConfigIni.ConfigPath, "2400-25-65535"), ConfigIni.GetCfgPath(e28, null));
        }

        [Fact]
        public void LoadRefusesAnotherModelAndMissingFile()
        {
            var map = new RFConfigMap(RFConfigMap.ModemType.E28_2G4T27SX);
            map.parametersRW.Channel = 40;
            ConfigIni.Save(map, "other.ini");

            var other = new RFConfigMap(RFConfigMap.ModemType.E28_2G4T12S);
            // The file was saved for another type, so Load returns ErrorTypeModem and reports the
            // type string found in the file. The target map keeps its default channel 25.
            Assert.Equal(ConfigIni.FileLoadResult.ErrorTypeModem, ConfigIni.Load("other.ini", other, out string type));
            Assert.Equal("PRIROTEC RF-2400M", type);
            Assert.Equal(25, other.parametersRW.Channel);

            // A missing file leaves the type out parameter null.
            Assert.Equal(ConfigIni.FileLoadResult.FileNotFound, ConfigIni.Load("missing.ini", other, out type));
            Assert.Null(type);

            var same = new RFConfigMap(RFConfigMap.ModemType.E28_2G4T27SX);
            Assert.Equal(ConfigIni.FileLoadResult.OK, ConfigIni.Load("other.ini", same, out type));
            Assert.Equal(40, same.parametersRW.Channel);
        }

        [Theory]
        [InlineData(RFConfigMap.ModemType.E22_400T22S, true, new byte[] { 1, 2, 3 }, "13 дБм (20 мВт)")]
        [InlineData(RFConfigMap.ModemType.E22_400T22S, false, new byte[] { 0, 1, 2, 3 }, "13 дБм (20 мВт)")]
        [InlineData(RFConfigMap.ModemType.E22_400T33S, true, new byte[] { 0, 1, 2, 3 }, "33 дБм (2 Вт)")]
        [InlineData(RFConfigMap.ModemType.E22_900T22S, true, new byte[] { 0, 1, 2, 3 }, "17 дБм (50 мВт)")]
        [InlineData(RFConfigMap.ModemType.E22_900T30S, true, new byte[] { 0, 1, 2, 3 }, "30 дБм (1 Вт)")]
        [InlineData(RFConfigMap.ModemType.E28_2G4T12S, true, new byte[] { 0, 1, 2, 3 }, "12 дБм (16 мВт)")]
        [InlineData(RFConfigMap.ModemType.E28_2G4T27SX, true, new byte[] { 1, 2, 3 }, "20 дБм (100 мВт)")]
        public void PowerListPerModelAndLimit(RFConfigMap.ModemType type, bool limit, byte[] keys, string recommended)
        {
            // With limit set, key 0 is dropped for the E22-400T22S and E28-2G4T27SX rows, while
            // the other rows keep all four keys.
            var list = RFConfigMap.GetTransmissionPowerList(type, limit);
            Assert.Equal(keys, list.Keys);
            Assert.Equal(new[] { recommended }, RFConfigMap.GetTransmissionPowerRecommendList(type));
            var defaults = new RFConfigMap(type).parametersRW;
            // The single recommended power is also the label of the power a new map starts with.
            Assert.Equal(recommended, list[defaults.TransmittingPower]);
        }

        [Fact]
        public void E28ChannelRangeFollowsAirRateAndBaud()
        {
            var type = RFConfigMap.ModemType.E28_2G4T27SX;
            foreach (var rate in RFConfigMap.AirDataRateE28_List.Values)
                foreach (var baud in RFConfigMap.BaudrateE28List.Values)
                {
                    var channels = RFConfigMap.GetChannelList(type, rate, baud);
                    // Every recommended channel must be one that the list offers for that rate and
                    // baud pair.
                    Assert.All(RFConfigMap.GetChannelRecommendList(channels, type, rate, baud), x => Assert.Contains(x, channels.Values));
                }
            Func<string, string, string> last = (rate, baud) => RFConfigMap.Channel_E28_List(rate, baud).Values.Last();
            // The highest channel falls as the air rate rises: 83 at 10 Kbit/s, 41 at 100 Kbit/s
            // and 27 at 1 Mbit/s. At the adaptive rate it falls with faster baud, and 2400 baud
            // gives no list at all.
            Assert.Equal("83 = 2483 МГц", last("10 Кбит/с", "9600"));
            Assert.Equal("41 = 2482 МГц", last("100 Кбит/с", "9600"));
            Assert.Equal("27 = 2481 МГц", last("1 Mбит/с", "9600"));
            Assert.Equal("41 = 2482 МГц", last("Адаптивная (потоковая передача)", "19200"));
            Assert.Equal("20 = 2480 МГц", last("Адаптивная (потоковая передача)", "57600"));
            Assert.Equal("16 = 2480 МГц", last("Адаптивная (потоковая передача)", "460800"));
            Assert.Null(RFConfigMap.Channel_E28_List("Адаптивная (потоковая передача)", "2400"));
            // For these two models the channel list holds one entry, whatever rate and baud are
            // passed.
            Assert.Equal(new byte[] { 24 }, RFConfigMap.GetChannelList(RFConfigMap.ModemType.E22_400T33S, "", "").Keys);
            Assert.Equal(new byte[] { 19 }, RFConfigMap.GetChannelList(RFConfigMap.ModemType.E22_900T22S, "", "").Keys);
        }

        [Theory]
        [InlineData(RFConfigMap.ModemType.E22_400T22S, "9600", "2.4 Кбит/с", 24)]
        [InlineData(RFConfigMap.ModemType.E22_900T30S, "9600", "2.4 Кбит/с", 19)]
        [InlineData(RFConfigMap.ModemType.E28_2G4T12S, "9600", "1 Кбит/с (макс. дальность)", 25)]
        public void DefaultsPerModel(RFConfigMap.ModemType type, string baud, string airRate, byte channel)
        {
            var map = new RFConfigMap(type);
            var parameters = map.parametersRW;
            parameters.Address = 1;
            // Address and ConfigData are first set to non-default values, so the asserts prove
            // that SetDefault overwrites them.
            parameters.ConfigData = "0x01";
            map.SetDefault();
            Assert.Equal(baud, RFConfigMap.GetBaudrateList(type)[parameters.UartBaudrate]);
            Assert.Equal(airRate, RFConfigMap.GetAirDataRateList(type)[parameters.AirDataRate]);
            Assert.Equal(new[] { airRate }, RFConfigMap.GetAirDataRateRecommendList(type));
            Assert.Equal(channel, parameters.Channel);
            // The defaults are address 0xFFFF, parity 0, WOR cycle 3 and empty ConfigData.
            Assert.Equal(new object[] { (ushort)0xFFFF, (byte)0, (byte)3, "" }, new object[] { parameters.Address, parameters.UartParity, parameters.parametersE22.WOR_cycle, parameters.ConfigData });
        }

        [Fact]
        public void PosSizeParsesFourNumbersOnly()
        {
            var pos = new PosSize(-1, -1, 600, 730);
            // A string with three parts and a null string both leave all four stored numbers
            // unchanged, while a non-numeric part throws FormatException.
            pos.GetFromIni("1;2;3");
            pos.GetFromIni(null);
            Assert.Equal("-1;-1;600;730", pos.ToString());
            Assert.Throws<FormatException>(() => pos.GetFromIni("1;x;3;4"));

            var control = new Control { Left = 7, Top = 8, Width = 9, Height = 10 };
            // With the first flag set, the width of 9 stays while height takes 730, and the -1
            // left and top leave 7 and 8 in place.
            pos.Set(control, true, false);
            Assert.Equal(new[] { 7, 8, 9, 730 }, new[] { control.Left, control.Top, control.Width, control.Height });
            pos.GetFromIni("10;20;300;400");
            // With the second flag set, left, top and width take 10, 20 and 300, while height
            // keeps 730.
            pos.Set(control, false, true);
            Assert.Equal(new[] { 10, 20, 300, 730 }, new[] { control.Left, control.Top, control.Width, control.Height });
            control.Top = -5;
            // Get copies the control's geometry back, but it keeps the stored top of 20 instead of
            // -5; height becomes the control's 730.
            pos.Get(control);
            Assert.Equal("10;20;300;730", pos.ToString());
        }
    }
}
