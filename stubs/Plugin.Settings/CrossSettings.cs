// Stand-in for the Xamarin settings plugin (Plugin.Settings.CrossSettings): the values are kept as
// text in a JSON file, $PLUGIN_SETTINGS_FILE or else settings.json in the user's application data
// folder under "DYMO Connect".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> Settings = new Lazy<ISettings>(() => new JsonFileSettings(SettingsFile()));

        public static ISettings Current => Settings.Value;

        private static string SettingsFile() =>
            Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "DYMO Connect", "settings.json");

        /// <summary>
        /// Each value is kept as invariant text and written to the file at once.
        /// </summary>
        private class JsonFileSettings : ISettings
        {
            private readonly string _file;
            private readonly Dictionary<string, string> _values;

            public JsonFileSettings(string file)
            {
                _file = file;
                _values = File.Exists(file)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
            }

            public bool AddOrUpdateValue(string key, string value) => Set(key, value);
            public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
            public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
            public bool AddOrUpdateValue(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
            public bool AddOrUpdateValue(string key, decimal value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
            public bool AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
            public bool AddOrUpdateValue(string key, long value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
            public bool AddOrUpdateValue(string key, Guid value) => Set(key, value.ToString());
            public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));

            public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, s => s);
            public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);
            public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));
            public float GetValueOrDefault(string key, float defaultValue) => Get(key, defaultValue, s => float.Parse(s, CultureInfo.InvariantCulture));
            public decimal GetValueOrDefault(string key, decimal defaultValue) => Get(key, defaultValue, s => decimal.Parse(s, CultureInfo.InvariantCulture));
            public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture));
            public long GetValueOrDefault(string key, long defaultValue) => Get(key, defaultValue, s => long.Parse(s, CultureInfo.InvariantCulture));
            public Guid GetValueOrDefault(string key, Guid defaultValue) => Get(key, defaultValue, Guid.Parse);
            public DateTime GetValueOrDefault(string key, DateTime defaultValue) => Get(key, defaultValue, s => DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));

            public void Clear()
            {
                lock (_values)
                {
                    _values.Clear();
                    Save();
                }
            }

            private T Get<T>(string key, T defaultValue, Func<string, T> parse)
            {
                lock (_values)
                {
                    return _values.TryGetValue(key, out string text) && text != null ? parse(text) : defaultValue;
                }
            }

            private bool Set(string key, string text)
            {
                lock (_values)
                {
                    if (_values.TryGetValue(key, out string old) && old == text)
                        return false;
                    _values[key] = text;
                    Save();
                    return true;
                }
            }

            private void Save()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_file)));
                File.WriteAllText(_file, JsonSerializer.Serialize(_values));
            }
        }
    }
}
