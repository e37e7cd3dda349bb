/*
 * Entry point: enables visual styles, sets the default text rendering, and then runs MainForm on
 * an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace RFConfig
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
