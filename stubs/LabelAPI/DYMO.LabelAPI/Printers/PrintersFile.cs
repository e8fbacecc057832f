// Stand-in for the printer devices: the printers settings file that lists them (its path is in DYMO_PRINTERS_FILE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Printers
{
    /// <summary>
    /// The printers settings file: the printers there are, their state, and the folder print jobs
    /// are written to. Callers that change a printer's settings (roll selection, network, firmware)
    /// write the file back.
    /// </summary>
    public class PrintersFile
    {
        #region fields

        /// <summary>
        /// The environment variable that holds the path of the settings file.
        /// </summary>
        public const string PATH_VARIABLE = "DYMO_PRINTERS_FILE";

        private static readonly object _lock = new object();

        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter() }
        };

        #endregion

        #region properties

        /// <summary>
        /// The folder print jobs are written to; a relative path is taken from the file's folder.
        /// </summary>
        public string OutputFolder { get; set; }

        public List<PrinterEntry> Printers { get; set; } = new List<PrinterEntry>();

        [JsonIgnore]
        public string Path { get; private set; }

        [JsonIgnore]
        public string OutputPath => System.IO.Path.GetFullPath(OutputFolder ?? "printed", System.IO.Path.GetDirectoryName(Path));

        #endregion

        #region methods

        /// <summary>
        /// Reads the file the environment variable names; with no variable or no file there are
        /// no printers.
        /// </summary>
        public static PrintersFile Load()
        {
            string path = Environment.GetEnvironmentVariable(PATH_VARIABLE);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new PrintersFile { Path = path };

            lock (_lock)
            {
                var file = JsonSerializer.Deserialize<PrintersFile>(File.ReadAllText(path), _options) ?? new PrintersFile();
                file.Path = System.IO.Path.GetFullPath(path);
                return file;
            }
        }

        /// <summary>
        /// Writes one printer's entry back, leaving the others as the file has them.
        /// </summary>
        public static void Save(PrinterEntry entry)
        {
            lock (_lock)
            {
                PrintersFile file = Load();
                if (!File.Exists(file.Path))
                    return;
                int index = file.Printers.FindIndex(p => p.Name == entry.Name);
                if (index < 0)
                    return;
                file.Printers[index] = entry;
                File.WriteAllText(file.Path, JsonSerializer.Serialize(file, _options));
            }
        }

        #endregion
    }

    /// <summary>
    /// One printer of the settings file. Model picks what the printer can do: LabelWriter (roll,
    /// firmware), LabelWriterTwinTurbo (two rolls: Roll is the left one, RightRoll the right one),
    /// LabelWriterWireless (roll, firmware, network) or LabelManager (battery, cutter, Bluetooth).
    /// DriverName is the Name when not given.
    /// </summary>
    public class PrinterEntry
    {
        public string Name { get; set; }
        public string DriverName { get; set; }
        public string Model { get; set; } = "LabelWriter";
        public EPrinterFamily Family { get; set; }
        public ConnectionType Connection { get; set; } = ConnectionType.USB;
        public bool Connected { get; set; } = true;
        public float Dpi { get; set; } = 300;
        public float MinimumLabelLength { get; set; }
        public bool AutoCutter { get; set; }
        public string[] Errors { get; set; } = Array.Empty<string>();
        public RollEntry Roll { get; set; }
        public RollEntry RightRoll { get; set; }
        public EActiveBay ActiveBay { get; set; }
        public ERollSelection RollSelection { get; set; } = ERollSelection.AutoSelect;
        public bool AutoSelection { get; set; }
        public BatteryEntry Battery { get; set; }
        public bool CutterExposed { get; set; }
        public EBTDiscoverablity? Discoverability { get; set; }
        public EAPMode? APMode { get; set; }
        public NetworkEntry Network { get; set; }
        public WiFiEntry WiFi { get; set; }
        public List<WiFiEntry> AvailableNetworks { get; set; }
        public FirmwareEntry Firmware { get; set; }
    }

    public class RollEntry
    {
        public string Sku { get; set; }
        public int LabelsRemaining { get; set; }
        public ERollValidity Validity { get; set; } = ERollValidity.RollPresent;
    }

    public class BatteryEntry
    {
        public int Level { get; set; }
        public bool Charging { get; set; }
    }

    public class NetworkEntry
    {
        public bool Enabled { get; set; } = true;
        public bool Dhcp { get; set; } = true;
        public string Address { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
        public EIPAddressingMode AddressingMode { get; set; }
    }

    public class WiFiEntry
    {
        public string SSID { get; set; }
        public string BSSID { get; set; }
        public EDetailsAuthenticationModeScanResult Security { get; set; }
        public EDetailsEncryptionType Encryption { get; set; }
        public byte SignalStrength { get; set; }
        public string UserName { get; set; }
    }

    public class FirmwareEntry
    {
        public string Version { get; set; }
        public DateTime? ReleaseDate { get; set; }
        public string AvailableVersion { get; set; }
        public DateTime? AvailableReleaseDate { get; set; }

        /// <summary>
        /// Where the update server keeps the available version's image (a path from the file's
        /// folder); not given, the server is taken to have it.
        /// </summary>
        public string AvailableFile { get; set; }
        public bool HasProblem { get; set; }
        public DYMO.LabelAPI.Printers.Firmware.Enums.FirmwareInstallBlocker Blockers { get; set; }
    }
}
