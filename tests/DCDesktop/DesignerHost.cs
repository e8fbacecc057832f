using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Services;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Tests.DCDesktop
{
    /// <summary>
    /// The platform's preference store, in memory (the Mac program keeps it in its settings file).
    /// </summary>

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
    /// The platform's dialog windows and message boxes, answered by the test: a dialog window is
    /// accepted, a question gets <see cref="Answer"/>; every message is kept.
    /// </summary>

    public class TestDialogs : BaseDesktopUserInteractionService, IDesktopUserInteractionService
    {
        public static DYMOMessageBoxResult Answer { get; set; } = DYMOMessageBoxResult.Cancel;
        public static List<string> Messages { get; } = new List<string>();

        private static Task<DYMOMessageBoxResult> Ask(string message, DYMOMessageBoxResult result)
        {
            Messages.Add(message);
            return Task.FromResult(result);
        }

        public Task<DYMOMessageBoxResult> ShowOKBox(string title, string message, string okText = null, object content = null, DYMOSize suggestedSize = null) => Ask(message, DYMOMessageBoxResult.OK);
        public Task<DYMOMessageBoxResult> ShowOKCancelBox(string title, string message, string okText = null, string cancelText = null, object content = null, DYMOSize suggestedSize = null) => Ask(message, Answer);
        public Task<DYMOMessageBoxResult> ShowYesNoCancelBox(string title, string message, string yesText = null, string noText = null, string cancelText = null, object content = null) => Ask(message, Answer);
        public Task<bool> ShowDialogWindow(BaseViewModel viewmodel, DYMOSize suggestedSize = null) => Task.FromResult(true);
        public Task<bool> ShowDialogWindow(BaseViewModel viewmodel, bool allowTransparency, DYMOSize suggestedSize = null) => Task.FromResult(true);
        public Task<bool> ShowDialogWindow(BaseViewModel viewmodel, bool allowTransparency, bool sizeToContent, DYMOSize suggestedSize = null) => Task.FromResult(true);
        public Task<bool> ShowDialogWindow(BaseViewModel viewModel, DYMOPoint startLocation, DYMOSize suggestedSize = null) => Task.FromResult(true);
        public void ShowWindow(BaseViewModel viewmodel, DYMOSize suggestedSize = null, string title = null) { }
        public void ShowManageContactDialog(BaseViewModel viewModel, string title) { }
        public void ShowNotification(string message, TimeSpan duration) => Messages.Add(message);
        public void CloseActiveWindow(bool dialogResult = false) { }
        public void CloseWindowWithDataContext(BaseViewModel vm, bool dialogResult = false) { }
    }

    /// <summary>
    /// The platform's clipboard, in memory: copies of the label objects put on it.
    /// </summary>

    public class MemoryClipboard : IDesktopClipboardService
    {
        private List<ILabelObject> _objects;

        public EClipboardContentType GetClipboardContentType() => _objects == null ? EClipboardContentType.Other : EClipboardContentType.LabelObjects;
        public string GetClipboardContentAsBase64Image(string filePath = "") => null;
        public IEnumerable<ILabelObject> GetClipboardContentAsLabelObjects() => _objects.Select(o => (ILabelObject)o.Clone()).ToList();
        public object GetClipboardContent() => _objects;
        public void SetClipboardLabelObjects(IEnumerable<ILabelObject> labelObjects) => _objects = labelObjects.Select(o => (ILabelObject)o.Clone()).ToList();
    }

    /// <summary>
    /// Starts the designer's core once, as the program does on a first start (no printer used
    /// before), with HOME in a temp folder, the printer stand-in listing one LabelWriter and an
    /// xdg-open first on PATH that writes each path it is asked to open to <see cref="Opened"/>.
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
            var bin = Directory.CreateDirectory(Path.Combine(Home, "bin")).FullName;
            File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" >> '{Opened}'\n");
            File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            AppInitialization.RegisterAssemblies();
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.Tests");
            // The Mac framework's helpers (contacts, sign-in), as the Mac program's delegate adds them.
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO Connect");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.Application.Mac");
            AppInitialization.InitializeApp();
            StartPrinter = (Service<IPrinterService>().CurrentPrinter, ((IPrinterServicePreferences)Service<IDesktopPreferenceService>()).LastUsedPrinter);
        }

        public string Home { get; }

        /// <summary>The file that the xdg-open first on PATH writes each path it is asked to open to.</summary>
        public string Opened => Path.Combine(Home, "opened.txt");

        /// <summary>The printer the start chose and the last used printer then, before any test changes them.</summary>
        public (IPrinter Current, IPrinter LastUsed) StartPrinter { get; }

        public static T Service<T>() => ServiceLocator.Instance.CreateServiceFromInterface<T>().Value;
    }
}
