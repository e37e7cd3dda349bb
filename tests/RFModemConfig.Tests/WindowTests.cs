/*
 * Drives the main window of the modem configuration tool through xUnit facts and checks what its
 * controls show. One fact writes settings.ini, opens MainForm and checks that the window's place
 * and model come from that file. It then changes both, closes the window and reads the file back
 * to check they were saved. The other facts pass a model name and a callback to Ui.With, then
 * check how the model fills lists, how defaults and a loaded file refill fields, and what the copy
 * button puts on the clipboard.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Custom_UC;
using IniParser;
using RFConfig;
using Xunit;

namespace RFModemConfig.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartTakesSavedPlaceAndModelAndCloseSavesThem()
        {
            // The file is written before the form is created, and pos_size lists left, top, width
            // and height in the order the next assertion compares them.
            File.WriteAllText(@".\settings.ini", "[main]\npos_size = 30;40;620;750\n[config]\nmodem_type = PRIROTEC RF-2400S\n");
            var form = new MainForm();
            form.Show();
            Assert.Equal(new[] { 30, 40, 620, 750 }, new[] { form.Left, form.Top, form.Width, form.Height });
            Assert.Equal("PRIROTEC RF-2400S", Ui.Text(form, "cbModemType"));

            // Only Left changes, so the saved value differs in its first field alone:
            // 30;40;620;750 becomes 50;40;620;750.
            form.Left = 50;
            Ui.Choose(form, "cbModemType", "PRIROTEC RF-868L");
            form.Close();

            // The file is read back only after Close, so these checks depend on the window saving
            // on close.
            var data = new FileIniDataParser().ReadFile(@".\settings.ini");
            Assert.Equal("50;40;620;750", data["main"]["pos_size"]);
            Assert.Equal("PRIROTEC RF-868L", data["config"]["modem_type"]);
        }

        [Fact]
        public void ModelFillsItsOwnLists()
        {
            Ui.With("PRIROTEC RF-2400M", form =>
            {
                var power = Ui.Find<ColorComboBox>(form, "cbTransmittingPower");
                // For this model the middle power entry is both the selected one and the only bold
                // one.
                Assert.Equal(new[] { "23 дБм (200 мВт)", "20 дБм (100 мВт)", "17 дБм (50 мВт)" }, power.Items.Cast<string>());
                Assert.Equal("20 дБм (100 мВт)", power.Text);
                Assert.Equal(new[] { "20 дБм (100 мВт)" }, power.BoldList);
                Assert.Equal(new[] { "1 Кбит/с (макс. дальность)" }, Ui.Find<ColorComboBox>(form, "cbAirDataRate").BoldList);
                Assert.True(Ui.Find<ComboBox>(form, "cbTransmissionMode").Visible);
                Assert.False(Ui.Find<ComboBox>(form, "cbNetId").Visible);
                Assert.False(Ui.Find<ComboBox>(form, "cbPacketSize").Visible);

                var channel = Ui.Find<ColorComboBox>(form, "cbChannel");
                // The channel count follows the air data rate: 84 entries at first, then 17 after
                // choosing 2 Mбит/с.
                Assert.Equal(84, channel.Items.Count);
                Assert.Equal("25 = 2425 МГц", channel.Text);
                Ui.Choose(form, "cbAirDataRate", "2 Mбит/с");
                Assert.Equal(17, channel.Items.Count);
                Assert.Contains("16 = 2480 МГц", channel.BoldList);
                // After the adaptive rate and 921600 baud are chosen, channel 16 is the last
                // entry.
                Ui.Choose(form, "cbAirDataRate", "Адаптивная (потоковая передача)");
                Ui.Choose(form, "cbBaudrate", "921600");
                Assert.Equal("16 = 2480 МГц", channel.Items.Cast<string>().Last());

                // The model is switched in the same window, so this also checks that switching
                // empties and refills the lists and swaps which combo boxes are visible.
                Ui.Choose(form, "cbModemType", "PRIROTEC RF-868M");
                Assert.Equal(new[] { "19 = 869.125 МГц" }, channel.Items.Cast<string>());
                Assert.Equal(8, Ui.Find<ComboBox>(form, "cbBaudrate").Items.Count);
                Assert.Equal("2400", Ui.Find<ComboBox>(form, "cbBaudrate").Items[1]);
                Assert.Equal(256, Ui.Find<ComboBox>(form, "cbNetId").Items.Count);
                Assert.True(Ui.Find<ComboBox>(form, "cbPacketSize").Visible);
                Assert.False(Ui.Find<ComboBox>(form, "cbTransmissionMode").Visible);
            });
        }

        [Fact]
        public void DefaultsRefillTheWindow()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                // Both fields are edited before btnDefault is clicked, so the checks show that the
                // click overwrites values the user entered.
                Ui.Find<TextBox>(form, "tbAddress").Text = "12";
                Ui.Choose(form, "cbTransmittingPower", "10 дБм (10 мВт)");
                Ui.Click(form, "btnDefault");
                Assert.Equal("65535", Ui.Text(form, "tbAddress"));
                Assert.Equal("13 дБм (20 мВт)", Ui.Text(form, "cbTransmittingPower"));
            });
        }

        [Fact]
        public void LoadedFileRefillsTheWindow()
        {
            // The file is built from a map of another model than the one the window opens with,
            // and only the address and NetID fields are checked.
            var map = new RFConfigMap(RFConfigMap.ModemType.E22_900T30S);
            map.parametersRW.Address = 700;
            map.parametersRW.parametersE22.NetID = 9;
            ConfigIni.Save(map, "load.ini");
            Ui.With("PRIROTEC RF-868L", form =>
            {
                form.LoadConfig("load.ini");
                Assert.Equal("700", Ui.Text(form, "tbAddress"));
                Assert.Equal("9", Ui.Text(form, "cbNetId"));
            });
        }

        [Fact]
        public void CopyPutsRegisterDumpOnClipboard()
        {
            Ui.With("PRIROTEC RF-433M", form =>
            {
                ReadWriteTests.ReadE22(form);
                // The clipboard is cleared so that its text can only come from the btnCopy click;
                // the expected dump depends on the state ReadWriteTests.ReadE22 leaves in the
                // form.
                Clipboard.Clear();
                Ui.Click(form, "btnCopy");
                Assert.Equal("0x01 0x02 0x05 0x6B 0x43 0x18 0x04", Clipboard.GetText());
            });
        }
    }
}
