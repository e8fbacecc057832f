/*
 * Drives the running designer through the design page's menus, zoom bar and object editors, and
 * through the New and Open pages, then checks the outcome on the current label's layout, the data
 * service or the view models. The helpers find an object kind's item in the Add menu by its
 * display name, choose it on the main queue and read the editor that the properties panel's view
 * swap then shows. All tests work on the one label of the one shared designer, so each ends by
 * deleting what it added or by restoring the active view model and the data table.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The designer's jobs on the design page: its menus, its zoom bar and its object editors.</summary>
    public class DesignerJobsScreensTests
    {
        /// <summary>
        /// The designer is launched once per process, by the first test that reaches this, and
        /// every test class instance shares it.
        /// </summary>
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>
        /// Resolved from the service locator on each access, so CurrentLabel and LockedLayout
        /// always describe the label being edited at that moment.
        /// </summary>
        private static ILabelService Labels => ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;

        /// <summary>
        /// Read on the main queue at each access, so it gives the layout of whichever label is
        /// current, also after New or Open has replaced it.
        /// </summary>
        private static ILayoutManager Layout => DesignerApp.OnMain(() => Labels.CurrentLabel.LayoutManager);

        /// <summary>
        /// Searched depth-first from the main controller each time, so it still finds the design
        /// page after other pages have been shown and left.
        /// </summary>
        private LabelDesignViewController DesignPage => DesignerApp.Find<LabelDesignViewController>(_app.Main);

        /// <summary>The Add menu's item for objects of type T.</summary>
        private static NSMenuItem AddItem<T>() => DesignerApp.OnMain(() =>
        {
            // Single throws when no kind, or more than one, has type T, so a wrong type fails here
            // instead of choosing another item.
            var kind = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value.PotentialLabelObjects.Single(c => c.LabelObjectType == typeof(T));
            // The item is matched by its title, which is the kind's display name.
            return DesignerApp.Outlet<AddLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_addMenu").Items.Single(i => i.Title == kind.DisplayName);
        });

        /// <summary>Chooses the object's kind in the Add menu; returns the editor the properties panel shows.</summary>
        private NSViewController Add<T>() where T : ILabelObject
        {
            var item = AddItem<T>();
            // PerformActionForItem needs the item's index in its own menu; the action then runs as
            // it does for a user's choice.
            DesignerApp.OnMain(() => item.Menu.PerformActionForItem(Array.IndexOf(item.Menu.Items, item)));
            // Read right after the add, this is the editor for the new, selected object; callers
            // cast it to the editor they expect.
            return DesignerApp.OnMain(() => DesignerApp.Find<ViewSwapController>(DesignerApp.Find<LabelObjectPropertiesViewController>(DesignPage)).CurrentViewController);
        }

        /// <summary>The properties panel's shape tab clicked: returns the shape editor it shows.</summary>
        private ShapeObjectController ShapeTab()
        {
            var properties = DesignerApp.Find<LabelObjectPropertiesViewController>(DesignPage);
            // Callers run this on the main queue; the click makes the panel's view swap show the
            // shape editor, which is read back at once.
            DesignerApp.Outlet<TabButtonControl>(properties, "_shapeButton").PerformClick(null);
            return (ShapeObjectController)DesignerApp.Find<ViewSwapController>(properties).CurrentViewController;
        }

        private static void DoubleClickShape(ShapeObjectController editor, EShapeType type)
        {
            // The one image view of the given shape type among the selection control's subviews.
            var shape = DesignerApp.Outlet<ShapeSelectionControl>(editor, "_shapeSelectionControl").Subviews.OfType<ShapeImageView>().Single(v => v.ShapeTypeofView == type);
            // A press with a click count of 1 followed by one with a count of 2 stands for a
            // double click, which the tests expect to add the shape.
            shape.MouseDown(new NSEvent { ClickCount = 1 });
            shape.MouseDown(new NSEvent { ClickCount = 2 });
        }

        [Fact]
        public void ObjectsSelectedAllAreAlignedLeftAndOnePickedIsBroughtToFront()
        {
            // The label object of the returned editor is the text object that has just been placed
            // on the label.
            var text = DesignerApp.OnMain(() => ((TextObjectController)Add<ITextObject>()).ViewModel.LabelObject);
            var shape = DesignerApp.OnMain(() => ((ShapeObjectController)Add<IShapeObject>()).ViewModel.LabelObject);
            // The shape is moved 0.5 to the right of the text, so the left edges differ and the
            // alignment has something to change.
            DesignerApp.OnMain(() => shape.Layout.Location = new DYMOPoint(text.Layout.Location.X + 0.5f, text.Layout.Location.Y));

            DesignerApp.ChooseMenuItem("_selectAllItem");
            DesignerApp.ChooseMenuItem("_alignObjectLeftItem");
            // Aligning left moves the shape to the text's X, the smaller of X and X + 0.5.
            Assert.Equal(text.Layout.Location.X, shape.Layout.Location.X);

            DesignerApp.OnMain(() =>
            {
                var menu = DesignerApp.Outlet<SelectLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_selectObjectMenu");
                // Choosing the text by name in the Select menu leaves it as the only selection, so
                // Bring to Front acts on it alone.
                menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == text.Name));
            });
            DesignerApp.ChooseMenuItem("_bringToFrontMenuItem");
            // Being brought to the front puts the text last in the label's object list.
            Assert.Same(text, Layout.LabelObjects.Last());
            DesignerApp.ChooseMenuItem("_selectAllItem");
            // Clears the label for the tests that follow.
            DesignerApp.ChooseMenuItem("_deleteObjectItem");
        }

        [Fact]
        public void ALockedLayoutRefusesPasteDeleteAndNewObjects()
        {
            // The added text stays selected, so Copy has something to put on the clipboard and
            // Paste would add a copy.
            DesignerApp.OnMain(() => Add<ITextObject>());
            DesignerApp.ChooseMenuItem("_copyMenuItem");
            var count = DesignerApp.OnMain(() => Layout.LabelObjects.Count);

            // This item toggles the lock; the finally block chooses it again, so a failed
            // assertion does not leave later tests with a locked label.
            DesignerApp.ChooseMenuItem("_lockLayoutMenuItem");
            try
            {
                Assert.True(Labels.LockedLayout);
                DesignerApp.ChooseMenuItem("_pasteMenuItem");
                DesignerApp.ChooseMenuItem("_deleteObjectItem");
                // Neither Paste nor Delete changes the object count while the layout is locked.
                Assert.Equal(count, DesignerApp.OnMain(() => Layout.LabelObjects.Count));
                Assert.False(AddItem<ITextObject>().Enabled);
                // The double click that adds a shape on an unlocked label adds nothing here.
                DesignerApp.OnMain(() => DoubleClickShape(ShapeTab(), EShapeType.Ellipse));
                Assert.Equal(count, DesignerApp.OnMain(() => Layout.LabelObjects.Count));
            }
            finally
            {
                DesignerApp.ChooseMenuItem("_lockLayoutMenuItem");
            }
            Assert.False(Labels.LockedLayout);
            Assert.True(AddItem<ITextObject>().Enabled);
            // Deletes the text added at the start, which is still selected.
            DesignerApp.ChooseMenuItem("_deleteObjectItem");
        }

        [Fact]
        public void AShapeDoubleClickedInTheShapeEditorIsOneStepToUndoAndRedo()
        {
            // With nothing selected, the shape tab shows the editor of a shape not yet on the label.
            DesignerApp.ChooseMenuItem("_selectAllItem");
            DesignerApp.ChooseMenuItem("_deleteObjectItem");
            // The count is read rather than assumed, and then compared with after the add, the
            // undo and the redo.
            var count = DesignerApp.OnMain(() => Layout.LabelObjects.Count);
            DesignerApp.OnMain(() => DoubleClickShape(ShapeTab(), EShapeType.Ellipse));
            // The new shape is the last shape object on the label and has the type that was
            // double-clicked.
            Assert.Equal(EShapeType.Ellipse, DesignerApp.OnMain(() => Layout.LabelObjects.OfType<IShapeObject>().Last().ShapeType));
            Assert.Equal(count + 1, DesignerApp.OnMain(() => Layout.LabelObjects.Count));

            // One Undo removes the shape and one Redo restores it, so the double click counts as a
            // single step.
            DesignerApp.ChooseMenuItem("_undoMenuItem");
            Assert.Equal(count, DesignerApp.OnMain(() => Layout.LabelObjects.Count));
            DesignerApp.ChooseMenuItem("_redoMenuItem");
            Assert.Equal(count + 1, DesignerApp.OnMain(() => Layout.LabelObjects.Count));
            DesignerApp.ChooseMenuItem("_selectAllItem");
            DesignerApp.ChooseMenuItem("_deleteObjectItem");
        }

        [Fact]
        public void AStrokeWidthChosenInTheShapeEditorIsTheShapes()
        {
            var editor = DesignerApp.OnMain(() => (ShapeObjectController)Add<IShapeObject>());
            var shape = editor.ViewModel.LabelObject;
            // The width before the change; the combo's first item with a different width is then
            // chosen, so the value has to change.
            var width = shape.StrokeWidth;
            DesignerApp.OnMain(() =>
            {
                var widths = DesignerApp.Outlet<FormattedBorderWidthComboBox>(editor, "_lineWidthComboBox");
                // The width is chosen through the combo's pop-up menu, as a user's pick would be,
                // at the index the item has in Items.
                DesignerApp.Outlet<NSMenu>(widths, "PopUpMenu").PerformActionForItem(widths.Items.IndexOf(widths.Items.First(w => w.Width != width)));
            });
            Assert.NotEqual(width, shape.StrokeWidth);
            // The shape added above is still selected, so Delete removes it.
            DesignerApp.ChooseMenuItem("_deleteObjectItem");
        }

        [Fact]
        public void TheZoomBarsInAndOutButtonsStepAwayFromAPresetAndBack()
        {
            var zoomBar = DesignerApp.OnMain(() => DesignerApp.Find<ZoomBarViewController>(DesignPage));
            DesignerApp.ChooseMenuItem("_zoom100MenuItem");
            // The 100% preset sets ListCurrentZoom to 1.
            Assert.Equal(1, zoomBar.ViewModel.ListCurrentZoom);

            // Zooming in leaves the preset for a zoom above 1, and the zoom button shows the same
            // value as the view model.
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(zoomBar, "_zoomInButton").PerformClick(null));
            Assert.True(zoomBar.ViewModel.CurrentZoom > 1);
            Assert.Equal(zoomBar.ViewModel.CurrentZoom, DesignerApp.Outlet<ZoomButton>(zoomBar, "_zoomButton").CurrentZoom);
            // Zooming out from that value brings ListCurrentZoom back to the preset of 1.
            DesignerApp.OnMain(() => DesignerApp.Outlet<NSButton>(zoomBar, "_zoomOutButton").PerformClick(null));
            Assert.Equal(1, zoomBar.ViewModel.ListCurrentZoom);
        }

        [Fact]
        public void AnIncrementTypedInTheCounterEditorIsTheCounters()
        {
            var editor = DesignerApp.OnMain(() => (CounterObjectController)Add<ICounterObject>());
            DesignerApp.OnMain(() =>
            {
                var increment = DesignerApp.Outlet<DYMOTextField>(editor, "_incrementTextField");
                increment.StringValue = "5";
                // DidChange is called as a typed edit would call it, so the controller reads the
                // new text "5" as the increment.
                increment.DidChange(null);
            });
            Assert.Equal(5, editor.ViewModel.LabelObject.Increment);
            DesignerApp.ChooseMenuItem("_deleteObjectItem");
        }

        [Fact]
        public void ANewLabelTakesTheTemplatePickedOnTheNewLabelPage()
        {
            var page = _app.ShowPage<NewLabelViewController>(_app.Main.ViewModel.NewCommand);
            var templates = DesignerApp.OnMain(() => DesignerApp.Find<TemplateSelectionViewController>(page));
            var template = DesignerApp.OnMain(() =>
            {
                // The first template with objects, of the first application that has one.
                var applications = DesignerApp.Outlet<NSCollectionView>(templates, "_labelApplicationsCollectionView");
                var list = DesignerApp.Outlet<NSCollectionView>(templates, "_templatesCollectionView");
                // The applications are clicked in turn, each click refreshing the templates list,
                // which is scanned for its first template with at least one object; null comes
                // back if no application has one.
                for (int a = 0; a < applications.GetNumberOfItems(0); a++)
                {
                    DesignerApp.Click(applications, NSIndexPath.Create(0, a));
                    for (int t = 0; t < list.GetNumberOfItems(0); t++)
                        if (((LabelCollectionViewItem)list.GetItem(t)).Label.LayoutManager.LabelObjects.Count > 0)
                        {
                            DesignerApp.Click(list, NSIndexPath.Create(0, t));
                            return ((LabelCollectionViewItem)list.GetItem(t)).Label;
                        }
                }
                return null;
            });
            // The click on the templates list made that template the view model's current one.
            Assert.Same(template, templates.ViewModel.CurrentTemplate);

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_createButton").PerformClick(null));
            // The new label counts as the template's once its object count and SKU match; both are
            // polled for up to ten seconds.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => Labels.CurrentLabel.LayoutManager.LabelObjects.Count == template.LayoutManager.LabelObjects.Count
                && Labels.CurrentLabel.LabelInfo.SKU == template.LabelInfo.SKU), 10000));
            // Creating replaces the design view model after the page has made the old one active
            // again (see LabelPagesTests): the current one is made active for the tests that follow.
            var main = _app.Main.ViewModel;
            Assert.IsType<LabelDesignRegionViewModel>(main.ActiveViewModel);
            DesignerApp.OnMain(() =>
            {
                // Null is set first, so the next assignment is a change of value even when
                // LabelDesignVM is already the active view model.
                main.ActiveViewModel = null;
                main.ActiveViewModel = main.LabelDesignVM;
            });
        }

        [Fact]
        public void ALabelSavedAsDymoWithDataOpensBackWithItsDataAndIsRecent()
        {
            var data = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
            // A table with one column and one row, whose value "Ann" the reopened label must bring
            // back.
            var table = new DataTable();
            table.Columns.Add(new DataColumn("Name"));
            var row = table.NewRow();
            row["Name"] = "Ann";
            table.Rows.Add(row);
            var path = Path.Combine(_app.Home, "With data");
            DesignerApp.OnMain(() => data.CurrentDataTable = table);
            // Save As gets its path from standard input; the wait below expects ".dymo" to be
            // added to it.
            Console.SetIn(new StringReader(path));
            DesignerApp.ChooseMenuItem("_saveAsMenuItem");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(path + ".dymo"), 10000));
            // Cleared, so any data present after opening can only have come from the saved file.
            DesignerApp.OnMain(() => data.CurrentDataTable = null);

            Console.SetIn(new StringReader(path + ".dymo"));
            var page = _app.ShowPage<OpenLabelViewController>(_app.Main.ViewModel.OpenCommand);
            // Browse takes its path from the input set above and opens the saved file.
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOListButton>(page, "_browseButton").PerformClick(null));
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => data.CurrentDataTable?.Rows.Count == 1), 10000));
            Assert.Equal("Ann", DesignerApp.OnMain(() => data.CurrentDataTable.Rows[0]["Name"]));
            var main = _app.Main.ViewModel;
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => main.CurrentLabelTitle.Contains("With data")), 10000));
            // It is the first of the recent labels that the open page lists.
            page = _app.ShowPage<OpenLabelViewController>(main.OpenCommand);
            // The open page's first category holds the recent labels, and the first of them is the
            // file just opened.
            Assert.Equal(path + ".dymo", DesignerApp.OnMain(() => page.ViewModel.Categories[0].Items.Cast<FavoriteLabelWrapper>().First().Item));
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(page, "_cancelButton").PerformClick(null));
            DesignerApp.OnMain(() =>
            {
                // Clears the data and makes the design region active again for the tests that
                // follow.
                data.CurrentDataTable = null;
                main.ActiveViewModel = null;
                main.ActiveViewModel = main.LabelDesignVM;
            });
        }
    }
}
