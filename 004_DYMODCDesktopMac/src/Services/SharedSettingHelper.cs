/*
 * Keeps named string settings in a JSON file under the user's personal folder at
 * Library/DYMOConnect, shared by every instance through one static SharedSettings object.
 * Construction loads the file into that object. SetSharedString updates or adds an entry and
 * rewrites the whole file. GetSharedString adds a missing name with its default only in memory, so
 * that entry reaches disk with the next set. SharedSettings and SharedSetting give the JSON shape:
 * an object whose List holds Key/Value pairs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using Newtonsoft.Json;

namespace DYMO.DCDesktop.Mac.Services;

[DYMOExport(typeof(ISharedSettingHelper), false)]
public class SharedSettingHelper : ISharedSettingHelper
{
    #region variable

    private const string _globalSettingFile = "dymoconnect_globalsetting.json";
    private static SharedSettings? _sharedSettings;
    private IFileHelper? _fileHelper;
    private string? _sharedSettingsDirectoryPath;

    private static SharedSettings sharedSettings
    {
        // The getter returns the field unchecked, so every caller relies on LoadSettings having
        // run first.
        get => _sharedSettings!;
        set => _sharedSettings = value;
    }

    private IFileHelper FileHelper => _fileHelper ??= ServiceLocator.Instance.CreateTypeFromInterface<IFileHelper>();

    private string SharedSettingsDirectoryPath
    {
        get
        {
            // Computed once per instance and then cached. For example, a personal folder P gives
            // P/Library/DYMOConnect, which is created if it does not exist.
            if (string.IsNullOrEmpty(_sharedSettingsDirectoryPath))
            {
                // Get shared settings folder
                _sharedSettingsDirectoryPath = FileHelper.GetPersonalFolder();
                _sharedSettingsDirectoryPath = Path.Combine(_sharedSettingsDirectoryPath, "Library");
                _sharedSettingsDirectoryPath = Path.Combine(_sharedSettingsDirectoryPath, "DYMOConnect");

                if (!Directory.Exists(_sharedSettingsDirectoryPath))
                {
                    Directory.CreateDirectory(_sharedSettingsDirectoryPath);
                }
            }

            return _sharedSettingsDirectoryPath!;
        }

    }

    private string SharedSettingsFilePath => Path.Combine(SharedSettingsDirectoryPath, _globalSettingFile);

    #endregion

    #region ISharedSettingHelper implementation

    /// <summary>
    /// Constructor
    /// </summary>
    public SharedSettingHelper()
    {
        // Load settings
        LoadSettings();
    }

    /// <summary>
    /// Get shared value of name
    /// </summary>
    /// <param name="name">Name to get</param>
    /// <param name="defaultValue">Default value to return in case no setting found</param>
    /// <returns>Shared setting value if name found.
    /// The value of defaultValue if no name found.</returns>
    public string GetSharedString(string name, string defaultValue)
    {
        // Keys are compared with ordinal string equality, and when a key appears more than once
        // the first entry wins.
        var setting = sharedSettings.List.FirstOrDefault(s => s.Key == name);
        if (setting != null)
        {
            return setting.Value!;
        }

        // The default is added in memory but not saved here, so later gets return it and the next
        // SetSharedString writes it out.
        sharedSettings.List.Add(new SharedSetting(name, defaultValue));
        return defaultValue;
    }

    /// <summary>
    /// Set shared value of name
    /// </summary>
    /// <param name="name">Name to set</param>
    /// <param name="value">Value to store.</param>
    public void SetSharedString(string name, string value)
    {
        var setting = sharedSettings.List.FirstOrDefault(s => s.Key == name);
        if (setting == null)
        {
            sharedSettings.List.Add(new SharedSetting(name, value));
        }
        else
        {
            setting.Value = value;
        }

        // Save settings file
        SaveSettings();
    }

    #endregion

    #region Methods

    private void LoadSettings()
    {
        // Check if shared file exists
        if (File.Exists(SharedSettingsFilePath))
        {
            using (var file = new StreamReader(SharedSettingsFilePath))
            {
                sharedSettings = JsonConvert.DeserializeObject<SharedSettings>(file.ReadToEnd())!;
                // Json.NET returns null for empty file content, so an empty file starts a new
                // list.
                if (sharedSettings == null)
                {
                    sharedSettings = new SharedSettings();
                }
            }
        }
        else if (sharedSettings == null)
        {
            sharedSettings = new SharedSettings();
        }
    }

    private void SaveSettings()
    {
        // Opening a StreamWriter on a path truncates the file, so each save writes the full list
        // rather than only the change.
        using (var file = new StreamWriter(SharedSettingsFilePath))
        using (JsonWriter writer = new JsonTextWriter(file))
        {
            var serializer = new JsonSerializer();
            serializer.Serialize(writer, sharedSettings);
        }
    }

    #endregion
}

public class SharedSettings
{
    public List<SharedSetting> List { get; set; }

    public SharedSettings()
    {
        // Initialized here so that a new instance, or a deserialized one whose JSON has no List
        // property, still has an empty list.
        List = new List<SharedSetting>();
    }
}

public class SharedSetting
{
    public SharedSetting(string key, string value)
    {
        Key = key;
        Value = value;
    }

    public string Key { get; set; }
    public string Value { get; set; }
}
