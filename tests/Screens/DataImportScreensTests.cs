/*
 * Drives the running designer through its import page, the data selection dialog, the print
 * settings and the opening of a file that is not a label, checking the data service, the recent
 * file list and the XML job files written under the app's home. BrowseOnTheImportPage puts a path
 * on standard input, chooses Import Data, waits for the import page and clicks Browse.
 * AnswerMessage reads and dismisses the OK box that follows. UseNames installs a one-column table
 * as the current data, and OpenPrintSettings and Print open the settings and count the job files
 * one print adds. All tests share one DesignerApp and one data service, so each test that sets
 * data puts the current table back to null at its end.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.ImportDataViewControllers;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>
    /// Data files chosen on the import page, the labels of the data printed from the print
    /// settings, and a label file the designer is asked to open that is no label.
    /// </summary>
    public class DataImportScreensTests
    {
        /// <summary>
        /// The one DesignerApp instance is shared by every test, so a label, data or dialog left
        /// over by one test is what the next one starts with.
        /// </summary>
        private readonly DesignerApp _app = DesignerApp.Instance;
        /// <summary>
        /// Resolved through the service locator on each access; the tests read and set the current
        /// table and current row through it.
        /// </summary>
        private static IDataService Data => ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;

        /// <summary>
        /// Counts the XML files in the printed folder under the home, or 0 while that folder does
        /// not exist yet. Callers take the difference of two counts as the labels printed, e.g. 4
        /// files before and 5 after gives 1.
        /// </summary>
        private int Jobs() => Directory.Exists(Path.Combine(_app.Home, "printed")) ? Directory.GetFiles(Path.Combine(_app.Home, "printed"), "*.xml").Length : 0;

        /// <summary>File, Import Data chosen, then the page's Browse, the file given to the open panel.</summary>
        private static ImportDataViewController BrowseOnTheImportPage(string path)
        {
            // Set before the menu item is chosen, so the path is already waiting as the one line
            // of input when Browse asks for a file.
            Console.SetIn(new StringReader(path));
            DesignerApp.ChooseMenuItem("_importDataMenuItem");
            ImportDataViewController page = null;
            // Polls for up to 10000 ms until the main view swap shows the import page; the
            // assignment inside the lambda keeps the page that is found for the return, and the
            // assert fails if it never appears.
            Assert.True(SpinWait.SpinUntil(() => (page = DesignerApp.OnMain(() => DesignerApp.Outlet<ViewSwapController>(DesignerApp.Instance.Main, "MainViewSwap").CurrentViewController as ImportDataViewController)) != null, 10000));
            // Clicked inside OnMain like every other view access here, since AppKit views are used
            // on the main thread.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_browseFileButton").PerformClick(null));
            return page;
        }

        /// <summary>The OK message box that the designer shows, its message read and OK clicked.</summary>
        private static string AnswerMessage()
        {
            // Waits for the box, then reads its message before clicking OK in the same main-thread
            // call, so the text is taken before the box goes away.
            var box = DesignerApp.Dialog<OKMessageBoxViewController>();
            return DesignerApp.OnMain(() =>
            {
                var message = DesignerApp.Outlet<NSTextField>(box, "_messageTextField").StringValue;
                DesignerApp.Outlet<DYMOButton>(box, "_okButton").PerformClick(null);
                return message;
            });
        }

        /// <summary>A table of names, as an imported file gives it, made the current data.</summary>
        private static void UseNames(params string[] names)
        {
            // One "Name" column and one row per argument, in argument order; with no arguments the
            // table has the column and no rows.
            var table = new DataTable();
            table.Columns.Add(new DataColumn("Name"));
            foreach (var name in names)
            {
                var row = table.NewRow();
                row["Name"] = name;
                table.Rows.Add(row);
            }
            // Assigned on the main thread, as are all other changes to the app's state in these
            // tests.
            DesignerApp.OnMain(() => Data.CurrentDataTable = table);
        }

        /// <summary>The print settings opened from the design page's print button.</summary>
        private PrintSettingsRegionController OpenPrintSettings()
        {
            // Takes the print button of whatever view the main swap shows, so the design page must
            // be current when this is called.
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap").CurrentViewController, "_printButton").PrintSettingsButton.PerformClick(null));
            return DesignerApp.Dialog<PrintSettingsRegionController>();
        }

        /// <summary>The print settings' Print clicked; the labels printed once the send to printer dialog has closed.</summary>
        private int Print(PrintSettingsRegionController settings)
        {
            // Counted before the click, so the difference returned counts only the jobs from this
            // print.
            var jobs = Jobs();
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(settings, "_printButton").PerformClick(null));
            // Waits for the send to printer dialog and then for no dialog at all; the files are
            // counted only after that, so the jobs of this print are in the second count.
            DesignerApp.Dialog<SendToPrinterController>();
            DesignerApp.AssertNoDialog();
            return Jobs() - jobs;
        }

        [Fact]
        public void AnExcelWorkbookChosenOnTheImportPageGivesTheChosenRowOfItsFirstSheetAndIsRecent()
        {
            var path = Path.Combine(_app.Home, "guests.xlsx");
            // Writes a minimal Office Open XML workbook by hand: content types, the package
            // relationship to the workbook, a workbook naming one sheet, the workbook's
            // relationship to that sheet, and the sheet itself.
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // Each part is written and its stream disposed before the next CreateEntry call,
                // because a ZipArchive in Create mode allows only one entry to be open at a time.
                void Part(string name, string xml)
                {
                    using var writer = new StreamWriter(zip.CreateEntry(name).Open());
                    writer.Write(xml);
                }
                // The relationships namespace, shared by the workbook's r:id attribute and both
                // relationship types.
                const string rels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
                Part("[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Part("_rels/.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"{rels}/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Part("xl/workbook.xml", $"<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"{rels}\"><sheets><sheet name=\"Guests\" sheetId=\"1\" r:id=\"r1\"/></sheets></workbook>");
                Part("xl/_rels/workbook.xml.rels", $"<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"{rels}/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                // Row i+1 holds cell A{i+1} as an inline string, so no shared strings part is
                // needed: the header lands in row 1 and the two values in rows 2 and 3, e.g. i = 2
                // gives row r="3" and cell A3.
                Part("xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>"
                    + string.Concat(new[] { "Name", "Ann", "Bob" }.Select((v, i) => $"<row r=\"{i + 1}\"><c r=\"A{i + 1}\" t=\"inlineStr\"><is><t>{v}</t></is></c></row>"))
                    + "</sheetData></worksheet>");
            }

            BrowseOnTheImportPage(path);
            var selection = DesignerApp.Dialog<DataSelectionViewController>();
            // Two rows, not three: the first sheet row becomes the column header.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => selection.ViewModel.DataTable?.Rows.Count == 2), 10000));
            DesignerApp.OnMain(() =>
            {
                // Row 1 of the dialog's table is the second data row; its radio button chooses
                // that single row before Import is clicked.
                var table = DesignerApp.Outlet<NSTableView>(selection, "_tableView");
                ((RadioButtonTableCellView)selection.GetViewForItem(table, new NSTableColumn("Radio"), 1)).Subviews.OfType<NSButton>().Single().PerformClick(null);
                DesignerApp.Outlet<DYMOButton>(selection, "_importButton").PerformClick(null);
            });

            var main = _app.Main.ViewModel;
            // Import returns the main view to the design page; the data is checked only once it is
            // active.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => main.ActiveViewModel == main.LabelDesignVM), 10000));
            // Only the chosen second row is imported.
            Assert.Equal(new[] { "Bob" }, Data.CurrentDataTable.Rows.Select(r => r["Name"]));
            // The imported file heads the recently opened data files.
            Assert.Equal(path, ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.RecentlyOpenedDataFiles.First().Filepath);
            DesignerApp.OnMain(() => Data.CurrentDataTable = null);
        }

        [Fact]
        public void SelectAllOnTheDataSelectionChecksEveryRowForImportAndUncheckingItClearsThem()
        {
            var path = Path.Combine(_app.Home, "three.csv");
            // A header line and three data rows, one per line.
            File.WriteAllText(path, "Name\nAnn\nBob\nCid\n");
            BrowseOnTheImportPage(path);
            var selection = DesignerApp.Dialog<DataSelectionViewController>();
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => selection.ViewModel.DataTable?.Rows.Count == 3), 10000));
            DesignerApp.OnMain(() =>
            {
                var selectAll = DesignerApp.Outlet<DYMOCheckBox>(selection, "_selectAllCheckBox");
                var import = DesignerApp.Outlet<DYMOButton>(selection, "_importButton");
                // The check box is clicked through the one NSButton inside it.
                void Click() => selectAll.Subviews.OfType<NSButton>().Single().PerformClick(null);
                // Three clicks: on selects every row and enables Import, off clears them and
                // disables it, and on again leaves all three rows for the import.
                Click();
                Assert.True(selectAll.IsChecked);
                Assert.True(import.Enabled);
                Click();
                Assert.False(import.Enabled);
                Click();
                import.PerformClick(null);
            });

            var main = _app.Main.ViewModel;
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => main.ActiveViewModel == main.LabelDesignVM), 10000));
            // All three rows are imported, in file order.
            Assert.Equal(new[] { "Ann", "Bob", "Cid" }, Data.CurrentDataTable.Rows.Select(r => r["Name"]));
            DesignerApp.OnMain(() => Data.CurrentDataTable = null);
        }

        [Fact]
        public void AFileOfAnotherTypeChosenOnTheImportPageIsReportedAndLeavesTheData()
        {
            // A table is installed first, and the same object must still be current after the
            // rejected file.
            UseNames("Kept");
            var kept = Data.CurrentDataTable;
            var path = Path.Combine(_app.Home, "notes.txt");
            File.WriteAllText(path, "Name\nAnn\n");

            var page = BrowseOnTheImportPage(path);
            // A .txt file is refused with the import page's invalid format message and no
            // selection dialog.
            Assert.Equal(ImportDataLoc.InvalidFormat, AnswerMessage());
            DesignerApp.AssertNoDialog();
            // Assert.Same checks the very table object, so even a replaced table with equal
            // contents would fail.
            Assert.Same(kept, Data.CurrentDataTable);
            // Cancel on the import page brings the design page back, which the wait below checks.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            var main = _app.Main.ViewModel;
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => main.ActiveViewModel == main.LabelDesignVM), 10000));
            DesignerApp.OnMain(() => Data.CurrentDataTable = null);
        }

        [Fact]
        public void TheCurrentRecordChosenInThePrintSettingsIsPrintedAlone()
        {
            UseNames("Ann", "Bob", "Cy");
            // Row index 1 is the second of the three records.
            DesignerApp.OnMain(() => Data.CurrentRow = 1);
            var settings = OpenPrintSettings();

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMORadioButton>(settings, "_currentRangeRadio").PerformClick(null));
            // Only the current record is printed, so the job count rises by exactly one.
            Assert.Equal(1, Print(settings));
            DesignerApp.OnMain(() => Data.CurrentDataTable = null);
        }

        [Fact]
        public void ARangeTypedInThePrintSettingsPrintsThoseLabelsAndOneBeyondTheDataIsRefused()
        {
            UseNames("Ann", "Bob", "Cy");
            var settings = OpenPrintSettings();
            var range = DesignerApp.Outlet<DYMOTextField>(settings, "_customRangeTextField");
            // StringValue is set and DidChange is called by hand, because assigning StringValue
            // alone does not go through the change notification that typing sends.
            void Type(string text) => DesignerApp.OnMain(() =>
            {
                range.StringValue = text;
                range.DidChange(null);
            });

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMORadioButton>(settings, "_customRangeRadio").PerformClick(null));
            // Choosing a custom range fills in the whole data, 1 to 3 for three rows.
            Assert.Equal("1-3", range.StringValue);
            // A label beyond the data's rows is shown as an error, and Print does nothing.
            Type("4");
            // Label 4 lies beyond the three rows, so the range error label is shown.
            Assert.False(DesignerApp.Outlet<NSTextField>(settings, "_printRangeHasErrors").Hidden);
            var jobs = Jobs();
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(settings, "_printButton").PerformClick(null));
            // After Print is clicked the same settings dialog is still the one open, and the job
            // count is unchanged.
            Assert.Same(settings, DesignerApp.Dialog<PrintSettingsRegionController>());
            Assert.Equal(jobs, Jobs());
            Type("2");
            // With "2" typed, one label is printed and the dialog closes.
            Assert.Equal(1, Print(settings));
            DesignerApp.OnMain(() => Data.CurrentDataTable = null);
        }

        [Fact]
        public void ALabelFileOpenedThatIsNoLabelShowsItsMessage()
        {
            var path = Path.Combine(_app.Home, "invalid.dymo");
            // Text that is no label, under a label file name.
            File.WriteAllText(path, "not a label");

            // As AppKit hands the application a file opened in the Finder.
            DesignerApp.OnMain(() => NSApplication.SharedApplication.Delegate.OpenFile(NSApplication.SharedApplication, path));
            // A label changed by an earlier test is not saved when the designer asks.
            NSViewController shown = null;
            // Either the prompt about an unsaved label or the error box may come first, so the
            // wait accepts both and keeps whichever is shown.
            Assert.True(SpinWait.SpinUntil(() => (shown = DesignerApp.OnMain(() => NSApplication.SharedApplication.ModalWindow?.ContentViewController)) is YesNoCancelMessageBoxViewController or OKMessageBoxViewController, 10000));
            // No is answered to the save prompt, and the error box is read after it.
            if (shown is YesNoCancelMessageBoxViewController prompt)
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(prompt, "_noButton").PerformClick(null));
            // The message is the invalid file text, a newline, then the full path.
            Assert.Equal(DesktopLoc.InvalidFile + Environment.NewLine + path, AnswerMessage());
            DesignerApp.AssertNoDialog();
        }
    }
}
