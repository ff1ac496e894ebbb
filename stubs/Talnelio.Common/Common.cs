// Stand-in for the Talnelio exporter host's SDK (Talnelio.Common, Talnelio.Common.Branding): logging and small utilities.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace Talnelio.Common
{
    public enum LogLevel { TRACE, Debug, INFO, WARN, ERROR }

    /// <summary>
    /// Writes log lines to Logs/Talnelio.log beside the program, or to the file set for the source's type.
    /// </summary>
    public static class Log
    {
        private static readonly Dictionary<string, string> _files = new Dictionary<string, string>();

        public static void SetSeparateLogFile(string sourceTypeName, string name)
        {
            lock (_files) _files[sourceTypeName] = name;
        }

        /// <summary>
        /// The message is formatted with the args; an exception as last arg is written after it.
        /// </summary>
        public static void WriteLine(LogLevel level, object source, string message, params object[] args)
        {
            string sourceName = source as string ?? (source == null ? "" : source.GetType().FullName);
            string text = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} [{2}] {3}", DateTime.Now, level, sourceName, Format(message, args));
            if (args != null && args.Length > 0 && args[args.Length - 1] is Exception)
                text += Environment.NewLine + args[args.Length - 1];
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            lock (_files)
            {
                string name;
                if (!_files.TryGetValue(sourceName, out name)) name = "Talnelio";
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, name + ".log"), text + Environment.NewLine);
            }
        }

        /// <summary>
        /// Without a level: the message may also be an exception.
        /// </summary>
        public static void WriteLine(object source, object message, params object[] args)
        {
            WriteLine(LogLevel.Debug, source, Convert.ToString(message), args);
        }

        internal static string Format(string message, object[] args)
        {
            return args == null || args.Length == 0 ? message : string.Format(message, args);
        }
    }

    public static class Utils
    {
        private static readonly byte[] Key = new Rfc2898DeriveBytes("Talnelio.Common", Encoding.UTF8.GetBytes("Talnelio.Common.Utils"), 1000).GetBytes(32);

        public static string SerializeToXml(object value)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static object DeserializeFromXml(string xml, Type type)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// AES with a random IV put before the cipher text, in base 64.
        /// </summary>
        public static string EncryptString(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] data = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string DecryptString(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = Key;
                aes.IV = iv;
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
            }
        }

        public static bool IsGuid(string value)
        {
            Guid guid;
            return Guid.TryParse(value, out guid);
        }
    }

    public static class FileUtil
    {
        /// <summary>
        /// The name with each character that a Windows or Unix file name cannot hold replaced by '_'.
        /// </summary>
        public static string GetValidFileSystemName(string name)
        {
            StringBuilder result = new StringBuilder(name);
            foreach (char c in "\\/:*?\"<>|")
                result.Replace(c, '_');
            foreach (char c in Path.GetInvalidFileNameChars())
                result.Replace(c, '_');
            return result.ToString().Trim();
        }
    }

    public static class EmbeddedResourcesManager
    {
        /// <summary>
        /// The bitmap embedded in the type's assembly under a name ending in "." + name + an extension (e.g. "x.Home.bmp").
        /// </summary>
        public static Bitmap GetBitmap(Type type, string name)
        {
            Assembly assembly = type.Assembly;
            string resource = Array.Find(assembly.GetManifestResourceNames(), n => Path.GetFileNameWithoutExtension(n).EndsWith("." + name));
            return new Bitmap(assembly.GetManifestResourceStream(resource));
        }
    }
}

namespace Talnelio.Common.Branding
{
    public static class Branding
    {
        public const string CompanyName = "Talnelio";
    }
}
