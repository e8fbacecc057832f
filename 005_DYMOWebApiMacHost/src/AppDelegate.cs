/*
 * Runs the application lifecycle. The constructor prepares logging. At launch the app either runs
 * a one-shot command-line maintenance action and quits, or it warns about a blocked system
 * extension, records that the first run is over and creates the status-bar service context.
 * Termination stops that context. The context field stays null on the command-line path and when
 * creating it throws, which is why termination uses null-conditional calls.
 */
using System;
using System.Linq;
using AppKit;
using DYMO.LabelAPI.Mac.Printers;
using DYMO.WebApi.Server;
using Foundation;
using Resources = DYMO.WebApi.Server.Resources;

namespace DYMO.WebApi.Mac.Host
{
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate
    {
        private DymoWebApiContext _context;

        public AppDelegate()
        {
            // A missing log location is filled in before the logger reads it, so logging starts at
            // a set path ahead of any other work.
            if (string.IsNullOrEmpty((DYMO.WebApi.Server.Settings.Default).LogLocation))
            {
                (DYMO.WebApi.Server.Settings.Default).SetLogLocation();
            }
            Logger.Instance.Setup(DYMO.WebApi.Server.Settings.Default.LogLocation);
            System.Diagnostics.Trace.TraceInformation("Logger instantiated");
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            // Returns true only after a command-line action has already asked for termination, so
            // the rest of the launch work is skipped.
            if (ProcessCmdLineParams()) return;

            try
            {
                // Changes go to a clone, which is merged into the shared settings afterwards.
                var settings = DYMO.WebApi.Server.Settings.Default.Clone();
                // The warning appears only when activating the driver extension fails and this is
                // not the first run; on the first run the flag is cleared below without any alert.
                if (!PrintingSupportGateway.ActivateDriverExtension() && !settings.IsFirstRun)
                {
                    // macOS 15 and newer get their own text, button label and settings link.
                    var isVersion15OrNewer =  NSProcessInfo.ProcessInfo.IsOperatingSystemAtLeastVersion(new NSOperatingSystemVersion(15,0,0));
                    var alert = new NSAlert() { AlertStyle = NSAlertStyle.Informational };
                    alert.InformativeText = isVersion15OrNewer ? Resources.Strings.SystemExtensionBlockedText_macOS15 : Resources.Strings.SystemExtensionBlockedText;
                    alert.MessageText = Resources.Strings.SystemExtensionBlockedTitle;
                    alert.AddButton(Resources.Strings.SettingsOK);
                    alert.AddButton(isVersion15OrNewer ? Resources.Strings.SystemExtensionBlockedButton_macOS15 : Resources.Strings.SystemExtensionBlockedButton);
                    
                    // The second button added is the one that opens System Settings; the first one
                    // just closes the alert.
                    if (alert.RunModal() == (int)NSAlertButtonReturn.Second)
                    {
                        NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(isVersion15OrNewer ? "x-apple.systempreferences:com.apple.LoginItems-Settings.extension" : "x-apple.systempreferences:com.apple.preference.security"));
                    }
                }
                settings.IsFirstRun = false;
                DYMO.WebApi.Server.Settings.Default.Merge(settings);
                DYMO.WebApi.Server.Settings.Default.Save();

                // Passing true asks the context to start the service automatically.
                _context = new DymoWebApiContext(true);
            }
            catch (OperationCanceledException ex)
            {
                Logger.Instance.LogException("Error opening Context", ex);
            }
        }

        private bool ProcessCmdLineParams()
        {
            // Arguments are trimmed and lowercased, so " /I " matches "/i". If several flags are
            // given, the first match in the order /i, /u, /x wins.
            var args = Environment.GetCommandLineArgs().Select(p => p.Trim().ToLower()).ToList();
            // /i for setup
            if (args.Contains("/i"))
            {
                DymoWebApiContext.Setup();
                Exit();
                return true;
            }

            // /u for cleanup
            if (args.Contains("/u"))
            {
                DymoWebApiContext.Cleanup();
                Exit();
                return true;
            }

            // /x runs cleanup before setup, so certificates with the known serials are removed
            // before new ones are generated.
            if (args.Contains("/x"))
            {
                DymoWebApiContext.Cleanup();
                DymoWebApiContext.Setup();
                Exit();
                return true;
            }

            return false;
        }

        public override void WillTerminate(NSNotification notification)
        {
            // Stop runs before Exit, so the service is shut down before the context asks for
            // termination.
            _context?.OnStop();
            _context?.Exit();
        }

        private void Exit()
        {
            System.Diagnostics.Trace.TraceInformation("Exit DCD Webservice");
            NSApplication.SharedApplication.Terminate(this);
        }
    }
}
