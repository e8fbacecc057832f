// Stand-in for the label engine's printer: a printer of the printers settings file; a print writes each label's XML and image, the job's print quality (and a twin-roll job's roll) into the file's output folder.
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
        /// folder the settings file names, and the job's print quality into a -quality.txt file; a
        /// twin-roll printer's job also writes the roll it asks for (its RollSelection) into a
        /// -roll.txt file. A printer the file marks disconnected
        /// refuses the job.
        /// </summary>
        public async Task Print(IEnumerable<ILabel<ILayoutManager>> labels, PrintParameters printParameters)
        {
            var communication = (BaseLegacyPrinterCommunication)PrinterCommunication;
            await communication.RefreshPrinterConnection();
            if (!communication.IsConnected)
                throw new DYMOPrinterException($"The printer '{Name}' is not connected.");

            var list = labels.ToList();
            int copies = Math.Max(1, printParameters?.Copies ?? 1);
            var printed = printParameters?.Collate == true
                ? Enumerable.Range(0, copies).SelectMany(_ => list)
                : list.SelectMany(label => Enumerable.Repeat(label, copies));

            string outputPath = PrintersFile.Load().OutputPath;
            Directory.CreateDirectory(outputPath);
            ILabelImageRenderer renderer = FindRenderer();
            string job = $"{string.Concat(Name.Split(Path.GetInvalidFileNameChars()))}-{DateTime.Now:yyyyMMddHHmmss}-{Interlocked.Increment(ref _jobNumber):D4}";
            int index = 0;
            foreach (var label in printed)
            {
                string file = Path.Combine(outputPath, $"{job}-{++index:D3}");
                File.WriteAllText(file + ".xml", LabelFactory.ToXml(label));
                if (renderer != null)
                    File.WriteAllBytes(file + ".png", renderer.RenderPng(label, Resolution));
                UpdateAfterPrint(label, printParameters?.LabelForUpdate);
            }
            File.WriteAllText(Path.Combine(outputPath, job + "-quality.txt"), (printParameters?.PrintQuality ?? EPrintQuality.Text).ToString());
            if (PrinterCommunication is IRollSelection)
                File.WriteAllText(Path.Combine(outputPath, job + "-roll.txt"), (printParameters?.RollSelection ?? ERollSelection.AutoSelect).ToString());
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

        /// <summary>
        /// The renderer assembly's label image renderer; the assembly is added to the service
        /// locator when the application has not added it. Null when it is not there.
        /// </summary>
        private static ILabelImageRenderer FindRenderer()
        {
            if (!ServiceLocator.Instance.CreateMany<ILabelImageRenderer>().Any())
                ServiceLocator.Instance.AddAssemblyToLocator("DYMO.LabelAPI.Skia");
            return ServiceLocator.Instance.CreateMany<ILabelImageRenderer>().FirstOrDefault()?.Value;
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
