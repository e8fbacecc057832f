using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DYMO.WebApi.Server
{
    /// <summary>
    /// Settings of the web service, kept as JSON in the user's application data folder.
    /// </summary>
    public class Settings
    {
        #region Fields

        private static Settings _default;

        #endregion

        #region Properties

        /// <summary>
        /// The stored settings, read on first use; defaults when nothing is stored yet.
        /// </summary>
        public static Settings Default => _default ?? (_default = Load());

        /// <summary>
        /// The settings file.
        /// </summary>
        private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "DYMO", "WebService", "settings.json");

        /// <summary>
        /// Port the service tries first.
        /// </summary>
        public int PortNumber { get; set; } = 41951;

        /// <summary>
        /// Listen on PortNumber only.
        /// </summary>
        public bool ForcePort { get; set; }

        /// <summary>
        /// Address the service listens on; null for the loopback address.
        /// </summary>
        public string ServiceIp { get; set; }

        /// <summary>
        /// Culture name of the user interface language.
        /// </summary>
        public string Language { get; set; } = "en-US";

        [JsonIgnore]
        public CultureInfo LanguageInfo
        {
            get => CultureInfo.GetCultureInfo(Language);
            set => Language = value.Name;
        }

        /// <summary>
        /// Culture names the user interface is offered in.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<string> Languages => new[] { "en-US" };

        /// <summary>
        /// The log file.
        /// </summary>
        public string LogLocation { get; set; }

        public bool IsFirstRun { get; set; } = true;

        #endregion

        #region Methods

        /// <summary>
        /// Sets LogLocation to the log folder the support tool collects.
        /// </summary>
        public void SetLogLocation()
        {
            LogLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "DYMOConnect", "Logs", "DYMOWebService.log");
        }

        public Settings Clone()
        {
            return (Settings)MemberwiseClone();
        }

        /// <summary>
        /// Takes every value of the given settings.
        /// </summary>
        public void Merge(Settings settings)
        {
            PortNumber = settings.PortNumber;
            ForcePort = settings.ForcePort;
            ServiceIp = settings.ServiceIp;
            Language = settings.Language;
            LogLocation = settings.LogLocation;
            IsFirstRun = settings.IsFirstRun;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static Settings Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Settings>(File.ReadAllText(FilePath)) : new Settings();
        }

        #endregion
    }
}
