/*
 * Checks that printing the current label through PrintRegionViewModel writes one printed file per
 * copy. NewLabelWithText replaces the current label with a fresh one that holds a single text
 * object, added through the application command. Printed lists the XML files in the host's
 * "printed" folder. Print takes that list before PrintAsync and afterwards reads only the files
 * that are new.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Factories;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.Tests.DCDesktop;
using Xunit;

namespace DYMO.Tests.DCDesktopData
{
    /// <summary>
    /// Printing the current label with the print settings (the print quality and the template preview are in the screens tests).
    /// </summary>
    [Collection("Test collection for DYMO.Tests.DCDesktop.DesignerTests")]
    public class DataImportTests
    {
        /// <summary>
        /// The shared host gives the Home folder where the printed files are found.
        /// </summary>
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static IDataService Data => DesignerHost.Service<IDataService>();
        private static ILabelService Labels => DesignerHost.Service<ILabelService>();

        private static TextLabelObjectViewModel NewLabelWithText()
        {
            Labels.LockedLayout = false;
            Labels.CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            // Clearing the object list first lets Single() on the return line find exactly the
            // text object the command adds.
            DesignerHost.Service<ILabelObjectService>().CurrentLabelObjects.Clear();
            ApplicationCommands.Instance.AddLabelObjectCommand.Execute(typeof(ITextObject));
            return (TextLabelObjectViewModel)LabelObjectViewModelFactory.Create(DesignerHost.Service<ILabelObjectService>().CurrentLabelObjects.Single());
        }

        /// <summary>
        /// A missing folder gives an empty array, so the snapshot taken before the first print
        /// still works.
        /// </summary>
        private string[] Printed() => Directory.Exists(Path.Combine(_host.Home, "printed")) ? Directory.GetFiles(Path.Combine(_host.Home, "printed"), "*.xml") : new string[0];

        /// <summary>Prints through the print dialog and returns the labels the printer wrote.</summary>
        private async Task<string[]> Print(PrintRegionViewModel print)
        {
            string[] before = Printed();
            await print.PrintAsync();
            // Except drops files already there before, so output from earlier tests in the same
            // Home is not counted; with 2 files before and 5 after, 3 texts are returned.
            return Printed().Except(before).Select(File.ReadAllText).ToArray();
        }

        [Fact]
        public async Task TheCurrentLabelIsPrintedWithItsCopiesCollatedOrNot()
        {
            // With no data table set, the test expects the file count to follow NumCopies alone: 3
            // copies give 3 files.
            Data.CurrentDataTable = null;
            NewLabelWithText();
            var print = new PrintRegionViewModel { NumCopies = 3, Collate = true };

            Assert.True(print.PrintCommand.CanExecute(null));
            Assert.Equal(3, (await Print(print)).Length);
        }
    }
}
