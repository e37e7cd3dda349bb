/*
 * Byte and string helpers: hex conversion both ways, a hex dump for logs, firmware-version and MAC
 * formatting, parsing text into byte, ushort and MAC-array targets, and a deep copy through binary
 * serialization. The parse helpers leave the target unchanged on null or invalid input.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;

namespace Util
{
    public static class StringExtensions
    {
        /// <summary>
        /// Indexed by a nibble value from 0 to 15 to get its uppercase hex digit.
        /// </summary>
        public static readonly char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

        public static string Bin2StrHEX(byte[ ] bytes, int offset = 0, int length = 0) // offset - номер байта с которого копируем
        {
            // offset may equal bytes.Length; a zero or negative length then takes everything from
            // offset to the end. Example: {0x1A, 0xFF} gives "1AFF".
            if (bytes == null || !(offset >= 0 && offset <= bytes.Length) || offset + length > bytes.Length)
                throw new ArgumentException();

            if (length <= 0)
            {
                length = bytes.Length - offset;
            }
            
            char[ ] chars = new char[length * 2];
            
            for (int i = offset, j = 0; i < offset + length; ++i)
            {
                chars[j++] = digits[bytes[i] >> 4];
                chars[j++] = digits[bytes[i] & 0x0F];
            }

            return new string(chars);
        }

        public static byte[ ] StrHEX2Bin(string hexString)
        {
            // An odd length such as "ABC" throws; an empty string yields an empty array.
            if (!string.IsNullOrEmpty(hexString) && hexString.Length % 2 != 0)
            {
                throw new FormatException("Hexadecimal string must not be empty and must contain an even number of digits to be valid.");
            }

            // Upper-casing lets lowercase digits take the 'A' branch below.
            hexString = hexString.ToUpperInvariant();
            byte[ ] bytes = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length; i += 2)
            {
                // Letters beyond F give values above 0xF and characters below '0' or between '9'
                // and 'A' give negatives, which the next check rejects.
                int currentMSB = hexString[i] <= '9' ? hexString[i] - '0' : hexString[i] >= 'A' ? hexString[i] - 'A' + 10 : -1;
                int currentLSB = hexString[i + 1] <= '9' ? hexString[i + 1] - '0' : hexString[i + 1] >= 'A' ? hexString[i + 1] - 'A' + 10 : -1;
                if (currentMSB < 0 || currentLSB < 0 || currentMSB > 0xF || currentLSB > 0xF)
                {
                    throw new FormatException("An invalid digit was encountered. Valid hexadecimal digits are 0-9 and A-F.");
                }

                // Example: "1a" gives MSB 1 and LSB 10, so the byte is 0x1A.
                bytes[i / 2] = (byte)((currentMSB << 4) | (currentLSB & 0xF));
            }

            return bytes;
        }

        public static string LogBytes(byte[ ] data, bool symbol = false, int startIndex = 0, int length = -1)
        {
            string hex = "0123456789ABCDEF";
            byte b = 0;

            if (data == null) return string.Empty;

            // startIndex is clamped into 0..data.Length, and a negative or too-long length means
            // the rest of the array.
            if (startIndex < 0) startIndex = 0;
            if (startIndex > data.Length) startIndex = data.Length;
            if (length < 0 || length > (data.Length - startIndex)) length = (data.Length - startIndex);

            StringBuilder sb = new StringBuilder(length * 3);
            int end = startIndex + length;

            for (int i = startIndex; i < end; i++)
            {
                b = data[ i ];
                sb.Append(hex[ b >> 4 ]).Append(hex[ b & 15 ]);
                // Lines break after each byte whose array index is 15 mod 16, counted from index 0
                // rather than from startIndex, and after the last byte; bytes within a line are
                // separated by one space. Example: 20 bytes from index 0 give a line of 16 bytes
                // and a line of 4.
                if ((i + 1) % 16 == 0 || (i + 1) == end)
                {
                    if (symbol)
                    {
                        // Pads a short line to the column where the text part of a full line
                        // starts: 3 chars per missing byte plus 6, e.g. 10 bytes shown gives 24
                        // spaces. A first line that starts at startIndex shows no bytes before it.
                        int skipped = Math.Max(startIndex - (i - (i % 16)), 0);
                        int indent = (15 - (i % 16) + skipped) * 3 + 6;
                        while (indent-- != 0) sb.Append(' ');

                        // Prints as characters only the bytes shown on this line; bytes below 32
                        // become dots.
                        for (int j = i - (i % 16) + skipped; j <= i; j++)
                            sb.Append(data[ j ] >= 32 ? (char)data[ j ] : '.');
                    }

                    sb.Append(Environment.NewLine);
                }
                else
                {
                    sb.Append(' ');
                }
            }
            return sb.ToString();
        }

        public static T DeepCopy<T>(T obj)
        {
            // obj and everything it references must be binary-serializable, or Serialize throws.
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                formatter.Serialize(memoryStream, obj);
                // Rewinds the stream so that Deserialize reads from the start of what was written.
                memoryStream.Position = 0;

                return (T)formatter.Deserialize(memoryStream);
            }
        }
        
        public static int GetFwVersion(this byte[ ] bytes)
        {
            // The low nibble of byte 6 gives the tens and the high nibble of byte 7 the units, so
            // bytes 0x12 and 0x34 give 23.
            if (bytes == null || bytes.Length < 8) throw new ArgumentException();
            return ((bytes[6] & 15) * 10) + (bytes[7] >> 4);
        }

        public static string FormattedMAC(byte[] value, string delimiter)
        {
            // Each byte becomes two uppercase hex digits, so {0x0A, 0xFF} with ":" gives "0A:FF".
            return String.Join(delimiter, value.Select(x => x.ToString("X2")));
        }

        public static void GetByte(this string src, ref byte dest, bool isHex = false)
        {
            if (src == null) return;

            // Parse failures, including overflow such as "300", are swallowed and leave dest as it
            // was.
            try
            {
                dest = isHex ? Byte.Parse(src, NumberStyles.HexNumber) : Byte.Parse(src);
            }
            catch (Exception)
            {
            }
        }

        public static void GetUshort(this string src, ref ushort dest, bool isHex = false)
        {
            if (src == null) return;

            // As in GetByte, text outside 0..65535 or not a number leaves dest unchanged.
            try
            {
                dest = isHex ? UInt16.Parse(src, NumberStyles.HexNumber) : UInt16.Parse(src);
            }
            catch (Exception)
            {
            }
        }

        public static void SetMacAddress(this string src, ref byte[] dest, char delimiter)
        {
            // At least 16 characters must remain once the delimiters are removed. Each delimited
            // part is parsed as one hex byte, so "00:11:22:33:44:55:66:77" with ':' gives 8 bytes,
            // and any number of parts is accepted.
            if (src == null || src.Replace(delimiter.ToString(), "").Length < 16) return;

            try
            {
                dest = src.Trim().Split(delimiter).Select(x => Byte.Parse(x, NumberStyles.HexNumber)).ToArray();
            }
            catch (Exception ex)
            {
                // On a parse error dest keeps its old value and the user sees a message box.
                MessageBox.Show($"Ошибка чтения MAC-адреса '{src}'. {ex.Message}");
            }
        }
    }
}
