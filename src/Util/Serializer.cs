/*
 * Converts objects to and from JSON with Newtonsoft.Json, either as indented text in a file, where
 * I/O and parse errors propagate, or as compact UTF-8 bytes, where null input gives null and any
 * decoding failure returns null.
 */
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace Util
{
    public static class Serializer
    {
        internal static void Serialize<T>(this T arg, string fileName)
        {
             string configJson = JsonConvert.SerializeObject(arg, Formatting.Indented);
            File.WriteAllText(fileName, configJson);
        }

        internal static T Deserialize<T>(string fileName)
        {
            string fileText = File.ReadAllText(fileName);
            return JsonConvert.DeserializeObject<T>(fileText);
        }

        public static byte[ ] Serialize<T>(T t)
        {
            if (t == null) return null;

            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(t));
        }

        public static T Deserialize<T>(byte[ ] b) where T : class
        {
            try
            {
                // The catch also covers a null b, which GetString rejects.
                return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(b));
            }
            catch { }

            return null;
        }
    }
}
