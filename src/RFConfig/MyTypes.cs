/*
 * Helpers for window layout and program-wide settings. PosSize holds a control's position and size
 * and round-trips through a "left;top;width;height" string. Settings is static: its static
 * constructor checks the key files and sets defaults, Load overlays values from settings.ini, and
 * Save writes them back. All the paths are relative, so they resolve against the current working
 * directory.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace RFConfig
{
    public class TableColumnSetting
    {
        public string Name { get; set; }
        public int Width { get; set; }
        public override string ToString()
        {
            // Formats as, for example, "[Name,120]".
            return string.Format("[{0},{1}]", Name, Width);
        }
    }

    public class PosSize
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Negative values act as "not set"; Set skips them.
        /// </summary>
        public PosSize(int left, int top, int width, int height)
        {
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
        }

        public override string ToString()
        {
            return string.Format("{0};{1};{2};{3}", Left, Top, Width, Height);
        }

        public void GetFromIni(string value)
        {
            // For example, "10;20;600;730" fills all four fields. A null string, or one that does
            // not split into exactly four parts, leaves the fields unchanged, while a non-numeric
            // part makes int.Parse throw.
            int[] ret = value == null ? null : value.Split(';').Select(x => int.Parse(x)).ToArray();
            if (ret != null && ret.Length == 4)
            {
                this.Left = ret[0];
                this.Top = ret[1];
                this.Width = ret[2];
                this.Height = ret[3];
            }
        }

        public void Set(Control control, bool resizableH, bool resizableW)
        {
            // Position is skipped only when both Top and Left are negative, as with the default
            // (-1, -1). If just one of them is negative, both are applied.
            if (!(Top < 0 && Left < 0))
            {
                control.Top = Top;
                control.Left = Left;
            }
            // Size is applied only for a resizable direction and a non-negative stored value.
            if (resizableH && !(Height < 0))
            {
                control.Height = Height;
            }
            if (resizableW && !(Width < 0))
            {
                control.Width = Width;
            }
        }

        /// <summary>
        /// A negative control position is not stored, so an earlier saved position is kept; width
        /// and height are always stored.
        /// </summary>
        public void Get(Control control)
        {
            if (control.Top >= 0)
            {
                Top = control.Top;
            }
            if (control.Left >= 0)
            {
                Left = control.Left;
            }
            Height = control.Height;
            Width = control.Width;
        }
    }

    public class Settings
    {
        const string configPath = @".\config.ini";
        const string settPath = @".\settings.ini";
        const string factoryPath = @".\factory_key\4BC1745C-3F36-4FC9-AAA0-5F81270E0675.key";
        const string extensionPath = @".\extension_key\C86E07D5-E7D4-4739-89C0-5C5200901B1F.key";

        public static bool Manufacture { get; set; }
        public static bool ExtensionKey { get; set; }
        public static string ModemType { get; set; }
        public static PosSize Form_Main { get; set; }


        /// <summary>
        /// Manufacture is true when the factory key file exists, and ExtensionKey is then true as
        /// well, since it also accepts the extension key file.
        /// </summary>
        static Settings()
        {
            Manufacture = System.IO.File.Exists(factoryPath);
            ExtensionKey = Manufacture || System.IO.File.Exists(extensionPath);
            ModemType = RFConfigMap.ModemTypeList[RFConfigMap.ModemType.E22_400T22S];
            // A default of 600 by 730 with an unset position leaves the form where it opens until
            // settings.ini supplies a value.
            Form_Main = new PosSize(-1, -1, 600, 730);
        }

        public static void Load()
        {
            LoadSettings();
        }

        private static void LoadSettings()
        {
            var data = GetIniData(settPath);

            if (data != null)
            {
                Form_Main.GetFromIni(data["main"]["pos_size"]);
                // A missing modem_type key falls back to the name of E22_400T22S, the same as the
                // static default.
                ModemType = data["config"]["modem_type"] ?? RFConfigMap.ModemTypeList[RFConfigMap.ModemType.E22_400T22S];
            }
        }

        public static void Save()
        {
            SaveSettings();
        }
            

        /// <summary>
        /// A fresh IniData is written, so settings.ini ends up holding only these two keys, and any
        /// other content is overwritten.
        /// </summary>
        private static void SaveSettings()
        {
            IniParser.Model.IniData data = new IniParser.Model.IniData();
            data["main"]["pos_size"] = Form_Main.ToString();
            data["config"]["modem_type"] = ModemType;

            var parser = new IniParser.FileIniDataParser();
            parser.WriteFile(settPath, data);
        }

        private static IniParser.Model.IniData GetIniData(string iniPath)
        {
            if (!System.IO.File.Exists(iniPath))
            {
                return null;
            }
            var parser = new IniParser.FileIniDataParser();
            try
            {
                // Read errors are swallowed and give null, so LoadSettings keeps the defaults.
                return parser.ReadFile(iniPath);
            }
            catch (Exception)
            {

            }
            return null;
        }


        private static void LoadConfigSettings()
        {
            var data = GetIniData(configPath);

            if (data != null)
            {
            }

        }


    }
}
