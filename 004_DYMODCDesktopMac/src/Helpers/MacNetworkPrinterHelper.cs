/*
 * Lists the printers installed in macOS and adds a print queue for a discovered network printer.
 * It runs the system makequeues tool with a PPD file chosen from the printer model, a queue name,
 * and a dnssd device URI built from the printer's display name. Success means the tool exited with
 * code 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using AppKit;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.LabelAPI.Helpers;
using Foundation;

namespace DYMO.DCDesktop.Mac.Helpers
{
	[DYMOExport(typeof(INetworkPrinterHelper), false)]
	public class MacNetworkPrinterHelper : INetworkPrinterHelper
	{
		public IEnumerable<string> GetInstalledPrinterNames()
		{
			return NSPrinter.PrinterNames;
		}

		/// <summary>
		/// Returns true only when makequeues exits with 0. Each call takes at least three seconds
		/// because it also waits on a fixed delay.
		/// </summary>
		public async Task<bool> AddPrinterFromHost(DiscoveredNetworkPrinter printer, string optionalName = null)
		{
			int exitCode = 0;
			ProcessStartInfo startInfo;

			try
			{
				string printerName = optionalName;

				// A null or empty optionalName falls back to the display name for the queue name.
				// The URI below always uses the display name.
				if (String.IsNullOrEmpty(printerName))
				{ 
					printerName = printer.DisplayName;
				}
								
				startInfo = new ProcessStartInfo("/System/Library/SystemConfiguration/PrinterNotifications.bundle/Contents/MacOS/makequeues");
				startInfo.ArgumentList.Add("-d");
				// An unknown model throws ArgumentException here, before any process starts, and
				// the catch below turns it into false.
				startInfo.ArgumentList.Add(GetPPDPathForPrinter(printer));
				startInfo.ArgumentList.Add("-q");
				startInfo.ArgumentList.Add(printerName);
				startInfo.ArgumentList.Add("-v");
				startInfo.ArgumentList.Add(string.Format("dnssd://{0}._pdl-datastream._tcp.local./?bidi", Uri.EscapeUriString(printer.DisplayName)));

				// Run the actual installation off the UI thread
				Task installTask = Task.Run(() =>
				{
					var makeQueueProcess = Process.Start(startInfo);
					makeQueueProcess.WaitForExit();
					// The lambda captures exitCode, and it is read only after WhenAll has
					// finished.
					exitCode = makeQueueProcess.ExitCode;
				});

				// Increase the probability that we won't have transient cannot connect states
				Task delayTask = Task.Delay(3000);

				await Task.WhenAll(installTask, delayTask);
			}
			catch (ArgumentException ex)
			{
				// Only ArgumentException is handled here. Other failures, such as one from
				// Process.Start inside the task, reach the caller through the await.
				DYMOLog.Error(ex);
				exitCode = 1;
			}

			return exitCode == 0;
		}

		string GetPPDPathForPrinter(DiscoveredNetworkPrinter printer)
		{
			string ppdFile;
			switch(printer.Model)
			{
				case "LabelManager Wireless PnP":
					ppdFile = "lmpnpw.ppd.gz";
					break;
				case "LabelWriter Wireless":
					ppdFile = "lww.ppd.gz";
					break;
				case "LabelWriter 550 Turbo":
					ppdFile = "lw550.ppd.gz";
					break;
				case "LabelWriter 550 Twin Turbo":
					ppdFile = "lw550tt.ppd.gz";
					break;
				case "LabelWriter 5XL":
					ppdFile = "lw5xl.ppd.gz";
					break;
				case "LabelWriter 550 Pro":
					ppdFile = "lw550p.ppd.gz";
					break;
				case "LabelWriter 550 Twin Pro":
					ppdFile = "lw550tp.ppd.gz";
					break;
				case "LabelWriter 5XL Pro":
					ppdFile = "lw5xlp.ppd.gz";
					break;
				default:
					throw new ArgumentException("Unknown printer model");
			}

			return String.Format("/Library/Printers/PPDs/Contents/Resources/{0}", ppdFile);
		}
	}
}
