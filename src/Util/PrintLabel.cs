/*
 * Prints a label by running the program at PrintLabelPath with the label fields as command-line
 * switches and waiting for it to finish. Print returns false only if starting or waiting throws;
 * the program's exit code is not examined.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Util
{
    public class PrintLabel
    {
        public string PrintLabelPath { get; set; }
        public string PrinterName { get; set; }
        public string Uid { get; set; }
        public string Date { get; set; }
        public string CntLabel { get; set; }

        public string MacAddressPanId { get; set; }
        

        public bool Print()
        {
            var startInfo = new ProcessStartInfo
            {
                CreateNoWindow = false,
                UseShellExecute = true,
                FileName = PrintLabelPath,
                WindowStyle = ProcessWindowStyle.Hidden,
            };

            // The -a switch is added only when MacAddressPanId is non-empty.
            if (string.IsNullOrEmpty(MacAddressPanId))
            {
                startInfo.Arguments = $"-i {QuoteArgument(Uid)} -p {QuoteArgument(PrinterName)} -u {QuoteArgument(Date)} -n {QuoteArgument(CntLabel)}";
            }
            else
            {
                startInfo.Arguments = $"-i {QuoteArgument(Uid)} -p {QuoteArgument(PrinterName)} -u {QuoteArgument(Date)} -n {QuoteArgument(CntLabel)} -a {QuoteArgument(MacAddressPanId)}";
            }

            try
            {
                using (Process exeProcess = Process.Start(startInfo))
                {
                    exeProcess.WaitForExit();
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps a value in double quotes for the Windows command line. Backslashes before a quote
        /// are doubled plus one to escape it, trailing backslashes are doubled before the closing
        /// quote, and other backslashes stay as they are. Example: C:\dir\ becomes "C:\dir\\", and
        /// null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', backslashes * 2).Append('"');
            return sb.ToString();
        }
    }
}
