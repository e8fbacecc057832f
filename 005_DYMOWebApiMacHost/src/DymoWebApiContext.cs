/*
 * Runs the status-bar side of the web service. The constructor builds a menu-bar item whose menu
 * is refreshed each time it opens. The menu commands start or stop the service, edit settings in a
 * modal window, probe the local HTTPS endpoint, restart the service or quit. The static Setup and
 * Cleanup methods, called for the command-line flags, create, register and remove the root and
 * exchange certificates. Menu items are looked up by fixed positions, so SetLanguage and
 * UpdateMenuItems depend on the order in which InitTrayIcon adds them.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using AppKit;
using DYMO.LabelAPI.Mac;
using DYMO.WebApi.Server;
using Foundation;
using Settings = DYMO.WebApi.Server.Settings;
using System.Diagnostics;
using DYMO.WebApi.Server.Resources;

namespace DYMO.WebApi.Mac.Host
{
    public class DymoWebApiContext : DymoWebApiBaseContext
    {
        /// <summary>
        /// The menu-bar item, created once by InitTrayIcon and read by SetLanguage and
        /// UpdateMenuItems.
        /// </summary>
        private NSStatusItem _statusItem;

        public DymoWebApiContext(bool autoStart = false)
            : base(autoStart)
        {
            // Turns on the runtime switch for nullability reflection support before the UI is
            // built.
            AppContext.SetSwitch("System.Reflection.NullabilityInfoContext.IsSupported", true);
            // InitTrayIcon must run before SetLanguage, because SetLanguage dereferences
            // _statusItem directly.
            InitTrayIcon();
            SetLanguage(Settings.Default.LanguageInfo);
        }


        private void InitTrayIcon()
        {
            // 30 is the item's length in points.
            _statusItem = NSStatusBar.SystemStatusBar.CreateStatusItem(30);
            _statusItem.Image = NSImage.ImageNamed("StatusBarIcon");
            _statusItem.HighlightMode = true;

            // Menu positions are: 0 status text, 1 separator, 2 start/stop, 3 configure, 4
            // diagnose, 5 reset, 6 separator, 7 exit. The two empty titles are filled in by
            // UpdateMenuItems when the menu opens.
            var menuitem0 = new NSMenuItem("");
            var separator = NSMenuItem.SeparatorItem;
            var menuitem1 = new NSMenuItem("", MenuStartStopServiceClick);
            var menuitem2 = new NSMenuItem(Strings.MenuConfigure, MenuConfigureClick);
            var menuitem3 = new NSMenuItem(Strings.MenuDiagnose, MenuDiagnoseClick);
            var menuitem4 = new NSMenuItem(Strings.MenuResetWebService, MenuResetWebServiceClick);
            var separator2 = NSMenuItem.SeparatorItem;
            var menuitem5 = new NSMenuItem(Strings.MenuExit, MenuExitClick);
            var menu = new NSMenu();

            menu.AddItem(menuitem0);
            menu.AddItem(separator);
            menu.AddItem(menuitem1);
            menu.AddItem(menuitem2);
            menu.AddItem(menuitem3);
            menu.AddItem(menuitem4);
            menu.AddItem(separator2);
            menu.AddItem(menuitem5);


            // The delegate calls UpdateMenuItems each time the menu is about to show, so the
            // status line and the start/stop label match the current state.
            menu.Delegate = new DymoMenuDelegate(UpdateMenuItems);

            _statusItem.Menu = menu;
            Trace.TraceInformation("Initialize tray icon");
        }
        private void SetLanguage(System.Globalization.CultureInfo lang)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = lang;
            // Only positions 3, 4, 5 and 7 are relabelled here; positions 0 and 2 are rewritten
            // the next time the menu opens.
            if (_statusItem.Menu == null)
                return;

            _statusItem.Menu.ItemAt(3).Title = Strings.MenuConfigure;
            _statusItem.Menu.ItemAt(4).Title = Strings.MenuDiagnose;
            _statusItem.Menu.ItemAt(5).Title = Strings.MenuResetWebService;
            _statusItem.Menu.ItemAt(7).Title = Strings.MenuExit;
        }

        private void UpdateMenuItems()
        {
            if (_statusItem?.Menu != null)
            {
                _statusItem.Menu.ItemAt(0).Title = State;
                // The item offers the action available now: Stop while the service is running,
                // Start otherwise.
                _statusItem.Menu.ItemAt(2).Title = IsRunning ? Strings.MenuStopService : Strings.MenuStartService;
            }
        }

        private void MenuStartStopServiceClick(object sender, EventArgs e)
        {
            StartStopService();
        }

        private void MenuConfigureClick(object sender, EventArgs e)
        {
            Configure();
        }

        private void MenuResetWebServiceClick(object sender, EventArgs e)
        {
            Reset();
        }

        private void MenuDiagnoseClick(object sender, EventArgs e)
        {
            Diagnose();
        }


        private void MenuExitClick(object sender, EventArgs args)
        {
            Exit();
        }

        private void StartStopService()
        {
            OnStartStopService();
        }

        private bool Configure()
        {
            try
            {
                // The dialog edits a clone; the shared settings change only if OK is pressed.
                var settings = DYMO.WebApi.Server.Settings.Default.Clone();

                var sb = NSStoryboard.FromName("Main", null);
                var wc = sb.InstantiateControllerWithIdentifier("ConfigurationWindow") as NSWindowController;
                var cvc = wc.ContentViewController as ConfigurationViewController;
                cvc.Load(settings);

                // Blocks until the window ends its modal session. Code 0 means Cancel and leaves
                // everything unchanged.
                if (NSApplication.SharedApplication.RunModalForWindow(wc.Window) == 0)
                    return false;
                // Both comparisons read the shared settings before Merge, because after Merge they
                // would equal the clone.
                var langChanged = Settings.Default.Language != settings.Language;
                if (langChanged)
                {
                    SetLanguage(settings.LanguageInfo);
                }
                // A restart is needed only if the service is running and the port or the
                // single-port flag changed; a language change alone restarts nothing.
                var restart = IsRunning && (Settings.Default.PortNumber != settings.PortNumber || Settings.Default.ForcePort != settings.ForcePort);
                // The service is stopped before the new values are merged and saved, and started
                // again only after the save.
                if (restart) Stop();

                Settings.Default.Merge(settings);
                Settings.Default.Save();

                if (restart) Start();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user, and the method reports that nothing was
                // configured.
                Utils.ShowMessage(Strings.AppTitle, ex.Message);
                return false;
            }
        }

        private void Diagnose()
        {
            try
            {
                // Probes the status endpoint over loopback, on the port the service is running on.
                var wr = WebRequest.Create(string.Format("https://127.0.0.1:{0}/api/addin/checkApiStatus", DymoService.RunningOnPort));
                var stream = wr.GetResponse().GetResponseStream();
                var reader = new StreamReader(stream);
                // Quotes are stripped and case is folded, so a body of "True" in quotes and a
                // plain true both become true.
                var response = reader.ReadToEnd().ToLower().Replace("\"", "");
                if (response == "true")
                {
                    var message = string.Format(Strings.ServiceCheckOkText, DymoService.RunningOnPort.ToString());
                    Utils.ShowMessage(Strings.AppTitle, message);
                }
                else
                {
                    // Any other body becomes an exception, so the same catch shows "Wrong
                    // response." just as it shows network and certificate errors.
                    throw new Exception("Wrong response.");
                }
            }
            catch (Exception e)
            {
                Utils.ShowMessage(Strings.AppTitle, e.Message);
            }
        }


        private void Reset()
        {
            // Reset is a plain stop followed by a start.
            Stop();
            Start();
        }

        public static void Setup()
        {
            // Generate Certificates
            GenerateCertificates();

            // Install root and exchange certificates
            InstallCertificates();
        }

        /// <summary>
        /// Creates a root certificate and an exchange certificate built from it, converts both to
        /// .NET certificates, then registers them. Each registration step has its own try, so a
        /// failure is logged as a warning and the remaining steps still run.
        /// </summary>
        private static void GenerateCertificates()
        {
            var root = Crypto.GenerateRootCert();
            var exchange = Crypto.GenerateExchangeCert(root);

            var caCert = Crypto.ToNetCertificate(root, false, X509KeyStorageFlags.DefaultKeySet, "DYMO Web Service Root CA");
            // The exchange certificate's key is exportable and is persisted in the machine key
            // set.
            var exchangeCert = Crypto.ToNetCertificate(exchange, true, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet, "DYMO Web Service Certificate");

            // Add certificates to the keychain
            try
            {
                Keychain.AddCerficate(caCert);
                System.Diagnostics.Trace.TraceInformation("keyChain-Root certificate generated in temp folder");
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Keychain setup failed: " + ex.Message);
            }
            try
            {
                Firefox.Setup(caCert);
                Trace.TraceInformation("Firefox-Root certificate added");
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Firefox setup failed: " + ex.Message);
            }

            // Add exchange certificate to the keychain
            try
            {
                Keychain.AddCertificateFromFile(exchangeCert);
                Logger.Instance.LogInfo("Keychain-Exchange certificate generated in temp folder");
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Exchange certificate setup failed: " + ex.Message);
                Logger.Instance.LogException("Failed setting up certificate", ex);
            }
        }

        private static void InstallCertificates()
        {
            try
            {
                // The installer script ships in the app bundle's resources.
                var script = Path.Combine(NSBundle.MainBundle.ResourcePath, "InstallCertificates.sh");

                var fileName = "/usr/bin/osascript";
                // osascript gets two AppleScript lines: one brings Terminal to the front, the
                // other has Terminal run the script with bash. The script path is single-quoted,
                // so spaces in the bundle path survive.
                var arguments = "-e \"tell application \\\"Terminal\\\" to activate\"";
                arguments += " -e \"tell application \\\"Terminal\\\" to do script \\\"/bin/bash '" + script + "'\\\"\"";
                arguments += " with administrator privileges";

                var si = new ProcessStartInfo
                {
                    FileName = fileName,
                    Arguments = arguments,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };

                Trace.TraceInformation("ADD TRUSTED certificates to keychain ({0} {1})", fileName, arguments);
                var process = Process.Start(si);

                // Output is read to the end before waiting, so a full output pipe cannot stall the
                // child process while this method waits for it.
                while (!process.StandardOutput.EndOfStream)
                {
                    var line = process.StandardOutput.ReadLine();
                    Trace.TraceInformation("Command result: " + line);
                }

                process.WaitForExit();
            }
            catch (Exception ex)
            {
                // Failures are only logged, and Setup still returns normally.
                Trace.TraceError(ex.Message);
            }
        }

        /// <summary>
        /// Removes both certificates by their serial numbers and undoes the browser setup. Each
        /// part has its own try, so one failing does not skip the other.
        /// </summary>
        public static void Cleanup()
        {
            try
            {
                Keychain.RemoveCerficateBySerial(Crypto.RootSerial);
                Keychain.RemoveCerficateBySerial(Crypto.ExchangeSerial);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Keychain cleanup failed: " + ex.Message);
            }
            try
            {
                Firefox.Cleanup();
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Firefox cleanup failed: " + ex.Message);
            }
        }

        public void Exit()
        {
            Trace.TraceInformation("Exit DCD Webservice");
            // The shared application is passed as the sender; termination then reaches the app
            // delegate's WillTerminate.
            NSApplication.SharedApplication.Terminate(NSApplication.SharedApplication);
        }

        public void OnStop()
        {
            Stop();
        }

        /// <summary>
        /// The alert is sent to the main thread, because AppKit windows may only be used there,
        /// whatever thread reports the error.
        /// </summary>
        protected override void ErrorAlert(string message)
        {
            new NSObject().InvokeOnMainThread(() =>
            {
                Utils.ShowMessage(Strings.AppTitle, message);
            });
        }

        /// <summary>
        /// Bridges AppKit's menu delegate callback to a plain action. AppKit finds the handler
        /// through the exported selector, not through the C# method name.
        /// </summary>
        public class DymoMenuDelegate : NSObject, INSMenuDelegate
        {
            private readonly Action _updateAction;

            public DymoMenuDelegate(Action updateAction)
            {
                _updateAction = updateAction;
            }

            [Export("menuNeedsUpdate:")]
            public void MenuNeedsUdpate(NSMenu menu)
            {
                _updateAction?.Invoke();
            }
        }
    }
}
