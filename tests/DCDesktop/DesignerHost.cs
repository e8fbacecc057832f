using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop;

namespace DYMO.Tests.DCDesktop
{
    /// <summary>
    /// The platform's preference store, in memory (the Mac program keeps it in its settings file).
    /// </summary>
    [DYMOExport(typeof(IApplicationPreferenceHelper), true)]
    public class MemoryPreferenceHelper : IApplicationPreferenceHelper
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool AddOrUpdateSerializableValue(string key, IDYMOXMLSerializable serializable) => AddOrUpdateValue(key, serializable);

        public T GetSerializableValueOrDefault<T>(string key, T defaultValue = default) where T : IDYMOXMLSerializable, new() => GetValueOrDefault(key, defaultValue);

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            _values[key] = value;
            return true;
        }

        public T GetValueOrDefault<T>(string key, T defaultValue = default) => _values.TryGetValue(key, out object value) ? (T)value : defaultValue;

        public void ClearPreferences() => _values.Clear();

        public Task SaveLocal() => Task.CompletedTask;
    }

    /// <summary>
    /// Starts the designer's core once, as the program does on a first start (no printer used
    /// before), with HOME in a temp folder and the printer stand-in listing one LabelWriter.
    /// </summary>
    public sealed class DesignerHost
    {
        private static readonly Lazy<DesignerHost> Started = new Lazy<DesignerHost>(() => new DesignerHost());

        public static DesignerHost Instance => Started.Value;

        private DesignerHost()
        {
            Home = Path.Combine(Path.GetTempPath(), "dymo-designer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            File.WriteAllText(Path.Combine(Home, "printers.json"), """
                { "OutputFolder": "printed", "Printers": [
                  { "Name": "LW 550", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "30252", "LabelsRemaining": 120 } } ] }
                """);
            Environment.SetEnvironmentVariable("DYMO_PRINTERS_FILE", Path.Combine(Home, "printers.json"));

            AppInitialization.RegisterAssemblies();
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.Tests");
            AppInitialization.InitializeApp();
        }

        public string Home { get; }

        public static T Service<T>() => ServiceLocator.Instance.CreateServiceFromInterface<T>().Value;
    }
}
