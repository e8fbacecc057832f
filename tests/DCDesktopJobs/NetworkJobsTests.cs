/*
 * Drives the status window of the printer named "Wireless" through joining and then leaving a
 * Wi-Fi network. Each step is checked both in the view models and in the saved printers file.
 * Configure opens the network pane through the status command and reads it back from
 * SecondaryContent. Scanning, connecting and disconnecting finish later, so each result is polled
 * with Wait.Until. Saved reloads the printers file on every call, so each poll sees the latest
 * write.
 */
using System.Linq;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using DYMO.LabelAPI.Printers;
using Xunit;

namespace DYMO.Tests.DCDesktopJobs
{
    /// <summary>
    /// A LabelWriter Wireless on USB configured from its status window: Wi-Fi network joined, and
    /// left.
    /// </summary>
    public class NetworkJobsTests
    {
        /// <summary>
        /// Single throws unless exactly one saved printer has this name.
        /// </summary>
        private static PrinterEntry Saved() => PrintersFile.Load().Printers.Single(p => p.Name == "Wireless");

        private static NetworkConfigurationViewModel Configure(PrinterStatusViewModel status)
        {
            // The assertion stops the test before the command runs if the status window does not
            // allow network configuration.
            Assert.True(status.IsNetworkConfigureEnabled);
            status.ConfigureNetworkCommand.Execute(null);
            return (NetworkConfigurationViewModel)status.SecondaryContent;
        }

        [Fact]
        public void AWiFiNetworkIsJoinedAndLeft()
        {
            var status = new PrinterStatusViewModel(PrinterBench.Printer("Wireless"));
            var wifi = (WiFiConfigurationViewModel)Configure(status).ActiveViewModel;
            // The pane scans in the background, so the network list is read only after
            // initializing has ended and the list is set.
            Wait.Until(() => !wifi.IsInitializing && wifi.WiFiNetworks != null);

            // An enterprise network scanned with TKIP gets a cipher that its security offers.
            wifi.NetworkClickedCommand.Execute(wifi.WiFiNetworks.Single(n => n.Ssid == "Lab"));
            Assert.Contains(wifi.ConfigureNetworkInfoViewModel.Cipher, wifi.ConfigureNetworkInfoViewModel.Ciphers);
            wifi.NetworkClickedCommand.Execute(wifi.WiFiNetworks.Single(n => n.Ssid == "Guest"));
            Assert.True(wifi.ConnectCommand.CanExecute(null));
            wifi.ConnectCommand.Execute(null);
            // The ?. covers an entry with no Wi-Fi yet. The wait also requires that connecting has
            // ended, so HasConnectionError is read after the attempt is over.
            Wait.Until(() => Saved().WiFi?.SSID == "Guest" && !wifi.IsConnecting);
            Assert.False(wifi.HasConnectionError);
            wifi.CancelCommand.Execute(null);
            // Cancelling closes the pane; the status window must also report the connection before
            // the disconnect starts.
            Wait.Until(() => status.SecondaryContent == null && status.ConnectedToNetwork);

            status.DisconnectFromNetworkCommand.Execute(null);
            Wait.Until(() => status.SecondaryContent is DisconnectNetworkViewModel);
            var disconnect = (DisconnectNetworkViewModel)status.SecondaryContent;
            Assert.Equal("Guest", disconnect.Title);
            Assert.True(disconnect.NoCommand.CanExecute(null)); // the pane shows both buttons
            disconnect.YesCommand.Execute(null);

            // Leaving is confirmed in the saved file first, then in the window's state.
            Wait.Until(() => Saved().WiFi == null);
            Wait.Until(() => status.SecondaryContent == null && !status.ConnectedToNetwork);
        }
    }
}
