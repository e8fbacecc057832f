// Stand-in for the label engine's printer: a printer of the printers settings file; a print writes each label's XML and image into the file's output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Printers
{
    public class Printer : IPrinter
    {
        #region fields

        private static int _jobNumber;

        #endregion

        #region constructors

        public Printer(PrinterEntry entry)
        {
            PrinterCommunication = CreateCommunication(entry);
        }

        #endregion

        #region properties

        /// <summary>
        /// The printer's entry as last read from the settings file.
        /// </summary>
        private PrinterEntry Entry => ((BaseLegacyPrinterCommunication)PrinterCommunication).Entry;

        public string Name => Entry.Name;

        public string DriverName => Entry.DriverName ?? Entry.Name;

        public EPrinterFamily PrinterFamily => Entry.Family;

        public Resolution Resolution => new Resolution(Entry.Dpi);

        public float MinimumLabelLength => Entry.MinimumLabelLength;

        public bool IsBatteryAvailable => Entry.Battery != null;

        public IPrinterCommunication PrinterCommunication { get; }

        #endregion

        #region methods

        public bool IsAutoCutterSupported() => Entry.AutoCutter;

        public Task ActivateCurrentPrinter(bool activate) => Task.CompletedTask;

        public Task DeactivateCurrentPrinter() => Task.CompletedTask;

        /// <summary>
        /// Writes each printed label, copies included, as an .xml and a .png file into the output
        /// folder the settings file names. A disconnected printer refuses the job.
        /// </summary>
        public Task Print(IEnumerable<ILabel<ILayoutManager>> labels, PrintParameters printParameters)
        {
            if (!((IPrinterInfo)PrinterCommunication).IsConnected)
                throw new DYMOPrinterException($"The printer '{Name}' is not connected.");

            var list = labels.ToList();
            int copies = Math.Max(1, printParameters?.Copies ?? 1);
            var printed = printParameters?.Collate == true
                ? Enumerable.Range(0, copies).SelectMany(_ => list)
                : list.SelectMany(label => Enumerable.Repeat(label, copies));

            string outputPath = PrintersFile.Load().OutputPath;
            Directory.CreateDirectory(outputPath);
            var renderer = ServiceLocator.Instance.CreateMany<ILabelImageRenderer>().FirstOrDefault()?.Value;
            string job = $"{Interlocked.Increment(ref _jobNumber):D4}";
            int index = 0;
            foreach (var label in printed)
            {
                string file = Path.Combine(outputPath, $"{string.Concat(Name.Split(Path.GetInvalidFileNameChars()))}-{DateTime.Now:yyyyMMddHHmmss}-{job}-{++index:D3}");
                File.WriteAllText(file + ".xml", LabelFactory.ToXml(label));
                if (renderer != null)
                    File.WriteAllBytes(file + ".png", renderer.RenderPng(label, Resolution));
                UpdateAfterPrint(label, printParameters?.LabelForUpdate);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Moves on the objects (counters) of the printed label, and of the label the caller keeps
        /// for update, once per printed label.
        /// </summary>
        private static void UpdateAfterPrint(ILabel<ILayoutManager> printed, ILabel<ILayoutManager> labelForUpdate)
        {
            var labels = labelForUpdate == null || labelForUpdate == printed ? new[] { printed } : new[] { printed, labelForUpdate };
            foreach (var update in labels.SelectMany(l => l.LayoutManager.LabelObjects.OfType<IUpdateAfterPrint>()))
                update.UpdateAfterPrint();
        }

        private static BaseLegacyPrinterCommunication CreateCommunication(PrinterEntry entry)
        {
            switch (entry.Model)
            {
                case "LabelWriterTwinTurbo":
                    return new LabelWriter550TwinTurboPrinterCommunication(entry);
                case "LabelWriterWireless":
                    return new LabelWriterWirelessPrinterCommunication(entry);
                case "LabelManager":
                    return new LabelManagerPrinterCommunication(entry);
                default:
                    return new LabelWriterPrinterCommunication(entry);
            }
        }

        #endregion
    }
}
