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
using Foundation;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The new label and open label pages, opened by the main window's commands.</summary>
    public class LabelPagesTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        private ViewSwapController MainViewSwap => DesignerApp.Outlet<ViewSwapController>(_app.Main, "MainViewSwap");

        [Fact]
        public void NewLabelPageChoosesThePaperOfTheNewLabel()
        {
            var page = ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            var paperRegion = DesignerApp.OnMain(() => page.ChildViewControllers.OfType<PaperRegionViewController>().Single());
            var papers = DesignerApp.Outlet<NSCollectionView>(paperRegion, "_labelCollectionView");
            var paperButton = DesignerApp.Outlet<PaperSelectionButton>(paperRegion, "_paperSelectionButton");
            var viewModel = page.ViewModel.PaperRegionVM;

            // The user clicks a paper of one size that is not the current one.
            var chosen = DesignerApp.OnMain(() =>
            {
                var (path, item) = Items(papers).First(i => i.Item2 is MultipleLabelCollectionViewItem paper
                    && !paper.Wrapper.ContainsMoreThanOneLabelInfo && paper.Wrapper.DisplayedLabelInfo.SKU != viewModel.CurrentLabelInfo.SKU);
                Click(papers, path);
                return ((MultipleLabelCollectionViewItem)item).Wrapper.DisplayedLabelInfo;
            });
            Assert.Equal(chosen.SKU, viewModel.CurrentLabelInfo.SKU);
            Assert.Equal(chosen.SKU, paperButton.CurrentLabelInfo.SKU);

            // A paper the view model chooses reaches the page's button.
            var other = viewModel.Papers.Select(p => p.DisplayedLabelInfo).First(p => p.SKU != chosen.SKU);
            DesignerApp.OnMain(() => viewModel.CurrentLabelInfo = other);
            Assert.Equal(other.SKU, paperButton.CurrentLabelInfo.SKU);

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_createButton").PerformClick(null));
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            AssertBackOnTheDesignPage(() => labels.CurrentLabel.LabelInfo.SKU == other.SKU);
        }

        [Fact]
        public void OpenLabelPageOpensARecentLabel()
        {
            var path = Path.Combine(_app.Home, "Recent label.dymo");
            var labels = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
            var save = DesignerApp.OnMain(() => ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value.SaveCurrentDesktopLabel(path));
            Assert.Equal(path, save.Result);
            ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.AddLabelToRecent(new FavoriteLabelWrapper(path));
            var before = labels.CurrentLabel;

            var page = ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            var recents = DesignerApp.Outlet<NSCollectionView>(page, "_labelCollectionView");
            DesignerApp.OnMain(() =>
            {
                var (place, _) = Items(recents).Single(i => ((FavoriteLabelCollectionViewItem)i.Item2).FavoriteLabelWrapper.Item == path);
                Click(recents, place);
            });
            Assert.Equal(path, page.ViewModel.SelectedLabel.Item);

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_openButton").PerformClick(null));
            AssertBackOnTheDesignPage(() => labels.CurrentLabel != before && _app.Main.ViewModel.CurrentLabelTitle.Contains("Recent label"));
        }

        [Fact]
        public void TheStarOfARecentLabelListsItInTheFavorites()
        {
            var path = Path.Combine(_app.Home, "Starred label.dymo");
            DesignerApp.OnMain(() => ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value.SaveCurrentDesktopLabel(path)).Wait();
            ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value.AddLabelToRecent(new FavoriteLabelWrapper(path));

            var page = ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            var labels = DesignerApp.Outlet<NSCollectionView>(page, "_labelCollectionView");
            FavoriteLabelCollectionViewItem Listed() => Items(labels).Select(i => (FavoriteLabelCollectionViewItem)i.Item2).SingleOrDefault(i => i.FavoriteLabelWrapper.Item == path);
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(Listed(), "_favoriteButton").PerformClick(null));
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_favoritesButton").PerformClick(null));
            Assert.Same(page.ViewModel.Categories[1], page.ViewModel.SelectedCategory);
            Assert.NotNull(DesignerApp.OnMain(Listed));

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            AssertBackOnTheDesignPage(() => true);
        }

        [Fact]
        public void TwoCopiesChosenInThePrintSettingsArePrintedBehindTheSendToPrinterDialog()
        {
            var printed = Path.Combine(_app.Home, "printed");
            int Jobs() => Directory.Exists(printed) ? Directory.GetFiles(printed, "*.xml").Length : 0;
            var jobs = Jobs();
            DesignerApp.OnMain(() => DesignerApp.Outlet<PrintButton>(MainViewSwap.CurrentViewController, "_printButton").PrintSettingsButton.PerformClick(null));
            var settings = DesignerApp.Dialog<PrintSettingsRegionController>();

            DesignerApp.OnMain(() =>
            {
                // The copies stepper's buttons: minus, then plus.
                DesignerApp.Outlet<IntegerUpDown>(settings, "_copiesStepper").Subviews.OfType<DYMOButton>().Last().PerformClick(null);
                Assert.Equal(2, settings.ViewModel.NumCopies);
                DesignerApp.Outlet<DYMOButton>(settings, "_printButton").PerformClick(null);
            });
            DesignerApp.Dialog<SendToPrinterController>();
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => NSApplication.SharedApplication.ModalWindow == null), 10000));
            Assert.Equal(jobs + 2, Jobs());
        }

        /// <summary>
        /// Runs the main window's command and waits for the page it shows; a label changed by an
        /// earlier test is not saved when the command asks.
        /// </summary>
        private T ShowPage<T>(System.Windows.Input.ICommand command) where T : NSViewController
        {
            DesignerApp.OnMain(() => command.Execute(null));
            YesNoCancelMessageBoxViewController savePrompt = null;
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() =>
            {
                savePrompt = NSApplication.SharedApplication.ModalWindow?.ContentViewController as YesNoCancelMessageBoxViewController;
                return savePrompt != null || MainViewSwap.CurrentViewController is T;
            }), 10000));
            if (savePrompt != null)
                DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(savePrompt, "_noButton").PerformClick(null));
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => MainViewSwap.CurrentViewController is T), 10000));
            return (T)MainViewSwap.CurrentViewController;
        }

        /// <summary>
        /// The page closed, the design page is shown again with the label the page gave. Creating or
        /// opening a label replaces the design view model after the page has restored the old one as
        /// active, so the current one is made active again for the tests that follow.
        /// </summary>
        private void AssertBackOnTheDesignPage(Func<bool> labelLoaded)
        {
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(labelLoaded), 10000));
            Assert.IsType<LabelDesignViewController>(MainViewSwap.CurrentViewController);
            var main = _app.Main.ViewModel;
            Assert.IsType<LabelDesignRegionViewModel>(main.ActiveViewModel);
            DesignerApp.OnMain(() =>
            {
                main.ActiveViewModel = null;
                main.ActiveViewModel = main.LabelDesignVM;
            });
        }

        /// <summary>The collection view's items, as it shows them, with their places.</summary>
        private static (NSIndexPath, NSCollectionViewItem)[] Items(NSCollectionView view) =>
            Enumerable.Range(0, (int)view.NumberOfSections)
                .SelectMany(s => Enumerable.Range(0, (int)view.GetNumberOfItems(s)).Select(i => NSIndexPath.Create(s, i)))
                .Select(p => (p, view.GetItem(p))).ToArray();

        /// <summary>A click on an item: AppKit selects it and tells the delegate.</summary>
        private static void Click(NSCollectionView view, NSIndexPath path)
        {
            view.SelectionIndexPaths = new NSSet(path);
            view.Delegate.ItemsSelected(view, view.SelectionIndexPaths);
        }
    }
}
