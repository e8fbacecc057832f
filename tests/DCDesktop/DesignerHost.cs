using System;
using System.IO;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Tests.DCDesktop
{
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
            // A user's home has a Documents folder, where the address book is kept.
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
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
            // The platform's classes: the Mac designer's and the Mac framework's, as the Mac program's delegate adds them.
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
