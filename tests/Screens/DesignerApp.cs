using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AppKit;
using Foundation;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.Views;
using DYMO.LabelAPI.Interfaces;
using Xunit;

// The designer keeps process-wide state (the shared application, the service locator), so its
// screens are tested one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DYMO.Screens.Tests
{
    /// <summary>
    /// Starts the designer once, as its Main does, with HOME in a temp folder, the printer
    /// stand-in listing a LabelWriter (the current one), a LabelWriter Wireless on USB, a
    /// MobileLabeler, a LabelWriter on the network, one with a custom label, one offered a firmware
    /// update, a Twin Turbo that reports an error and a LabelWriter Wireless for its wired network, the
    /// update check turned off, and an xdg-open first on PATH that writes each path it is asked to
    /// open to a file that <see cref="Opened"/> reads; tests act on its main queue.
    /// </summary>
    public sealed class DesignerApp
    {
        private static readonly Lazy<DesignerApp> Started = new Lazy<DesignerApp>(() => new DesignerApp());

        public static DesignerApp Instance => Started.Value;

        private DesignerApp()
        {
            Home = Path.Combine(Path.GetTempPath(), "dymo-screens-" + Guid.NewGuid().ToString("N"));
            // A user's home has a Documents folder, where the address book is kept.
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
            File.WriteAllText(Path.Combine(Home, "printers.json"), """
                { "OutputFolder": "printed", "Printers": [
                  { "Name": "LW 550", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "30252", "LabelsRemaining": 120 } },
                  { "Name": "LW Wireless", "DriverName": "DYMO LabelWriter Wireless", "Model": "LabelWriterWireless", "Family": "LabelWriter",
                    "APMode": "ClientMode",
                    "Network": { "Address": "192.168.1.50", "SubnetMask": "255.255.255.0", "Gateway": "192.168.1.1" },
                    "WiFi": { "SSID": "Office", "BSSID": "00-11-22-33-44-55", "Security": "WPA2_PSK", "Encryption": "AES", "SignalStrength": 70 },
                    "AvailableNetworks": [
                      { "SSID": "Office", "BSSID": "00-11-22-33-44-55", "Security": "WPA2_PSK", "Encryption": "AES", "SignalStrength": 70 },
                      { "SSID": "Guest", "BSSID": "00-11-22-33-44-66", "Security": "Open", "Encryption": "Open", "SignalStrength": 40 } ] },
                  { "Name": "ML", "DriverName": "DYMO MobileLabeler", "Model": "LabelManager", "Family": "LabelManager", "Discoverability": "General", "Battery": { "Level": 80 } },
                  { "Name": "Office", "DriverName": "DYMO LabelWriter 550", "Connection": "Network", "Roll": { "Sku": "30252", "LabelsRemaining": 80 } },
                  { "Name": "Custom", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "S0999999", "Validity": "OK" } },
                  { "Name": "Empty", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "30252", "LabelsRemaining": 0, "Validity": "NoLabelsRoll" } },
                  { "Name": "Range", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "30252", "LabelsRemaining": 40, "Validity": "NotInRange" } },
                  { "Name": "Fw", "DriverName": "DYMO LabelWriter 550", "Roll": { "Sku": "30252", "LabelsRemaining": 50, "Validity": "OK" },
                    "Firmware": { "Version": "1.0", "AvailableVersion": "1.1", "AvailableFile": "fw-1.1.bin" } },
                  { "Name": "Twin", "DriverName": "DYMO LabelWriter 550 Twin Turbo", "Model": "LabelWriterTwinTurbo", "Errors": [ "Cover open" ],
                    "Roll": { "Sku": "30252", "LabelsRemaining": 120 }, "RightRoll": { "Sku": "30256", "LabelsRemaining": 300 }, "ActiveBay": "Left" },
                  { "Name": "LAN", "DriverName": "DYMO LabelWriter Wireless", "Model": "LabelWriterWireless", "Family": "LabelWriter",
                    "Network": { "Address": "192.168.1.60", "SubnetMask": "255.255.255.0", "Gateway": "192.168.1.1" },
                    "WiFi": { "SSID": "Office", "BSSID": "00-11-22-33-44-77", "Security": "WPA2_PSK", "Encryption": "AES", "SignalStrength": 70 } } ] }
                """);
            Environment.SetEnvironmentVariable("DYMO_PRINTERS_FILE", Path.Combine(Home, "printers.json"));
            File.WriteAllText(Path.Combine(Home, "settings.json"), """{ "CheckForUpdates": "False" }""");
            Environment.SetEnvironmentVariable("PLUGIN_SETTINGS_FILE", Path.Combine(Home, "settings.json"));
            var bin = Directory.CreateDirectory(Path.Combine(Home, "bin")).FullName;
            File.WriteAllText(Path.Combine(bin, "xdg-open"), $"#!/bin/sh\necho \"$1\" >> '{Path.Combine(Home, "opened.txt")}'\n");
            File.SetUnixFileMode(Path.Combine(bin, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            var main = typeof(AppDelegate).Assembly.EntryPoint;
            _main = new Thread(() => main.Invoke(null, new object[] { Array.Empty<string>() })) { IsBackground = true };
            _main.Start();
            Assert.True(SpinWait.SpinUntil(() => NSApplication.SharedApplication.Windows.Any(w => w.ContentViewController is MainViewController), 60000));
            // The rest of the launch is queued behind the window.
            OnMain(() => { });
        }

        private readonly Thread _main;

        public string Home { get; }

        /// <summary>The designer has quit: its Main has returned.</summary>
        public bool Ended => !_main.IsAlive;

        /// <summary>Does what the user does and returns the path the program opened (through xdg-open) for it.</summary>
        public string Opened(Action act)
        {
            var file = Path.Combine(Home, "opened.txt");
            string[] Lines() => File.Exists(file) ? File.ReadAllLines(file) : Array.Empty<string>();
            int before = Lines().Length;
            act();
            Assert.True(SpinWait.SpinUntil(() => Lines().Length > before, 10000));
            return Lines().Last();
        }

        public MainViewController Main => AppDelegate.MainViewController;

        private ViewSwapController MainViewSwap => Outlet<ViewSwapController>(Main, "MainViewSwap");

        /// <summary>
        /// Runs the main window's command and waits for the page it shows; a label changed by an
        /// earlier test is not saved when the command asks.
        /// </summary>
        public T ShowPage<T>(System.Windows.Input.ICommand command) where T : NSViewController
        {
            OnMain(() => command.Execute(null));
            YesNoCancelMessageBoxViewController savePrompt = null;
            Assert.True(SpinWait.SpinUntil(() => OnMain(() =>
            {
                savePrompt = NSApplication.SharedApplication.ModalWindow?.ContentViewController as YesNoCancelMessageBoxViewController;
                return savePrompt != null || MainViewSwap.CurrentViewController is T;
            }), 10000));
            if (savePrompt != null)
                OnMain(() => Outlet<DYMOButton>(savePrompt, "_noButton").PerformClick(null));
            Assert.True(SpinWait.SpinUntil(() => OnMain(() => MainViewSwap.CurrentViewController is T), 10000));
            return (T)MainViewSwap.CurrentViewController;
        }

        /// <summary>Runs <paramref name="action"/> on the designer's main queue, as its controls' events run.</summary>
        public static void OnMain(Action action) => NSApplication.SharedApplication.InvokeOnMainThread(action);

        /// <summary>The control that a controller's [Outlet] property holds, as the user meets it.</summary>
        public static T Outlet<T>(object controller, string name) =>
            (T)controller.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(controller);

        /// <summary>Chooses an item of the main menu, the one that the app delegate's outlet holds.</summary>
        public static void ChooseMenuItem(string outlet) => OnMain(() =>
        {
            var item = Outlet<NSMenuItem>(NSApplication.SharedApplication.Delegate, outlet);
            item.Menu.PerformActionForItem(Array.IndexOf(item.Menu.Items, item));
        });

        /// <summary>The dialog running modally, once the designer has opened it.</summary>
        public static T Dialog<T>() where T : NSViewController
        {
            T dialog = null;
            Assert.True(SpinWait.SpinUntil(() => (dialog = OnMain(() => NSApplication.SharedApplication.ModalWindow?.ContentViewController as T)) != null, 10000));
            return dialog;
        }

        /// <summary>No dialog runs modally, once the one open has ended.</summary>
        public static void AssertNoDialog() =>
            Assert.True(SpinWait.SpinUntil(() => OnMain(() => NSApplication.SharedApplication.ModalWindow) == null, 10000));

        /// <summary>The button that a controller's outlet holds, clicked.</summary>
        public static void Click(object controller, string button) =>
            OnMain(() => Outlet<NSButton>(controller, button).PerformClick(null));

        /// <summary>A click on a collection view's item: AppKit selects it and tells the delegate.</summary>
        public static void Click(NSCollectionView view, NSIndexPath path)
        {
            view.SelectionIndexPaths = new NSSet(path);
            view.Delegate.ItemsSelected(view, view.SelectionIndexPaths);
        }

        /// <summary>The design page's printer drop-down, its menu and the item of a printer in it.</summary>
        public static (NSViewController Workspace, NSMenu Menu, PrinterInfoMenuItem Item) DropDownItem(string name)
        {
            var design = Page<LabelDesignViewController>(Instance.Main, "MainViewSwap");
            var workspace = OnMain(() => design.ChildViewControllers.OfType<WorkspaceConfigurationController>().Single());
            var menu = Outlet<NSMenu>(Outlet<PrinterSelectionButton>(workspace, "_printerSelectionButton"), "PopUpMenu");
            return (workspace, menu, OnMain(() => menu.Items.OfType<PrinterInfoMenuItem>().Single(i => i.DymoTag.Name == name)));
        }

        /// <summary>Picks a printer from the design page's printer drop-down, as the user does.</summary>
        public static void ChoosePrinter(string name)
        {
            var (_, menu, item) = DropDownItem(name);
            OnMain(() => menu.PerformActionForItem(Array.IndexOf(menu.Items, item)));
            var region = Instance.Main.ViewModel.LabelDesignVM.WorkspaceVM.PrinterRegionVM;
            Assert.True(SpinWait.SpinUntil(() => OnMain(() => region.CurrentPrinter.Name) == name, 10000));
        }

        /// <summary>Adds an object of type T from the main menu's Add items: the editor the properties panel shows for it.</summary>
        public NSViewController AddFromAddMenu<T>() where T : ILabelObject
        {
            var title = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects.Single(c => c.LabelObjectType == typeof(T)).DisplayName;
            var menu = Outlet<AddLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_addObjectSubMenuItem");
            menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == title));
            var properties = Find<LabelObjectPropertiesViewController>(Find<LabelDesignViewController>(Main));
            return Find<ViewSwapController>(properties).CurrentViewController;
        }

        /// <summary>The controller of type T at or under <paramref name="root"/>.</summary>
        public static T Find<T>(NSViewController root) where T : NSViewController =>
            root as T ?? root.ChildViewControllers.Select(Find<T>).FirstOrDefault(c => c != null);

        /// <summary>The page a view swap shows, once it shows one of type T.</summary>
        public static T Page<T>(Func<ViewSwapController> swap) where T : NSViewController
        {
            T page = null;
            Assert.True(SpinWait.SpinUntil(() => (page = OnMain(() => swap().CurrentViewController as T)) != null, 10000));
            return page;
        }

        /// <summary>The page that a controller's view swap outlet shows, once it shows one of type T.</summary>
        public static T Page<T>(NSViewController controller, string swap) where T : NSViewController =>
            Page<T>(() => Outlet<ViewSwapController>(controller, swap));

        /// <summary>Preferences chosen in the main menu: the settings page, once it shows.</summary>
        public static SettingsViewController OpenPreferences()
        {
            ChooseMenuItem("_preferencesMenuItem");
            return Page<SettingsViewController>(Instance.Main, "MainViewSwap");
        }

        /// <summary>A category of the settings page clicked: the page it shows.</summary>
        public static T PreferencesPage<T>(SettingsViewController settings, string button) where T : NSViewController
        {
            OnMain(() => Outlet<DYMOListButton>(settings, button).PerformClick(null));
            return OnMain(() => (T)settings.ChildViewControllers.OfType<ViewSwapController>().Single().CurrentViewController);
        }

        /// <summary>
        /// The Apple contacts store holds a file of its own with 3 contacts (Ann Lee, Bo Ray, Cy Fox,
        /// each with a phone, an e-mail and an address) and a 4th with only an empty name, until the
        /// result is disposed.
        /// </summary>
        public static IDisposable AppleContacts()
        {
            var path = Path.Combine(Instance.Home, Guid.NewGuid().ToString("N") + "-contacts.json");
            File.WriteAllText(path, """
                { "Contacts": [
                  { "GivenName": "Bo", "FamilyName": "Ray", "PhoneNumbers": [ { "Label": "work", "Value": "555-0101" } ],
                    "EmailAddresses": [ { "Label": "home", "Value": "bo@example.com" } ],
                    "PostalAddresses": [ { "Label": "work", "Street": "3 Elm Rd", "City": "Austin", "State": "TX", "PostalCode": "73301" } ] },
                  { "GivenName": "Ann", "FamilyName": "Lee", "PhoneNumbers": [ { "Label": "mobile", "Value": "555-0100" } ],
                    "EmailAddresses": [ { "Label": "work", "Value": "ann@example.com" } ],
                    "PostalAddresses": [ { "Label": "home", "Street": "12 Main St", "City": "Springfield", "State": "IL", "PostalCode": "62704", "Country": "USA" } ] },
                  { "GivenName": "", "FamilyName": "" },
                  { "GivenName": "Cy", "FamilyName": "Fox", "PhoneNumbers": [ { "Label": "cabin", "Value": "555-0102" } ],
                    "EmailAddresses": [ { "Label": "cabin", "Value": "cy@example.com" } ],
                    "PostalAddresses": [ { "Label": "cabin", "Street": "9 Oak Ave", "City": "Salem", "State": "OR", "PostalCode": "97301" } ] } ] }
                """);
            Environment.SetEnvironmentVariable(Contacts.CNContactStore.PathVariable, path);
            return new ContactsFile();
        }

        private sealed class ContactsFile : IDisposable
        {
            public void Dispose() => Environment.SetEnvironmentVariable(Contacts.CNContactStore.PathVariable, null);
        }

        public static T OnMain<T>(Func<T> func)
        {
            T result = default;
            OnMain(() => { result = func(); });
            return result;
        }
    }
}
