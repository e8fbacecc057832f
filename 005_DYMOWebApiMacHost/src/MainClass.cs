/*
 * Entry point of the host. A second running copy shows a warning and quits. Otherwise the custom
 * application class is initialised before the appearance, delegate and activation policy are set,
 * and then the AppKit run loop starts.
 */
using AppKit;
using Foundation;
using System;
using System.Diagnostics;
using System.Linq;


namespace DYMO.WebApi.Mac.Host
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            if (IsAlreadyRunning())
            {
                ShowAlreadyRunningAlertAndTerminate();
                return;
            }

            DYMOWebAPIApplication.Init();
            // On macOS 10.14 or later the light vibrant appearance is set, so dark mode does not
            // change this app's windows.
            var osVersion = new NSOperatingSystemVersion(10, 14, 0);
            if (NSProcessInfo.ProcessInfo.IsOperatingSystemAtLeastVersion(osVersion))
            {
                NSApplication.SharedApplication.Appearance = NSAppearance.GetAppearance(NSAppearance.NameVibrantLight);
            }
            NSApplication.SharedApplication.Delegate = new AppDelegate();
            // Accessory policy keeps the app out of the Dock and the app switcher.
            NSApplication.SharedApplication.ActivationPolicy = NSApplicationActivationPolicy.Accessory;
            NSApplication.Main(args);
        }

        static bool IsAlreadyRunning()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Compares process names only, leaving out the current process by its id.
            return Process.GetProcesses().Any(p => p.ProcessName == currentProcess.ProcessName & p.Id != currentProcess.Id);
        }

        static void ShowAlreadyRunningAlertAndTerminate()
        {
            // This path runs before DYMOWebAPIApplication.Init, so AppKit has to be initialised
            // here before an NSAlert can be made.
            NSApplication.Init();
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Warning,
                InformativeText = "Only one instance can be active at a time.",
                MessageText = "DYMO Web API is already running"
            };

            alert.AddButton("OK");
            alert.RunModal();

            NSApplication.SharedApplication.Terminate(null);
        }
    }
}
