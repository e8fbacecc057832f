/*
 * Runs the support tool's entry point on its own thread and drives its window through the
 * ViewController. Start invokes Main and spins until a window whose content controller is a
 * ViewController appears. Clicks are sent to the main thread with InvokeOnMainThread. The tests
 * build log folders under a temporary home and check the zip on its Desktop, the path shown, the
 * button's title, and that closing ends Main's thread.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using AppKit;
using Foundation;
using MacSupportTool;
using Xunit;

namespace DYMO.Tests.MacSupportTool
{
    /// <summary>Runs the support tool from its Main, as the README's start command does.</summary>
    public class SupportToolTests
    {
        private static (Thread app, ViewController controller) Start()
        {
            // Main is given an empty argument array; it keeps running until the tool quits, which
            // the Join calls rely on.
            var app = new Thread(() => typeof(ViewController).Assembly.EntryPoint.Invoke(null, new object[] { Array.Empty<string>() }));
            app.Start();
            NSWindow window = null;
            // The window is captured inside the lambda so it can be used after the wait, which
            // gives up after 10 seconds.
            Assert.True(SpinWait.SpinUntil(() => (window = NSApplication.SharedApplication.Windows.FirstOrDefault(w => w.ContentViewController is ViewController)) != null, 10000));
            var controller = (ViewController)window.ContentViewController;
            return (app, controller);
        }

        /// <summary>
        /// Single requires the view to hold exactly one button.
        /// </summary>
        private static NSButton Button(ViewController controller) => controller.View.Subviews.OfType<NSButton>().Single();

        private static void Click(ViewController controller)
        {
            controller.InvokeOnMainThread(() => Button(controller).PerformClick(null));
        }

        [Fact]
        public void StartZipsTheLogFolderToTheDesktopThenCloses()
        {
            using var home = new TempHome();
            var logs = Path.Combine(home.Path, "Library", "DYMOConnect", "Logs");
            // A nested folder checks that files below the log folder keep their relative path, as
            // sub/b.log.
            Directory.CreateDirectory(Path.Combine(logs, "sub"));
            File.WriteAllText(Path.Combine(logs, "a.log"), "first");
            File.WriteAllText(Path.Combine(logs, "sub", "b.log"), "second");
            Directory.CreateDirectory(Path.Combine(home.Path, "Desktop"));
            var (app, controller) = Start();
            var zip = Path.Combine(home.Path, "Desktop", "dymosupport.zip");

            Click(controller);
            // The title changes to "Close" once zipping is done; the text field then shows the
            // zip's path.
            Assert.True(SpinWait.SpinUntil(() => Button(controller).Title == "Close", 10000));
            Assert.Contains(controller.View.Subviews.OfType<NSTextField>(), field => field.StringValue == zip && !field.Hidden);
            using (var archive = ZipFile.OpenRead(zip))
            {
                // Entry names are sorted, since the archive's order is not part of the check.
                Assert.Equal(new[] { "a.log", "sub/b.log" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                using var reader = new StreamReader(archive.GetEntry("sub/b.log").Open());
                Assert.Equal("second", reader.ReadToEnd());
            }

            Click(controller);
            // The second click closes the window; Join returns true once Main returns.
            Assert.True(app.Join(10000), "closing the window quits the tool");
        }

        [Fact]
        public void WithoutTheLogFolderStartIsDisabled()
        {
            using var home = new TempHome();
            var (app, controller) = Start();

            // Without the log folder the button stays disabled and keeps its "Start" title.
            Assert.False(Button(controller).Enabled);
            Assert.Equal("Start", Button(controller).Title);

            controller.InvokeOnMainThread(() => controller.View.Window.Close());
            Assert.True(app.Join(10000));
        }
    }
}
