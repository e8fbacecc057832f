// Stand-in for the Xamarin settings plugin's contract (Plugin.Settings.Abstractions.ISettings).
using System;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Values kept by key. AddOrUpdateValue returns true when the value changed.
    /// </summary>
    public interface ISettings
    {
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, float value);
        bool AddOrUpdateValue(string key, decimal value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, Guid value);
        bool AddOrUpdateValue(string key, DateTime value);

        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        float GetValueOrDefault(string key, float defaultValue);
        decimal GetValueOrDefault(string key, decimal defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        Guid GetValueOrDefault(string key, Guid defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        /// <summary>
        /// Removes every value.
        /// </summary>
        void Clear();
    }
}
