/*
 * Starts the menu-bar host on a thread of its own, as its Main would, then drives the service
 * through the status item's menu by index and checks it over HTTP on loopback. Start waits for a
 * new status bar item and takes the last one as the host's. AnsweringPort probes ports 41951
 * through 41960. Each test quits through Exit and waits for the host thread to end.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using AppKit;
using DYMO.WebApi.Mac.Host;
using DYMO.WebApi.Server.Resources;
using Xunit;
using Settings = DYMO.WebApi.Server.Settings;

namespace DYMO.Tests.WebApiHost
{
    /// <summary>Runs the menu-bar host as its Main does, and uses its status menu.</summary>
    public class MenuBarHostTests : IClassFixture<TempHome>
    {
        /// <summary>
        /// Positions in the status menu of the lines these tests read or choose.
        /// </summary>
        private const int State = 0, StartStop = 2, Configure = 3, Exit = 7;
        /// <summary>
        /// The short timeout keeps each probe from using up a spin loop's time.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

        private static (Thread app, NSStatusItem item) Start()
        {
            // Counting items first lets the wait below notice the host's item even if older items
            // remain.
            var before = NSStatusBar.SystemStatusBar.Items.Length;
            // Main's steps, less its check for another process of the same name, which the test
            // runner's own processes would meet.
            var app = new Thread(() =>
            {
                DYMOWebAPIApplication.Init();
                NSApplication.SharedApplication.Delegate = new AppDelegate();
                NSApplication.Main(Array.Empty<string>());
            });
            app.Start();
            Assert.True(SpinWait.SpinUntil(() => NSStatusBar.SystemStatusBar.Items.Length > before, 20000));
            return (app, NSStatusBar.SystemStatusBar.Items.Last());
        }

        private static bool Answers(int port)
        {
            try
            {
                return Http.GetStringAsync($"http://127.0.0.1:{port}/api/addin/checkApiStatus").Result.Contains("true");
            }
            catch (AggregateException)
            {
                return false;
            }
        }

        /// <summary>
        /// The cast to int? lets FirstOrDefault return null when none of the ten ports answers,
        /// rather than 0.
        /// </summary>
        private static int? AnsweringPort() => Enumerable.Range(41951, 10).Cast<int?>().FirstOrDefault(p => Answers(p.Value));

        /// <summary>Opens the status menu, as a click on the status item does, and reads its state line.</summary>
        private static string OpenMenu(NSStatusItem item)
        {
            item.InvokeOnMainThread(() => item.Button.PerformClick(null));
            // InvokeOnMainThread waits for the click, so the title is read after the menu has
            // opened.
            return item.Menu.ItemAt(State).Title;
        }

        /// <summary>
        /// BeginInvoke does not wait, since the action may open a window or end the app; callers
        /// poll for the effect instead.
        /// </summary>
        private static void Choose(NSStatusItem item, int index) => item.BeginInvokeOnMainThread(() => item.Menu.PerformActionForItem(index));

        private static void Quit(Thread app, NSStatusItem item)
        {
            Choose(item, Exit);
            Assert.True(app.Join(20000), "Exit quits the host");
        }

        [Fact]
        public void TheServiceAnswersOnItsPortStopsAndStartsAgain()
        {
            var (app, item) = Start();
            int? port = null;
            Assert.True(SpinWait.SpinUntil(() => (port = AnsweringPort()) != null, 20000));
            Assert.Equal(Strings.ServiceStatusRunning, OpenMenu(item));

            Choose(item, StartStop);
            Assert.True(SpinWait.SpinUntil(() => OpenMenu(item) == Strings.ServiceStatusStopped, 20000));
            Assert.False(Answers(port.Value));

            Choose(item, StartStop);
            // After the restart any probed port may answer, not only the earlier one.
            Assert.True(SpinWait.SpinUntil(() => AnsweringPort() != null, 20000));
            Quit(app, item);
        }

        [Fact]
        public void ConfigureRefusesAPortOutsideTheRangeAndTheServiceMovesToThePortTyped()
        {
            var output = new StringWriter();
            var console = Console.Out;
            var (app, item) = Start();
            Assert.True(SpinWait.SpinUntil(() => AnsweringPort() != null, 20000));
            try
            {
                // Output is captured through a synchronized writer, because the host writes from
                // its own threads, and it is shown if the window never opens.
                Console.SetOut(TextWriter.Synchronized(output));
                Choose(item, Configure);
                NSWindow window = null;
                Assert.True(SpinWait.SpinUntil(() => (window = NSApplication.SharedApplication.Windows.FirstOrDefault(w => w.ContentViewController is ConfigurationViewController)) != null, 10000), output.ToString());
                var controller = window.ContentViewController;
                var buttons = controller.View.Subviews.OfType<NSButton>().ToList();
                var singlePort = buttons.Single(b => b.Title == Strings.SettingsSinglePort);
                var ok = buttons.Single(b => b.Title == Strings.SettingsOK);
                // The port field is found as the only text field whose text is all digits.
                var portField = controller.View.Subviews.OfType<NSTextField>().Single(f => f.StringValue.All(char.IsDigit));
                void Click(NSControl control) => item.InvokeOnMainThread(() => control.PerformClick(null));

                Click(singlePort);
                // 41999 lies outside 41951–41960; the host must print ErrorInvalidPortNumber and
                // keep the window open.
                item.InvokeOnMainThread(() => portField.StringValue = "41999");
                Click(ok);
                Assert.Contains(Strings.ErrorInvalidPortNumber, output.ToString());
                Assert.True(window.IsVisible);

                // The port typed is the one saved.
                item.InvokeOnMainThread(() => portField.StringValue = "41957");
                Click(ok);
                // 41957 is accepted: the service moves there, the window closes, and the
                // single-port choice is saved as ForcePort.
                Assert.True(SpinWait.SpinUntil(() => Answers(41957), 20000));
                Assert.False(window.IsVisible);
                Assert.Equal(41957, Settings.Default.PortNumber);
                Assert.True(Settings.Default.ForcePort);
            }
            finally
            {
                Console.SetOut(console);
                // Saved values outlive the host, so they are reset and saved before Exit.
                Settings.Default.ForcePort = false;
                Settings.Default.PortNumber = 41951;
                Settings.Default.Save();
            }
            Quit(app, item);
        }
    }
}
