/*
 * Tests program update items and the available-updates view model. Update builds a DcdUpdateItem
 * by deserializing an XML element with the given version and download URL. The constructor sets
 * the program version from the main window view model's assembly, which validity checks and
 * LastInstalledVersion are compared with. The download test serves a single response from a local
 * HttpListener on a free port. It then polls the host's Opened file for a new line, which names
 * the file the program opened.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Misc.Updates;
using DYMO.DCDesktop.ViewModels;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// Program updates offered from an update list, downloaded from this machine and started (the
    /// help, buy, register and user guide links are in the screens tests).
    /// </summary>
    public class UpdatesAndHelpTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static IDesktopPreferenceService Preferences => DesignerHost.Service<IDesktopPreferenceService>();

        /// <summary>The program's version is set by its main window, as the Mac one does.</summary>
        public UpdatesAndHelpTests() => Preferences.SetAssemblyVersion(typeof(MainWindowViewModel).Assembly.GetName().Version);

        /// <summary>
        /// Only the version and download URL vary; the product name and message are fixed.
        /// </summary>
        private static DcdUpdateItem Update(string version, string downloadUrl)
        {
            using var reader = XmlReader.Create(new StringReader(
                $"<DYMOConnect><ProductName>Designer</ProductName><Version>{version}</Version><DownloadURL>{downloadUrl}</DownloadURL><Message><en-US>Fixes</en-US></Message></DYMOConnect>"));
            // MoveToContent skips the leading whitespace, so Deserialize starts on the DYMOConnect
            // element.
            reader.MoveToContent();
            var item = new DcdUpdateItem();
            item.Deserialize(reader);
            return item;
        }

        [Fact]
        public void OnlyAnUpdateNewerThanTheProgramIsOffered()
        {
            Assert.True(Update("99.0", "http://127.0.0.1/setup.pkg").IsValid());
            // A version equal to the program's own is rejected, so only a strictly newer one is
            // offered.
            Assert.False(Update(Preferences.AssemblyVersion.ToString(), "http://127.0.0.1/setup.pkg").IsValid());
        }

        [Fact]
        public async Task UpdatingAllDownloadsTheInstallerFromThisMachineAndStartsIt()
        {
            int port;
            // Binding to port 0 lets the system pick a free port; disposing the probe releases it
            // for the HttpListener.
            using (var probe = new TcpListener(IPAddress.Loopback, 0))
            {
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
            }
            using var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            // The server task accepts one request, answers with three bytes, and returns the path
            // that was asked for.
            var served = Task.Run(async () =>
            {
                var context = await server.GetContextAsync();
                await context.Response.OutputStream.WriteAsync(new byte[] { 1, 2, 3 });
                context.Response.Close();
                return context.Request.Url.AbsolutePath;
            });
            var update = Update("99.0", $"http://127.0.0.1:{port}/setup.pkg");
            // The file is re-read on every poll, and a missing file counts as no lines.
            string[] Opened() => File.Exists(_host.Opened) ? File.ReadAllLines(_host.Opened) : Array.Empty<string>();
            // Counting lines first means only a line added by this update ends the wait.
            int before = Opened().Length;

            new AvailableUpdatesViewModel(new[] { update }, true).UpdateAllCommand.Execute(null);

            Wait.Until(() => Opened().Length > before, 10000);
            // The requested path differs from the item's URL: the OS architecture is inserted
            // before the extension, so setup.pkg on X64 becomes /setup-X64.pkg.
            Assert.Equal($"/setup-{RuntimeInformation.OSArchitecture}.pkg", await served);
            // The last opened path is the downloaded installer; its bytes and extension match what
            // was served.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Opened().Last()));
            Assert.Equal(".pkg", Path.GetExtension(Opened().Last()));
            Assert.Equal(Preferences.AssemblyVersion, Preferences.LastInstalledVersion);
        }

        [Fact]
        public void DoNotShowAgainTurnsUpdateChecksOff()
        {
            var updates = new AvailableUpdatesViewModel(new[] { Update("99.0", "http://127.0.0.1/setup.pkg") }, true);
            try
            {
                // The finally block sets DoNotShow back, so the preference does not carry into
                // other tests; the last assertion shows that this turns checks on again.
                updates.DoNotShow = true;
                Assert.False(Preferences.CheckForUpdates);
            }
            finally
            {
                updates.DoNotShow = false;
            }
            Assert.True(Preferences.CheckForUpdates);
        }

        [Fact]
        public async Task CheckingForUpdatesIsRefusedOnAPlatformWithoutAnUpdateList()
        {
            await Assert.ThrowsAsync<NotSupportedException>(() => UpdateHelper.CheckForUpdates());
        }
    }
}
