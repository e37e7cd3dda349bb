/*
 * Validates text typed as hexadecimal or decimal values. The string overloads strip spaces, check
 * the length and digits, and return a verdict. The Control overloads run the same check on the
 * control's Text and paint it black when valid or red when not. CheckMAC and CheckPanID are
 * fixed-length hex presets.
 */
using System;

namespace Util
{
    public static class Checker
    {
        public static bool IsHex(this char c) =>
            (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');

        public static bool IsHex(string str)
        {
            // An empty string passes, since no character fails.
            foreach(char c in str)
                if (!IsHex(c)) return false;
            return true;
        }

        public static bool IsDec(this char c) => c >= '0' && c <= '9';

        public static bool IsDec(string str)
        {
            foreach (char c in str)
                if (!IsDec(c)) return false;
            return true;
        }

        public static bool CheckMAC(System.Windows.Forms.Control sender) => CheckHexValue(sender, 16, 16);
        
        public static void CheckPanID(System.Windows.Forms.Control sender) => CheckHexValue(sender, 4, 4);

        public static bool CheckHexValue(System.Windows.Forms.Control sender, int lengthMin, int lengthMax = 0)
        {
            bool ret = CheckHexValue(sender.Text, lengthMin, lengthMax);
            sender.ForeColor = ret ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            return ret;
        }

        public static bool CheckHexValue(string srcValue, int lengthMin, int lengthMax = 0)
        {
            string text = srcValue.Replace(" ", "");

            // When lengthMax is 0, only a minimum applies; when lengthMin is 0 or less, the length
            // check is skipped, so an empty string then passes. Example: for CheckPanID, "12 34"
            // becomes "1234", whose length 4 lies within 4..4.
            if (lengthMin > 0 && lengthMax == 0 && text.Length < lengthMin)
            {
                return false;
            }
            else if(lengthMin > 0 && lengthMax > 0 && (text.Length < lengthMin || text.Length > lengthMax))
            {
                return false;
            }

            if (!IsHex(text))
            {
                return false;
            }

            return true;
        }

        public static bool CheckDecValue(System.Windows.Forms.Control sender, int length, int min, int max)
        {
            bool ret = CheckDecValue(sender.Text,  length, min, max);
            sender.ForeColor = ret ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            return ret;
        }

        public static bool CheckDecValue(string text, int length, int min, int max)
        {
            string t = text.Replace(" ", "");

            // length is only a minimum digit count; longer text is still accepted here.
            if (length > 0 && t.Length < length)
            {
                return false;
            }

            // Signs are rejected by this check, so negative values never pass.
            if (!IsDec(t))
            {
                return false;
            }

            // Catches values too large for Int32, such as "99999999999", and the empty string,
            // which passed the digit check.
            if (!Int32.TryParse(t, out int val))
            {
                return false;
            }

            if (val < min || val > max)
            {
                return false;
            }

            return true;
        }
    }
}
