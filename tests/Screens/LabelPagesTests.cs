/*
 * Drives the new-label and open-label pages and the save and print flows of the running designer
 * through their controls, then checks the label services and the design page they leave behind.
 * Each page test opens its page with a main-window command through ShowPage and acts on controls
 * looked up by name. Each page test that returns to the design page ends in
 * AssertBackOnTheDesignPage, which waits for the expected label and makes the design view model
 * active again, so the shared DesignerApp instance is ready for the next test. Collection views
 * are read through Items, which flattens all their sections into index paths paired with items.
 * Answers to the open and save panels are supplied as console input.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The new label and open label pages, opened by the main window's commands.</summary>
    public class LabelPagesTests
    {
        /// <summary>
        /// One DesignerApp.Instance is used by every test, so state left by one test (current
        /// label, recents, active view model) carries into the next.
        /// </summary>
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>
        /// Read anew on each access, because the controller the swap view shows changes as pages
        /// open and close.
        /// </summary>
        private ViewSwapController MainViewSwap => DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap");

        [Fact]
        public void NewLabelPageChoosesThePaperOfTheNewLabel()
        {
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            // Single fails the test at once if the page has no paper region or more than one.
            var paperRegion = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PaperRegionViewController>().Single());
            // Controls are fetched by name string, so renaming the named member in a controller
            // breaks these lookups at run time, not at compile time.
            var papers = DesignerApp.Outlet<NSCollectionView>(paperRegion, "_labelCollectionView");
            var paperButton = DesignerApp.Outlet<PaperSelectionButton>(paperRegion, "_paperSelectionButton");
            // The view model's CurrentLabelInfo is what the clicked paper must first differ from
            // and then match.
            var viewModel = page.ViewModel.PaperRegionVM;

            // The user clicks a paper of one size that is not the current one.
            var chosen = DesignerApp.OnMain(() =>
            {
                // Only single-label items whose SKU differs from the current one qualify, so the
                // click must change the selection. For example, with current SKU X and items
                // [multi, X, Y], the Y item is picked. First throws if no item qualifies.
                var (path, item) = Items(papers).First(i => i.Item2 is MultipleLabelCollectionViewItem paper
                    && !paper.Wrapper.ContainsMoreThanOneLabelInfo && paper.Wrapper.DisplayedLabelInfo.SKU != viewModel.CurrentLabelInfo.SKU);
                DesignerApp.Click(papers, path);
                // Returned from the delegate so the expected label info is usable outside the
                // OnMain block.
                return ((MultipleLabelCollectionViewItem)item).Wrapper.DisplayedLabelInfo;
            });
            // Both the view model and the paper button must follow the click.
            Assert.Equal(chosen.SKU, viewModel.CurrentLabelInfo.SKU);
            Assert.Equal(chosen.SKU, paperButton.CurrentLabelInfo.SKU);

            // A paper the view model chooses reaches the page's button.
            var other = viewModel.Papers.Select(p => p.DisplayedLabelInfo).First(p => p.SKU != chosen.SKU);
            // This is the reverse direction of the click above: a change in the model must reach
            // the button.
            DesignerApp.OnMain(() => viewModel.CurrentLabelInfo = other);
            Assert.Equal(other.SKU, paperButton.CurrentLabelInfo.SKU);

            // The create action is expected to use the paper set last on the view model, not the
            // one clicked.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_createButton").PerformClick(null));
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            // Passes once the current label's SKU equals the one set through the view model.
            AssertBackOnTheDesignPage(() => labels.CurrentLabel.LabelInfo.SKU == other.SKU);
        }

        [Fact]
        public void OpenLabelPageOpensARecentLabel()
        {
            // Written under _app.Home, the same directory the save tests count files in.
            var path = Path.Combine(_app.Home, "Recent label.dymo");
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            // The save returns a task, and its Result is the path it saved to, which must equal
            // the one asked for.
            var save = DesignerApp.OnMain(() => ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value.SaveCurrentDesktopLabel(path));
            Assert.Equal(path, save.Result);
            // Adding the saved file to the recents is what makes it appear in the open page's
            // collection view.
            ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.AddLabelToRecent(new FavoriteLabelWrapper(path));
            // Kept so that the test can tell when opening has replaced the current label.
            var before = labels.CurrentLabel;

            var page = _app.ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            var recents = DesignerApp.Outlet<NSCollectionView>(page, "_labelCollectionView");
            DesignerApp.OnMain(() =>
            {
                // Single requires the path to be listed exactly once, and the cast requires every
                // item to be a FavoriteLabelCollectionViewItem.
                var (place, _) = Items(recents).Single(i => ((FavoriteLabelCollectionViewItem)i.Item2).FavoriteLabelWrapper.Item == path);
                DesignerApp.Click(recents, place);
            });
            // The click must have selected the label in the view model before Open is pressed.
            Assert.Equal(path, page.ViewModel.SelectedLabel.Item);

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_openButton").PerformClick(null));
            // The title check shows that the file itself was loaded, not just some other label.
            AssertBackOnTheDesignPage(() => labels.CurrentLabel != before && _app.Main.ViewModel.CurrentLabelTitle.Contains("Recent label"));
        }

        [Fact]
        public void OpenLabelPagesBrowseOpensTheLabelChosenInTheOpenPanel()
        {
            var path = Path.Combine(_app.Home, "Browsed label.dymo");
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            // Wait blocks until the save finishes, so the file exists before the browse step looks
            // for it.
            DesignerApp.OnMain(() => ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value.SaveCurrentDesktopLabel(path)).Wait();
            var before = labels.CurrentLabel;
            // Console input holds the path that the browse step is expected to open. The title
            // check at the end shows which file was loaded.
            Console.SetIn(new StringReader(path));

            var page = _app.ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            // Browse alone must load the file: no Open button is clicked after it.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_browseButton").PerformClick(null));
            AssertBackOnTheDesignPage(() => labels.CurrentLabel != before && _app.Main.ViewModel.CurrentLabelTitle.Contains("Browsed label"));
        }

        [Fact]
        public void TheStarOfARecentLabelListsItInTheFavorites()
        {
            var path = Path.Combine(_app.Home, "Starred label.dymo");
            DesignerApp.OnMain(() => ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value.SaveCurrentDesktopLabel(path)).Wait();
            // The saved file is added to the recents so that it is listed when the open page
            // shows.
            ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.AddLabelToRecent(new FavoriteLabelWrapper(path));

            var page = _app.ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            var labels = DesignerApp.Outlet<NSCollectionView>(page, "_labelCollectionView");
            // Re-reads the collection view on each call, so it sees the items as they are after
            // each step. It returns null when the label is not listed.
            FavoriteLabelCollectionViewItem Listed() => Items(labels).Select(i => (FavoriteLabelCollectionViewItem)i.Item2).SingleOrDefault(i => i.FavoriteLabelWrapper.Item == path);
            // The star button on the label's item marks it as a favorite.
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(Listed(), "_favoriteButton").PerformClick(null));
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_favoritesButton").PerformClick(null));
            // Categories[1] must be the category that the favorites button selected.
            Assert.Same(page.ViewModel.Categories[1], page.ViewModel.SelectedCategory);
            // Once starred, the label must be listed in the favorites view.
            Assert.NotNull(DesignerApp.OnMain(Listed));

            // Cancel closes the page without loading a label, so the load check is simply true.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            AssertBackOnTheDesignPage(() => true);
        }

        [Fact]
        public void ARecentLabelSelectedStarredAndUnstarredInTheFavoritesLeavesThemWithoutIt()
        {
            // The label is third of the recent labels, past the one or two favorites.
            var path = Path.Combine(_app.Home, "Unstarred label.dymo");
            // Each extra name appends to path, for example "Unstarred label.dymo.2.dymo". The
            // label under test, path, is saved and added first.
            foreach (var label in new[] { path, path + ".2.dymo", path + ".3.dymo" })
            {
                // Each save is awaited, so every file exists before it is added to the recents.
                DesignerApp.OnMain(() => ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value.SaveCurrentDesktopLabel(label)).Wait();
                ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.AddLabelToRecent(new FavoriteLabelWrapper(label));
            }

            var page = _app.ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            var labels = DesignerApp.Outlet<NSCollectionView>(page, "_labelCollectionView");
            (NSIndexPath, FavoriteLabelCollectionViewItem) Listed() => Items(labels).Select(i => (i.Item1, (FavoriteLabelCollectionViewItem)i.Item2)).SingleOrDefault(i => i.Item2.FavoriteLabelWrapper.Item == path);
            // The label clicked, then its star; the favorites shown, and its star clicked again.
            DesignerApp.OnMain(() => DesignerApp.Click(labels, Listed().Item1));
            // Listed is called again for each step, because the clicks before it can change the
            // items.
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(Listed().Item2, "_favoriteButton").PerformClick(null));
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_favoritesButton").PerformClick(null));
            // With the favorites shown, the second star click takes the label out of them.
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(Listed().Item2, "_favoriteButton").PerformClick(null));
            // A null item means the label is no longer listed in the favorites.
            Assert.Null(DesignerApp.OnMain(Listed).Item2);

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            // Cancel loads no label, so only the return to the design page is checked.
            AssertBackOnTheDesignPage(() => true);
        }

        [Fact]
        public void TwoCopiesChosenInThePrintSettingsArePrintedBehindTheSendToPrinterDialog()
        {
            // Print jobs are counted as .xml files in Home/printed.
            var printed = Path.Combine(_app.Home, "printed");
            // Gives 0 when the folder does not exist yet, so a first run compares against a count
            // of 0.
            int Jobs() => Directory.Exists(printed) ? Directory.GetFiles(printed, "*.xml").Length : 0;
            var jobs = Jobs();
            // The settings button belongs to the PrintButton of the page the main swap shows, so
            // the design page must be current.
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(MainViewSwap.CurrentViewController, "_printButton").PrintSettingsButton.PerformClick(null));
            var settings = DesignerApp.Dialog<PrintSettingsRegionController>();

            DesignerApp.OnMain(() =>
            {
                // The copies stepper's buttons: minus, then plus.
                DesignerApp.Outlet<IntegerUpDown>(settings, "_copiesStepper").Subviews.OfType<DYMOButton>().Last().PerformClick(null);
                // The copies must start at 1, so a single plus click gives 2.
                Assert.Equal(2, settings.ViewModel.NumCopies);
                DesignerApp.Outlet<DYMOButton>(settings, "_printButton").PerformClick(null);
            });
            // The send-to-printer dialog must appear once the settings dialog has printed.
            DesignerApp.Dialog<SendToPrinterController>();
            // That dialog then has to close without user input.
            DesignerApp.AssertNoDialog();
            // One .xml file is expected per copy, so two copies add 2 to the count taken before.
            Assert.Equal(jobs + 2, Jobs());
        }

        [Fact]
        public void SaveOnANewLabelSavesItAsTheDymoFileNamedInTheSavePanelAndThenToThatFile()
        {
            // The name has no extension: the check below expects the panel to add ".dymo".
            var path = Path.Combine(_app.Home, "Saved label");
            // A new, changed label has no file yet, so Save has to ask for a name.
            NewChangedLabel();
            Console.SetIn(new StringReader(path));
            ClickSave();
            // The save panel gives the name the label's extension.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(path + ".dymo"), 10000));
            // SpinUntil polls for up to 10 seconds, and each poll reads the title inside OnMain.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => _app.Main.ViewModel.CurrentLabelTitle.Contains("Saved label")), 10000));

            // Saved again, changed, it goes to the same file without a panel (one would cancel at the end of input).
            var length = new FileInfo(path + ".dymo").Length;
            // The added text object changes the label, so Save is enabled again and the file has
            // more to hold.
            DesignerApp.OnMain(AddText);
            ClickSave();
            // A longer file shows that the second save wrote to the same path.
            Assert.True(SpinWait.SpinUntil(() => new FileInfo(path + ".dymo").Length > length, 10000));
        }

        [Fact]
        public void ASavePanelCancelledLeavesTheLabelUnsavedAndChanged()
        {
            NewChangedLabel();
            var main = _app.Main.ViewModel;
            var title = main.CurrentLabelTitle;
            // The file count in Home shows whether the cancelled save wrote anything.
            var files = Directory.GetFiles(_app.Home).Length;
            // The panel reads an empty line, which this test expects to cancel the save.
            Console.SetIn(new StringReader("\n"));

            ClickSave();
            // Peek returns -1 once the panel has consumed all of the input.
            Assert.Equal(-1, Console.In.Peek());
            Assert.Equal(title, main.CurrentLabelTitle);
            Assert.Equal(files, Directory.GetFiles(_app.Home).Length);
            // Save is still available, so the label is still marked as changed.
            Assert.True(DesignerApp.OnMain(() => main.SaveCommand.CanExecute(null)));
        }

        /// <summary>A new label from the new label page, changed by a text object added to it: it has no file yet.</summary>
        private void NewChangedLabel()
        {
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            // Kept so that the new label can be told apart from the one it replaces.
            var before = labels.CurrentLabel;
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_createButton").PerformClick(null));
            AssertBackOnTheDesignPage(() => labels.CurrentLabel != before);
            // The text object marks the new label as changed, which enables Save.
            DesignerApp.OnMain(AddText);
        }

        /// <summary>Adds a text object as the design page's add list does.</summary>
        private void AddText()
        {
            var actions = _app.Main.ViewModel.LabelDesignVM.ActionBarViewModel;
            // Selecting an entry in the action bar's list adds that object. First throws if no
            // entry has the type ITextObject.
            actions.SelectedLabelObject = actions.LabelObjects.First(c => c.LabelObjectType == typeof(ITextObject));
        }

        /// <summary>The toolbar's Save clicked, once the changed label has enabled it.</summary>
        private void ClickSave()
        {
            var save = DesignerApp.Outlet<TopPanelButtonControl>(_app.Main, "_saveButton");
            // Waits up to 10 seconds for the button to become enabled, and fails the test if it
            // does not.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => save.Enabled), 10000));
            DesignerApp.OnMain(() =>
            {
                // MouseEntered comes before MouseUp, as it does for a real pointer pressed over
                // the button.
                save.MouseEntered(null);
                save.MouseUp(null);
            });
        }

        /// <summary>
        /// The page closed, the design page is shown again with the label the page gave. Creating or
        /// opening a label replaces the design view model after the page has restored the old one as
        /// active, so the current one is made active again for the tests that follow.
        /// </summary>
        private void AssertBackOnTheDesignPage(Func<bool> labelLoaded)
        {
            // labelLoaded is run inside OnMain on each poll, for up to 10 seconds.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(labelLoaded), 10000));
            Assert.IsType<LabelDesignViewController>(MainViewSwap.CurrentViewController);
            var main = _app.Main.ViewModel;
            Assert.IsType<LabelDesignRegionViewModel>(main.ActiveViewModel);
            DesignerApp.OnMain(() =>
            {
                // Setting null first makes the assignment of LabelDesignVM a real change, even
                // when it is already the active view model.
                main.ActiveViewModel = null;
                main.ActiveViewModel = main.LabelDesignVM;
            });
        }

        /// <summary>The collection view's items, as it shows them, with their places.</summary>
        private static (NSIndexPath, NSCollectionViewItem)[] Items(NSCollectionView view) =>
            Enumerable.Range(0, (int)view.NumberOfSections)
                .SelectMany(s => Enumerable.Range(0, (int)view.GetNumberOfItems(s)).Select(i => NSIndexPath.Create(s, i)))
                .Select(p => (p, view.GetItem(p))).ToArray();
    }
}
