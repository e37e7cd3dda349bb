/*
 * Covers Util helpers that the form relies on. These are input checkers that colour a text box,
 * hex and text conversions that keep the old value on bad input, and a hex dump. They also include
 * JSON serialization that returns null instead of throwing, PrintLabel's argument passing to an
 * external program, event raising that isolates handler failures, and GlobalParam status display.
 * Most checks use edge inputs: empty, null, out of range and malformed text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Util;
using Xunit;

namespace RFModemConfig.Tests
{
    public class UtilTests
    {
        [Fact]
        public void CheckerLengthsRangesAndColour()
        {
            // Spaces are ignored and case does not matter. Length counts hex digits, so "AB cd"
            // has four, and when one limit is given it acts as a minimum.
            Assert.True(Checker.CheckHexValue("AB cd", 4, 4));
            Assert.False(Checker.CheckHexValue("ABC", 4, 4));
            Assert.False(Checker.CheckHexValue("ABCDE", 4, 4));
            Assert.True(Checker.CheckHexValue("ABCDE", 4));
            Assert.False(Checker.CheckHexValue("AG", 0));
            Assert.True(Checker.CheckHexValue("", 0));

            // Spaces are skipped and the second argument is a minimum digit count. A minus sign
            // fails even inside the range, and a value too big for int fails instead of throwing.
            Assert.True(Checker.CheckDecValue("65 535", 1, 1, 65535));
            Assert.False(Checker.CheckDecValue("65536", 1, 1, 65535));
            Assert.False(Checker.CheckDecValue("0", 1, 1, 65535));
            Assert.False(Checker.CheckDecValue("-1", 1, -5, 5));
            Assert.False(Checker.CheckDecValue("", 1, 0, 5));
            Assert.False(Checker.CheckDecValue("99999999999", 1, 0, int.MaxValue));
            Assert.False(Checker.CheckDecValue("12", 3, 0, 100));

            var box = new TextBox { Text = "12345678" };
            // A MAC needs 16 hex digits, which is eight bytes; failure paints the box red and
            // success paints it black.
            Assert.False(Checker.CheckMAC(box));
            Assert.Equal(Color.Red, box.ForeColor);
            box.Text = "0011223344556677";
            Assert.True(Checker.CheckMAC(box));
            Assert.Equal(Color.Black, box.ForeColor);
        }

        [Fact]
        public void HexTextAndDumps()
        {
            var bytes = new byte[] { 0x0A, 0x1B, 0x2C, 0x3D, 0x4E };
            Assert.Equal("0A1B2C3D4E", StringExtensions.Bin2StrHEX(bytes));
            Assert.Equal("2C3D4E", StringExtensions.Bin2StrHEX(bytes, 2));
            Assert.Equal("1B2C", StringExtensions.Bin2StrHEX(bytes, 1, 2));
            // Start 4 with count 2 runs past the five bytes, so the call throws.
            Assert.Throws<ArgumentException>(() => StringExtensions.Bin2StrHEX(bytes, 4, 2));
            Assert.Equal(new byte[] { 0x0A, 0x1B }, StringExtensions.StrHEX2Bin("0a1B"));
            Assert.Throws<FormatException>(() => StringExtensions.StrHEX2Bin("0G"));
            // An odd digit count throws just as an invalid digit does.
            Assert.Throws<FormatException>(() => StringExtensions.StrHEX2Bin("ABC"));

            var data = new byte[17];
            data[16] = (byte)'A';
            // With the ASCII column on, 17 bytes take two lines: one of 16 bytes and one of 1.
            var lines = StringExtensions.LogBytes(data, true).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            // The short last line is padded, so its ASCII text starts after 53 characters.
            Assert.Equal("41" + new string(' ', 51) + "A", lines[1]);
            Assert.Equal("0A 1B" + Environment.NewLine, StringExtensions.LogBytes(bytes, false, 0, 2));
            Assert.Equal(string.Empty, StringExtensions.LogBytes(null));

            // The value 35 comes from the low half of byte 6 (3) and the high half of byte 7 (5);
            // fewer than eight bytes throws.
            Assert.Equal(35, new byte[] { 0, 0, 0, 0, 0, 0, 0xF3, 0x5F }.GetFwVersion());
            Assert.Throws<ArgumentException>(() => new byte[7].GetFwVersion());
            Assert.Equal("01-AB", StringExtensions.FormattedMAC(new byte[] { 1, 0xAB }, "-"));
        }

        [Fact]
        public void TextToNumbersKeepOldValueOnBadText()
        {
            // b starts at 7, and 300 is too big for a byte, so b keeps 7; with the hex flag, "1F"
            // becomes 31.
            byte b = 7;
            "300".GetByte(ref b);
            Assert.Equal(7, b);
            "1F".GetByte(ref b, true);
            Assert.Equal(31, b);
            // Invalid text and null both keep 9, while the maximum, 65535, is accepted.
            ushort u = 9;
            "x".GetUshort(ref u);
            ((string)null).GetUshort(ref u);
            Assert.Equal(9, u);
            "65535".GetUshort(ref u);
            Assert.Equal(65535, u);

            // Seven parts are refused and mac stays null; eight parts set all eight bytes.
            byte[] mac = null;
            "01:02:03:04:05:06:07".SetMacAddress(ref mac, ':');
            Assert.Null(mac);
            "01:02:03:04:05:06:07:AB".SetMacAddress(ref mac, ':');
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 0xAB }, mac);
        }

        /// <summary>
        /// Plain type whose public properties the serializer writes and reads.
        /// </summary>
        public class Sample
        {
            public string Name { get; set; }
            public int Width { get; set; }
        }

        [Fact]
        public void SerializerRoundTrips()
        {
            new Sample { Name = "a", Width = 3 }.Serialize("sample.json");
            Assert.Equal(3, Serializer.Deserialize<Sample>("sample.json").Width);
            // The byte-array overloads round-trip in memory. A null object serializes to null, and
            // malformed JSON deserializes to null.
            Assert.Equal("b", Serializer.Deserialize<Sample>(Serializer.Serialize(new Sample { Name = "b" })).Name);
            Assert.Null(Serializer.Serialize<Sample>(null));
            Assert.Null(Serializer.Deserialize<Sample>(Ui.Ascii("{ not json")));
        }

        [Fact]
        public void PrintLabelPassesArgumentsIntact()
        {
            var script = Path.GetFullPath("label.sh");
            // The script writes each argument it receives in brackets, one per line, to a file
            // named after itself, so any splitting or quoting error shows in the output.
            File.WriteAllText(script, "#!/bin/sh\nfor a in \"$@\"; do echo \"[$a]\"; done > \"$0.out\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();

            var label = new PrintLabel { PrintLabelPath = script, Uid = "ab cd", PrinterName = "HP \"Laser\"", Date = "", CntLabel = "2" };
            Assert.True(label.Print());
            // Spaces and quotes stay inside one argument, the empty date is still passed as an
            // empty argument, and each value follows its flag.
            Assert.Equal("[-i]\n[ab cd]\n[-p]\n[HP \"Laser\"]\n[-u]\n[]\n[-n]\n[2]\n", File.ReadAllText(script + ".out"));
            label.MacAddressPanId = "0011 22";
            Assert.True(label.Print());
            // Setting MacAddressPanId appends the -a pair after the other arguments.
            Assert.EndsWith("[-a]\n[0011 22]\n", File.ReadAllText(script + ".out"));
            // A program that cannot be started makes Print return false.
            Assert.False(new PrintLabel { PrintLabelPath = "missing-label-program" }.Print());
        }

        [Fact]
        public void ThrowingHandlerDoesNotStopTheNext()
        {
            int called = 0;
            EventHandler<EventArgs> handlers = (s, e) => throw new InvalidOperationException();
            handlers += (s, e) => called++;
            // RaiseEvent calls each handler on its own, so the first one throwing does not stop
            // the second.
            RaiseEventArgs.RaiseEvent(handlers, this, EventArgs.Empty);
            Assert.Equal(1, called);
        }

        [Fact]
        public void StatusSetsTextColourAndButton()
        {
            var button = new Button();
            var label = new Label();
            // Wait shows blue text and disables the button, and Disable disables both. An error
            // with text shows that text in red and enables the button again.
            GlobalParam.SetStatus(button, label, GlobalParam.Status.Wait);
            Assert.Equal(new object[] { "<ожидание>", Color.Blue, false, true }, new object[] { label.Text, label.ForeColor, button.Enabled, label.Enabled });
            GlobalParam.SetStatus(button, label, GlobalParam.Status.Disable);
            Assert.Equal(new object[] { "<статус>", false, false }, new object[] { label.Text, button.Enabled, label.Enabled });
            GlobalParam.SetStatus(button, label, GlobalParam.Status.ErrorId, "x");
            Assert.Equal(new object[] { "x", Color.Red, true, true }, new object[] { label.Text, label.ForeColor, button.Enabled, label.Enabled });
            // A null id gives a placeholder text.
            Assert.Equal("ID = '<??>'", GlobalParam.GetInfoId(null));
        }
    }
}
