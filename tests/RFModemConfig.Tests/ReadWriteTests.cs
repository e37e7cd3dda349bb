/*
 * Runs read and write through MainForm against ScriptedConnector, which plays back one canned
 * reply per command and records every command in Sent. Each test can therefore check both the
 * bytes sent and the text shown. A read first asks for the model and stops if the reply names
 * another model. E22 reads then ask for firmware and the seven registers, while E28 reads take
 * model and version from one reply and then read the registers. Writes query the model again
 * before sending the registers. The last tests parse register bytes directly through ParametersRW
 * and map model replies to ModemType values.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RFConfig;
using Xunit;

namespace RFModemConfig.Tests
{
    public class ReadWriteTests
    {
        /// <summary>
        /// These are the register bytes that follow the C1 00 07 header;
        /// RegistersRoundTripPerFamily decodes them field by field.
        /// </summary>
        static readonly byte[] E22Registers = { 0x01, 0x02, 0x05, 0x6B, 0x43, 0x18, 0x04 };
        /// <summary>
        /// Model reply with family byte 0x28 and power byte 27; the form shows its last two bytes
        /// as the firmware value 35.
        /// </summary>
        static readonly byte[] E28Id = { 0xC3, 0x00, 0x28, 0x01, 27, 0x00, 0x03, 0x50 };

        static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(x => x).ToArray();
        }

        /// <summary>
        /// Reads an E22-400T22S whose registers are E22Registers.
        /// </summary>
        internal static ScriptedConnector ReadE22(MainForm form)
        {
            // The replies come in command order: model name, firmware text, then the register read
            // reply. The AT text replies end in CR LF zero.
            var modem = new ScriptedConnector(Ui.Ascii("E22-400T22S\r\n\0"), Ui.Ascii("FW-1.4\r\n\0"), Join(new byte[] { 0xC1, 0x00, 0x07 }, E22Registers));
            modem.ConnectTo(form);
            Ui.Click(form, "btnRead");
            Ui.WaitFor(() => Ui.Text(form, "lblRead") == "<OK>");
            return modem;
        }

        [Fact]
        public void ReadE22ShowsModemSettings()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                var modem = ReadE22(form);
                // The first two commands are AT queries for model and firmware, and the third is
                // the 0xC1 read with header 00 07.
                Assert.Equal(new[] { "AT+DEVTYPE=?", "AT+FWCODE=?" }, modem.Sent.Take(2).Select(x => System.Text.Encoding.ASCII.GetString(x)));
                Assert.Equal(new byte[] { 0xC1, 0x00, 0x07 }, modem.Sent[2]);
                // 258 is 0x0102, taken from the first two registers, and channel 24 is register
                // 0x18.
                Assert.Equal(new[] { "258", "5", "9600", "8O1", "4.8 Кбит/с", "10 дБм (10 мВт)", "24 = 434.125 МГц", "128 байт", "FW-1.4", "0x01 0x02 0x05 0x6B 0x43 0x18 0x04" },
                    new[] { "tbAddress", "cbNetId", "cbBaudrate", "cbParity", "cbAirDataRate", "cbTransmittingPower", "cbChannel", "cbPacketSize", "tbVersion", "tbConfigData" }.Select(x => Ui.Text(form, x)));
            });
        }

        [Fact]
        public void ReadE28ShowsModemSettings()
        {
            Ui.With("PRIROTEC RF-2400M", form =>
            {
                var modem = new ScriptedConnector(E28Id, new byte[] { 0xC0, 0x01, 0x03, 0x54, 30, 0x83 });
                modem.ConnectTo(form);
                Ui.Click(form, "btnRead");
                Ui.WaitFor(() => Ui.Text(form, "lblRead") == "<OK>");
                // For E28 the second command is three 0xC1 bytes, and the reply's 0x0103 address
                // appears as 259.
                Assert.Equal(new byte[] { 0xC1, 0xC1, 0xC1 }, modem.Sent[1]);
                Assert.Equal(new[] { "259", "9600", "8O1", "50 Кбит/с", "17 дБм (50 мВт)", "30 = 2460 МГц", "Координатор (Master)", "35", "0xC0 0x01 0x03 0x54 0x1E 0x83" },
                    new[] { "tbAddress", "cbBaudrate", "cbParity", "cbAirDataRate", "cbTransmittingPower", "cbChannel", "cbTransmissionMode", "tbVersion", "tbConfigData" }.Select(x => Ui.Text(form, x)));
            });
        }

        [Fact]
        public void SilenceEndsWithNoAnswer()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                new ScriptedConnector().ConnectTo(form);
                Ui.Click(form, "btnRead");
                Assert.Equal("<ожидание>", Ui.Text(form, "lblRead"));
                // With no reply, the status waits for up to the 4000 ms allowed here, then shows
                // no answer and enables reading again.
                Ui.WaitFor(() => Ui.Text(form, "lblRead") == "<нет ответа>", 4000);
                Assert.True(Ui.Find<Button>(form, "btnRead").Enabled);
            });
        }

        [Fact]
        public void AnotherModelEndsWithItsName()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                var modem = new ScriptedConnector(Ui.Ascii("E22-900T30S\r\n\0"));
                modem.ConnectTo(form);
                Ui.Click(form, "btnRead");
                // The model reply names a different device, so the read status shows that device's
                // name in red, and no command follows the model query.
                Ui.WaitFor(() => Ui.Text(form, "lblRead") == "PRIROTEC RF-868L");
                Assert.Equal(Color.Red, Ui.Find<Label>(form, "lblRead").ForeColor);
                Assert.Single(modem.Sent);
            });
        }

        [Fact]
        public void WriteE22SendsChosenValues()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                // These are the expected registers for the choices below. 4660 is 0x1234 and NetID
                // is 7. 0x94 splits as 100|10|100 for 19200 baud, 8E1 and 9.6 Kbit/s. 0x81 holds
                // packet size 64 in its top two bits and 17 dBm in its low two bits. Channel 24
                // and WOR cycle 3 stay at their defaults.
                var registers = new byte[] { 0x12, 0x34, 0x07, 0x94, 0x81, 0x18, 0x03 };
                var modem = new ScriptedConnector(Ui.Ascii("E22-400T22S\r\n\0"), Join(new byte[] { 0xC1, 0x00, 0x07 }, registers));
                modem.ConnectTo(form);
                Ui.Find<TextBox>(form, "tbAddress").Text = "4660";
                Ui.Choose(form, "cbNetId", "7");
                Ui.Choose(form, "cbBaudrate", "19200");
                Ui.Choose(form, "cbParity", "8E1");
                Ui.Choose(form, "cbAirDataRate", "9.6 Кбит/с");
                Ui.Choose(form, "cbTransmittingPower", "17 дБм (50 мВт)");
                Ui.Choose(form, "cbPacketSize", "64 байт");
                Ui.Click(form, "btnWrite");
                Ui.WaitFor(() => Ui.Text(form, "lblWrite") == "<OK>");
                // Sent[0] is the model query made before writing. Sent[1] is the write: 0xC0
                // followed by the same 00 07 header a read uses.
                Assert.Equal(Join(new byte[] { 0xC0, 0x00, 0x07 }, registers), modem.Sent[1]);
                // The register echo returned by the modem is shown as the new config data.
                Assert.Equal("0x12 0x34 0x07 0x94 0x81 0x18 0x03", Ui.Text(form, "tbConfigData"));
            });
        }

        [Fact]
        public void WriteE28SendsChosenValues()
        {
            Ui.With("PRIROTEC RF-2400M", form =>
            {
                // 0x9F splits as 10|011|111 for 8E1, 19200 baud and 2 Mbit/s, using the same
                // layout as the 0x54 read below. 0x81 sets the master-mode top bit with power
                // level 1 for 23 dBm.
                var registers = new byte[] { 0x00, 0x05, 0x9F, 0x03, 0x81 };
                var modem = new ScriptedConnector(E28Id, Join(new byte[] { 0xC0 }, registers));
                modem.ConnectTo(form);
                Ui.Find<TextBox>(form, "tbAddress").Text = "5";
                Ui.Choose(form, "cbParity", "8E1");
                Ui.Choose(form, "cbBaudrate", "19200");
                Ui.Choose(form, "cbAirDataRate", "2 Mбит/с");
                Ui.Choose(form, "cbChannel", "3 = 2415 МГц");
                Ui.Choose(form, "cbTransmittingPower", "23 дБм (200 мВт)");
                Ui.Choose(form, "cbTransmissionMode", "Координатор (Master)");
                Ui.Click(form, "btnWrite");
                Ui.WaitFor(() => Ui.Text(form, "lblWrite") == "<OK>");
                Assert.Equal(Join(new byte[] { 0xC0 }, registers), modem.Sent[1]);
                // The firmware digits come from the E28Id reply, and the chosen channel stays
                // selected after the write.
                Assert.Equal("35", Ui.Text(form, "tbVersion"));
                Assert.Equal("3 = 2415 МГц", Ui.Text(form, "cbChannel"));
            });
        }

        [Fact]
        public void BadAddressStopsWrite()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                var modem = new ScriptedConnector();
                modem.ConnectTo(form);
                var address = Ui.Find<TextBox>(form, "tbAddress");
                // Address 0 fails the address check before any command is sent. The field turns
                // red, the status shows the error text, and Sent stays empty.
                address.Text = "0";
                Ui.Click(form, "btnWrite");
                Assert.Equal("<ошибка>", Ui.Text(form, "lblWrite"));
                Assert.Equal(Color.Red, address.ForeColor);
                Assert.Empty(modem.Sent);
            });
        }

        [Fact]
        public void RegistersRoundTripPerFamily()
        {
            var e22 = new ParametersRW();
            e22.ParseE22(Join(new byte[] { 0xC1, 0x00, 0x07 }, E22Registers));
            // 0x6B splits as 011|01|011 for baud 3, parity 1 and air rate 3. 0x43 gives packet
            // size 1 from its top two bits and power 3 from its low two. 0x04 is WOR cycle 4.
            Assert.Equal(new object[] { (ushort)0x0102, (byte)5, (byte)3, (byte)1, (byte)3, (byte)1, (byte)3, (byte)24, (byte)4 },
                new object[] { e22.Address, e22.parametersE22.NetID, e22.UartBaudrate, e22.UartParity, e22.AirDataRate, e22.parametersE22.PacketSize, e22.TransmittingPower, e22.Channel, e22.parametersE22.WOR_cycle });
            // GetBytesE22 returns only the seven registers, without the C1 00 07 header.
            Assert.Equal(E22Registers, e22.GetBytesE22());
            // Register value 0x20 sets only the ambient-noise RSSI flag, and 0xF8 sets the five
            // flag bits above a WOR cycle of 0.
            e22.ParseE22(new byte[] { 0xC1, 0x00, 0x07, 0xFF, 0xFE, 0x00, 0x00, 0x20, 0x00, 0xF8 });
            var flags = e22.parametersE22;
            Assert.Equal(new byte[] { 1, 1, 1, 1, 1, 1, 0 }, new[] { flags.RSSI_AmbientNoiseEnable, flags.EnableRSSI, flags.FixedPoint, flags.EnableReply, flags.LBT_enable_byte, flags.WOR_transreceiver_control, flags.WOR_cycle });
            Assert.Equal((ushort)0xFFFE, e22.Address);

            var e28 = new ParametersRW();
            var e28Registers = new byte[] { 0x01, 0x03, 0x54, 30, 0x9F };
            e28.ParseE28(Join(new byte[] { 0xC0 }, e28Registers));
            // 0x54 splits as 01|010|100 for parity 1, baud 2 and air rate 4. 0x9F yields four
            // flags of 1, with power 3 in its low two bits.
            Assert.Equal(new object[] { (ushort)0x0103, (byte)1, (byte)2, (byte)4, (byte)30, (byte)1, (byte)1, (byte)1, (byte)1, (byte)3 },
                new object[] { e28.Address, e28.UartParity, e28.UartBaudrate, e28.AirDataRate, e28.Channel, e28.parametersE28.TransmissionMode, e28.parametersE28.MeasuringMode, e28.parametersE28.LBTswitch, e28.parametersE28.IOdrivingMode, e28.TransmittingPower });
            // GetBytesE28 likewise drops the 0xC0 header.
            Assert.Equal(e28Registers, e28.GetBytesE28());
        }

        [Theory]
        [InlineData("E22-400T22S", RFConfigMap.ModemType.E22_400T22S)]
        [InlineData("E22-400T33S", RFConfigMap.ModemType.E22_400T33S)]
        [InlineData("E22-900T22S", RFConfigMap.ModemType.E22_900T22S)]
        [InlineData("E22-900T30S", RFConfigMap.ModemType.E22_900T30S)]
        [InlineData("E22-230T22S", RFConfigMap.ModemType.UNKNOWN)]
        public void ModelFromE22Reply(string reply, RFConfigMap.ModemType expected)
        {
            // Any model string not in the list, such as the 230 variant, maps to UNKNOWN.
            var frame = DevSettingRWFrame.Parse_(BaseFrame.CommandType.ReadModel_E22, Ui.Ascii(reply));
            Assert.Equal(expected, RFConfigMap.GetModemType(frame));
        }

        [Theory]
        [InlineData(0x28, 12, RFConfigMap.ModemType.E28_2G4T12S)]
        [InlineData(0x47, 27, RFConfigMap.ModemType.E28_2G4T27SX)]
        [InlineData(0x28, 20, RFConfigMap.ModemType.UNKNOWN)]
        [InlineData(0x30, 12, RFConfigMap.ModemType.UNKNOWN)]
        public void ModelFromE28Reply(byte family, byte power, RFConfigMap.ModemType expected)
        {
            // The family and power bytes must match as a pair: 0x28 with power 20, or family 0x30
            // with 12, gives UNKNOWN.
            var frame = DevSettingRWFrame.Parse_(BaseFrame.CommandType.ReadModelVersionBeforeWrite_E28, new byte[] { 0xC3, 0, family, 1, power, 0, 3, 0x50 });
            Assert.Equal(expected, RFConfigMap.GetModemType(frame));
        }
    }
}
