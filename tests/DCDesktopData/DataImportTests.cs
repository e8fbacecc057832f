using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Factories;
using DYMO.DCDesktop.Interfaces;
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
    /// The user in the row selection dialog: waits for the file's rows and picks the given ones,
    /// or cancels when the file gave no rows.
    /// </summary>
    public class RowPicker : TestDialogs, IDesktopUserInteractionService
    {
        private readonly int[] _rows;

        public RowPicker(params int[] rows) => _rows = rows;

        public new Task<bool> ShowDialogWindow(BaseViewModel viewmodel, DYMOSize suggestedSize = null)
        {
            var selection = (DataSelectionViewModel)viewmodel;
            for (int i = 0; i < 100 && selection.DataTable == null; i++)
                Thread.Sleep(20);
            selection.SelectedIndices = _rows;
            return Task.FromResult(selection.DataTable != null && selection.ImportCommand.CanExecute(null));
        }

        /// <summary>Puts the picker in place of the platform dialogs of one view model.</summary>
        public T Serve<T>(T viewModel) where T : BaseViewModelWithServices
        {
            typeof(BaseViewModelWithServices).GetField("_userInteractionService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, this);
            return viewModel;
        }
    }

    /// <summary>
    /// Importing a data file into the label, viewing it, mapping its columns and printing a label
    /// per row, and printing the current label with the print settings.
    /// </summary>
    [Collection("Test collection for DYMO.Tests.DCDesktop.DesignerTests")]
    public class DataImportTests
    {
        private readonly DesignerHost _host = DesignerHost.Instance;
        private static IDataService Data => DesignerHost.Service<IDataService>();
        private static ILabelService Labels => DesignerHost.Service<ILabelService>();

        private string Csv(string name, string text)
        {
            string path = Path.Combine(_host.Home, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Imports the file through the import dialog, the user picking the rows.</summary>
        private static bool Import(string path, params int[] rows)
        {
            Console.SetIn(new StringReader(path));
            var import = new RowPicker(rows).Serve(new ImportDataViewModel { CompletionSource = new TaskCompletionSource<bool>() });
            import.ImportFromFileCommand.Execute(null);
            return import.CompletionSource.Task.Wait(3000) && import.CompletionSource.Task.Result;
        }

        private static TextLabelObjectViewModel NewLabelWithText()
        {
            Labels.LockedLayout = false;
            Labels.CurrentLabel = LabelFactory.Create(DesignerHost.Service<IConsumableService>().CurrentLabelInfo, LayoutManagerFactory.Create("DynamicLayoutManager"));
            DesignerHost.Service<ILabelObjectService>().CurrentLabelObjects.Clear();
            ApplicationCommands.Instance.AddLabelObjectCommand.Execute(typeof(ITextObject));
            return (TextLabelObjectViewModel)LabelObjectViewModelFactory.Create(DesignerHost.Service<ILabelObjectService>().CurrentLabelObjects.Single());
        }

        private string[] Printed() => Directory.Exists(Path.Combine(_host.Home, "printed")) ? Directory.GetFiles(Path.Combine(_host.Home, "printed"), "*.xml") : new string[0];

        /// <summary>Prints through the print dialog and returns the labels the printer wrote.</summary>
        private async Task<string[]> Print(PrintRegionViewModel print)
        {
            string[] before = Printed();
            await print.PrintAsync();
            return Printed().Except(before).Select(File.ReadAllText).ToArray();
        }

        [Fact]
        public void ACsvFileIsImportedWithTheChosenRowsViewedAndRecent()
        {
            string path = Csv("people.csv", "Name,City\nAnn,Oslo\nBob,Rome\nCy,Lima\n");

            Assert.True(Import(path, 0, 2));

            Assert.Equal(new[] { "Name", "City" }, Data.CurrentDataTable.Columns.Select(c => c.ColumnName));
            Assert.Equal(new[] { "Ann", "Cy" }, new ViewDataViewModel().DataTable.Rows.Select(r => r["Name"]));
            Assert.Equal(path, DesignerHost.Service<IDesktopPreferenceService>().RecentlyOpenedDataFiles.First().Filepath);
        }

        [Fact]
        public void AnExcelWorkbookIsImportedFromItsFirstSheet()
        {
            string path = Path.Combine(_host.Home, "people.xlsx");
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                void Part(string name, string xml)
                {
                    using var writer = new StreamWriter(zip.CreateEntry(name).Open());
                    writer.Write(xml);
                }
                const string rels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                Part("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Part("_rels/.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"{rels}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Part("xl/workbook.xml", $"<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"{rels}\"><sheets><sheet name=\"Guests\" sheetId=\"1\" r:id=\"r1\"/></sheets></workbook>");
                Part("xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"{rels}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Part("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                    + string.Concat(new[] { "Name", "Ann", "Bob" }.Select((v, i) => $"<row r=\"{i + 1}\"><c r=\"A{i + 1}\" t=\"inlineStr\"><is><t>{v}</t></is></c></row>"))
                    + "</sheetData></worksheet>");
            }

            Assert.True(Import(path, 1));

            Assert.Equal(new[] { "Bob" }, Data.CurrentDataTable.Rows.Select(r => r["Name"]));
        }

        [Fact]
        public void AFileThatCannotBeImportedIsReportedAndLeavesTheTable()
        {
            Assert.True(Import(Csv("kept.csv", "Name\nKept\n"), 0));
            var kept = Data.CurrentDataTable;

            Assert.False(Import(Csv("notes.txt", "Name\nAnn\n"), 0));

            Assert.Equal("Files of type '.txt' cannot be imported.", TestDialogs.Messages.Last());
            Assert.Same(kept, Data.CurrentDataTable);
        }

        [Fact]
        public async Task AMappedColumnPrintsOneLabelPerRowOrTheRangeChosen()
        {
            NewLabelWithText().MappedColumn = "Name";
            Assert.True(Import(Csv("guests.csv", "Name\nAnn\nBob\nCy\n"), 0, 1, 2));

            var print = new PrintRegionViewModel { NumCopies = 1 };
            var all = await Print(print);
            print.PrintRange = true;
            print.PrintRangeSelectedCommand.Execute(null);
            Assert.Equal("1-3", print.PrintRangeText);
            print.PrintRangeText = "2";
            var range = await Print(print);

            Assert.Equal(3, all.Length);
            Assert.All(all, label => Assert.Contains("<ColumnName>Name</ColumnName>", label));
            Assert.Single(range);
            print.PrintRangeText = "4";
            Assert.False(print.PrintCommand.CanExecute(null));
        }

        [Fact]
        public async Task EachRowIsALabelThoughNoColumnIsMappedAndTheCurrentRecordPrintsAlone()
        {
            NewLabelWithText();
            Assert.True(Import(Csv("unmapped.csv", "Name\nAnn\nBob\nCy\n"), 0, 1, 2));
            Data.CurrentRow = 1;
            var print = new PrintRegionViewModel { NumCopies = 1 };

            Assert.Equal(3, (await Print(print)).Length);
            print.PrintCurrent = true;
            Assert.Single(await Print(print));
        }

        [Fact]
        public async Task TheCurrentLabelIsPrintedWithItsCopiesCollatedOrNot()
        {
            Data.CurrentDataTable = null;
            NewLabelWithText();
            var print = new PrintRegionViewModel { NumCopies = 3, Collate = true };

            Assert.True(print.PrintCommand.CanExecute(null));
            Assert.Equal(3, (await Print(print)).Length);
        }

        [Fact]
        public void ThePrintQualityFollowsTheChoiceAndTheLabelsObjects()
        {
            NewLabelWithText();
            var print = new PrintRegionViewModel { PrintQuality = EDesktopPrintQuality.Text };
            Assert.Equal(EPrintQuality.PrintQualityGraphics, print.GetPrintQuality());

            ApplicationCommands.Instance.AddLabelObjectCommand.Execute(typeof(IBarcodeObject));
            Assert.Equal(EPrintQuality.PrintQualityBarcodeAndGraphics, print.GetPrintQuality());
            print.PrintQuality = EDesktopPrintQuality.Auto;
            Assert.Equal(EPrintQuality.PrintQualityGraphics, print.GetPrintQuality());
        }

        [Fact]
        public void ATemplateIsPreviewedInTheLightboxAndClosed()
        {
            var templates = new CreateNewLabelViewModel().TemplateSelectionVM;
            var template = templates.LabelApplications.First().Items.Cast<ILabel<ILayoutManager>>().First();
            var events = DesignerHost.Service<IDYMOEventService>();
            object shown = null, closed = null;
            bool? blurred = null;
            var tickets = (events.GetEvent<LightboxRequestedEvent>().Subscribe(r => shown = r.Content), events.GetEvent<LightboxCloseEvent>().Subscribe(c => closed = c), events.GetEvent<BlurRequestEvent>().Subscribe(b => blurred = b.IsBlurred));

            templates.PreviewLabelCommand.Execute(template);
            var preview = Assert.IsType<LabelPreviewViewModel>(shown);
            Assert.Same(template, preview.Label);
            Assert.True(blurred);
            preview.CloseCommand.Execute(null);

            Assert.Same(preview, closed);
            Assert.False(blurred);
            events.GetEvent<LightboxRequestedEvent>().Unsubscribe(tickets.Item1);
            events.GetEvent<LightboxCloseEvent>().Unsubscribe(tickets.Item2);
            events.GetEvent<BlurRequestEvent>().Unsubscribe(tickets.Item3);
        }
    }
}
