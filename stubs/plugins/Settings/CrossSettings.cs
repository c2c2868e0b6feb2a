// Stand-in for Plugin.Settings: the app's keys and values, kept in a file of the app folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        static readonly object Gate = new object();

        /// <summary>
        /// Values live in a plain file under the seam's folder, not in the platform preferences
        /// store the plugin uses.
        /// </summary>
        static string FilePath => Path.Combine(Plugins.PhoneSeam.Folder, "settings");

        // One "key=value" line each; values are written with the invariant culture.
        static Dictionary<string, string> Read() =>
            File.Exists(FilePath)
                ? File.ReadAllLines(FilePath).Where(l => l.Contains('='))
                    .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => Uri.UnescapeDataString(l.Substring(l.IndexOf('=') + 1)))
                : new Dictionary<string, string>();

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (Gate)
                return Read().TryGetValue(key, out var value)
                    ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture)
                    : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (Gate)
            {
                var all = Read();
                all[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
                File.WriteAllLines(FilePath, all.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
                return true;
            }
        }
    }
}

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}
