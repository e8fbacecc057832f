/*
 * Drives the design page of the running designer: each test adds a label object through the action
 * bar's view model, works the editor that the properties panel swaps in, the canvas, the menus or
 * a dialog, and checks the label object, the selection, the data service or the XML job files
 * written under the app's home. AddObject selects the action bar entry for an interface type and
 * returns the view controller now shown in the properties panel, which each test casts to the
 * editor it expects. The app instance is shared, so each test removes what it added, by
 * DeleteSelected on the object still selected or by undo, and sets any data table back to null.
 * Work on views and view models runs through DesignerApp.OnMain.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using AppKit;
using DYMO.CrossPlatform.Common;
using CoreGraphics;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.DataMapping;
using DYMO.DCDesktop.Mac.CustomControls.LabelEditControl;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers.QRObjectControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Mac.ViewControllers.Papers;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Services;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The design page: an object added to the label opens its editor, bound to it.</summary>
    public class DesignPageTests
    {
        /// <summary>
        /// Shared by every test; objects a test leaves behind stay on the label for the next one.
        /// </summary>
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>Adds an object of the type as the page's add list does; returns the editor the properties panel shows.</summary>
        private NSViewController AddObject<T>() where T : ILabelObject
        {
            var designVM = _app.Main.ViewModel.LabelDesignVM;
            // Picks the first action bar entry whose object type is exactly T; First throws when
            // no entry has that type.
            designVM.ActionBarViewModel.SelectedLabelObject = designVM.ActionBarViewModel.LabelObjects.First(c => c.LabelObjectType == typeof(T));
            // Found by walking from the main window to the design page, then to its properties
            // panel, whose swap controller holds the editor.
            var properties = DesignerApp.Find<LabelObjectPropertiesViewController>(DesignerApp.Find<LabelDesignViewController>(_app.Main));
            return DesignerApp.Find<ViewSwapController>(properties).CurrentViewController;
        }

        /// <summary>Deletes the selected object, the one added.</summary>
        private static void DeleteSelected() => ApplicationCommands.Instance.DeleteCommand.Execute(null);

        [Fact]
        public void AnAddedTextObjectIsSelectedInTheTextEditor()
        {
            DesignerApp.OnMain(() =>
            {
                // The object count before the add, so the check below is relative to whatever the
                // label already held.
                var added = _app.Main.ViewModel.LabelDesignVM.CurrentLabel.LayoutManager.LabelObjects.Count();
                var editor = Assert.IsType<TextObjectController>(AddObject<ITextObject>());
                var objects = _app.Main.ViewModel.LabelDesignVM.CurrentLabel.LayoutManager.LabelObjects;
                Assert.Equal(added + 1, objects.Count());
                // The editor is bound to the newest object, the last in the layout manager's list.
                Assert.Same(objects.Last(), editor.ViewModel.LabelObject);
                DeleteSelected();
            });
        }

        [Fact]
        public void EditCopyThenPasteAddsACopyOfTheSelectedObject()
        {
            // The layout manager is taken once and its objects are counted on the main thread
            // before and after the menu choices.
            var objects = _app.Main.ViewModel.LabelDesignVM.CurrentLabel.LayoutManager;
            DesignerApp.OnMain(() => AddObject<ITextObject>());
            var before = DesignerApp.OnMain(() => objects.LabelObjects.Count());

            DesignerApp.ChooseMenuItem("_copyMenuItem");
            // Copy then Paste, both through the menu, add exactly one object.
            DesignerApp.ChooseMenuItem("_pasteMenuItem");
            Assert.Equal(before + 1, DesignerApp.OnMain(() => objects.LabelObjects.Count()));
            DesignerApp.OnMain(() =>
            {
                // Two deletes remove the pasted copy and then the original, each taking whatever
                // is selected at that moment.
                DeleteSelected();
                DeleteSelected();
            });
        }

        [Fact]
        public void ADatePrefixTypedInTheDateEditorIsPrinted()
        {
            var printed = Path.Combine(_app.Home, "printed");
            // Existing job files are counted first, so the wait below waits for a new one.
            var jobs = Directory.Exists(printed) ? Directory.GetFiles(printed, "*.xml").Length : 0;
            DesignerApp.OnMain(() =>
            {
                // The prefix field lives in the date-time options inside the editor for the newly
                // added date object.
                var prefix = DesignerApp.Outlet<DYMOTextField>(DesignerApp.Find<DateTimeOptionsViewController>(AddObject<IDateTimeObject>()), "_textfieldAddPrefix");
                prefix.StringValue = "Due ";
                // DidChange passes the assigned text on as a typed change would.
                prefix.DidChange(null);
            });

            DesignerApp.ChooseMenuItem("_printMenuItem");
            // Waits up to 10000 ms for more job files than before.
            Assert.True(SpinWait.SpinUntil(() => Directory.Exists(printed) && Directory.GetFiles(printed, "*.xml").Length > jobs, 10000));
            // The newest file by write time is this print's job, and it must hold the prefix with
            // its trailing space.
            Assert.Contains("<Prefix>Due </Prefix>", File.ReadAllText(Directory.GetFiles(printed, "*.xml").OrderBy(File.GetLastWriteTimeUtc).Last()));
            DesignerApp.AssertNoDialog();
            DesignerApp.OnMain(DeleteSelected);
        }

        [Fact]
        public void TheTextEditorsRotationAndTheTextObjectFollowEachOther()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (TextObjectController)AddObject<ITextObject>();
                // The editor's rotation control, checked in both directions below.
                var rotation = DesignerApp.Outlet<RotationSegmentedControl>(editor, "_rotationSegmCtrl");

                // The segments in order: none, 90, 180, 270.
                rotation.Subviews.OfType<SegmentItemView<ERotation>>().ElementAt(1).MouseDown(new NSEvent { ClickCount = 1 });
                // The second segment sets the object's rotation to 90 degrees clockwise.
                Assert.Equal(ERotation.Rot90CW, editor.ViewModel.LabelObject.Rotation);

                // Set on the object directly, the rotation must show in the control too, so the
                // binding works both ways.
                editor.ViewModel.LabelObject.Rotation = ERotation.Rot180;
                Assert.Equal(ERotation.Rot180, rotation.SelectedValueItem);
                DeleteSelected();
            });
        }

        [Fact]
        public void ClipArtChosenInTheImageEditorIsPlacedOnTheLabel()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (ImageObjectController)AddObject<IImageObject>();
                var clipart = DesignerApp.Outlet<NSCollectionView>(editor, "_clipartCollectionView");
                // Laid out with every category closed: only their headers show.
                Assert.Empty(clipart.VisibleItems);
                // The first category header is clicked open, so its items are laid out.
                clipart.Subviews.OfType<ClipartCategoryHeader>().First().MouseDown(new NSEvent { ClickCount = 1 });

                // Section 0, item 0: the first clip art in the category just opened.
                var path = NSIndexPath.Create(0, 0);
                var item = (ClipartCollectionViewItem)clipart.GetItem(path);
                DesignerApp.Click(clipart, path);
                using var image = new MemoryStream();
                // The clip art's stream is copied out whole, and the object's Data must be those
                // bytes in base64.
                ClipArtManager.GetClipArt(item.Wrapper.Item).CopyTo(image);
                Assert.Equal(Convert.ToBase64String(image.ToArray()), editor.ViewModel.LabelObject.Data);
                DeleteSelected();
            });
        }

        [Fact]
        public void TheLineEditorShownAgainShowsTheLinesMargin()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (LineObjectController)AddObject<ILineObject>();
                // The label's tab, then the line's again: shown again, the editor binds its margin.
                var properties = DesignerApp.Find<LabelObjectPropertiesViewController>(DesignerApp.Find<LabelDesignViewController>(_app.Main));
                // The label tab and then the line tab, so the line editor is shown a second time
                // before its margin is checked.
                DesignerApp.Outlet<TabButtonControl>(properties, "_labelPropButton").PerformClick(null);
                DesignerApp.Outlet<TabButtonControl>(properties, "_lineButton").PerformClick(null);
                var line = (LineObject)editor.ViewModel.LabelObject;
                var left = DesignerApp.Outlet<NSTextField>(DesignerApp.Find<MarginEditingViewController>(editor), "_leftMarginTextField");
                // A margin set on the line shows in the left field, here 0.25.
                line.Margin = new DYMOThickness { Left = 0.25f };
                Assert.Equal(0.25f, left.FloatValue);
                // A margin typed into the field reaches the line.
                left.StringValue = "0.5";
                // The typed text passes through DidChange, and the line's left margin becomes 0.5.
                left.DidChange(null);
                Assert.Equal(0.5f, line.Margin.Left);
                DeleteSelected();
            });
        }

        /// <summary>
        /// Sends a mouse event at the point to the window, as the application does, and hands it to
        /// the canvas, as the window does with the view under the pointer (nothing is laid out here
        /// to find it by).
        /// </summary>
        private static void Mouse(NSEventType type, CGPoint at)
        {
            // Events go to the canvas of the current label edit control, whatever view is under
            // the point.
            var canvas = LabelEditControl.CurrentLabelEditControl;
            var e = new NSEvent { Type = type, LocationInWindow = at, Window = canvas.Window, ClickCount = 1 };
            // The event is sent to the application first, then handed to the canvas by type; any
            // type other than down or dragged is given to MouseUp.
            NSApplication.SharedApplication.SendEvent(e);
            if (type == NSEventType.LeftMouseDown)
                canvas.MouseDown(e);
            else if (type == NSEventType.LeftMouseDragged)
                canvas.MouseDragged(e);
            else
                canvas.MouseUp(e);
        }

        [Fact]
        public void AClickOnAnObjectSelectsItAndADragMovesIt()
        {
            DesignerApp.OnMain(() =>
            {
                var text = ((TextObjectController)AddObject<ITextObject>()).ViewModel.LabelObject;
                // The frame the canvas draws for the new text object; Single fails unless exactly
                // one frame belongs to it.
                var frame = LabelEditControl.CurrentLabelEditControl.LabelObjectFrames.Single(f => f.LabelObject == text);
                // The centre of the frame in window coordinates, since a null view converts to the
                // window.
                var on = frame.ConvertPointToView(new CGPoint(frame.Bounds.Width / 2, frame.Bounds.Height / 2), null);
                var x = text.Layout.Rect.X;

                // A click beside it takes the selection away, a click on it selects it.
                Mouse(NSEventType.LeftMouseDown, new CGPoint(1, 1));
                Mouse(NSEventType.LeftMouseUp, new CGPoint(1, 1));
                Assert.Equal(EFrameState.Normal, frame.ViewModel.State);
                // A click at the frame's centre makes it Selected.
                Mouse(NSEventType.LeftMouseDown, on);
                Mouse(NSEventType.LeftMouseUp, on);
                Assert.Equal(EFrameState.Selected, frame.ViewModel.State);

                // Pressed on it and dragged 10 points right, it moves as far.
                Mouse(NSEventType.LeftMouseDown, on);
                Mouse(NSEventType.LeftMouseDragged, new CGPoint(on.X + 10, on.Y));
                Mouse(NSEventType.LeftMouseUp, new CGPoint(on.X + 10, on.Y));
                // Dragged 10 points right, the object's X grows by 10 / 72, about 0.139, compared
                // to 3 decimal places.
                Assert.Equal(x + 10 / 72f, text.Layout.Rect.X, 3);
                DeleteSelected();
            });
        }

        [Fact]
        public void TheRecordCountersNextAndPreviousStepThroughTheData()
        {
            var data = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
            // Two records, so the counter can step forward once and back once.
            var table = new DataTable();
            table.Columns.Add(new DataColumn("Name"));
            foreach (var name in new[] { "Ann", "Bob" })
            {
                var row = table.NewRow();
                row["Name"] = name;
                table.Rows.Add(row);
            }
            DesignerApp.OnMain(() =>
            {
                data.CurrentDataTable = table;
                var counter = DesignerApp.Find<LabelCounterViewController>(DesignerApp.Find<LabelDesignViewController>(_app.Main));
                var shown = DesignerApp.Outlet<NSTextField>(counter, "_counterLabelTextField");

                DesignerApp.Outlet<NSButton>(counter, "_nextLabelButton").PerformClick(null);
                // Next moves the data service to row index 1, and the counter shows it as "2 ",
                // counting from one.
                Assert.Equal(1, data.CurrentRow);
                Assert.StartsWith("2 ", shown.StringValue);
                DesignerApp.Outlet<NSButton>(counter, "_prevLabelButton").PerformClick(null);
                // Previous returns to index 0, shown as "1 ".
                Assert.Equal(0, data.CurrentRow);
                Assert.StartsWith("1 ", shown.StringValue);
                data.CurrentDataTable = null;
            });
        }

        [Fact]
        public void AColumnMappedOnTheCanvasPrintsEachRowsValue()
        {
            var data = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
            var table = new DataTable();
            table.Columns.Add(new DataColumn("Name"));
            foreach (var name in new[] { "Ann", "Bob", "Cy" })
            {
                var row = table.NewRow();
                row["Name"] = name;
                table.Rows.Add(row);
            }
            var printed = Path.Combine(_app.Home, "printed");
            // The names of the existing job files are kept, so the new ones can be picked out with
            // Except.
            var before = Directory.Exists(printed) ? Directory.GetFiles(printed, "*.xml") : Array.Empty<string>();
            DesignerApp.OnMain(() =>
            {
                data.CurrentDataTable = table;
                var text = ((TextObjectController)AddObject<ITextObject>()).ViewModel.LabelObject;
                var canvas = DesignerApp.Outlet<LabelEditControl>(DesignerApp.Find<LabelDesignViewController>(_app.Main), "_labelEditControl");
                var frame = canvas.LabelObjectFrames.Single(f => f.LabelObject == text);

                // The text is clicked on the canvas, then its data mapping icon, then the column.
                var click = new NSEvent { Type = NSEventType.LeftMouseDown, ClickCount = 1, Window = canvas.Window, LocationInWindow = frame.ConvertPointToView(new CGPoint(frame.Bounds.Width / 2, frame.Bounds.Height / 2), null) };
                NSApplication.SharedApplication.SendEvent(click);
                // Press and release select the text, which puts the data mapping icon on its
                // resize adorner.
                canvas.MouseDown(click);
                canvas.MouseUp(click);
                // The data mapping icon on the selected frame's adorner; Single fails unless
                // exactly one is there.
                var icon = frame.ResizeAdorner.Subviews.OfType<DataMappingImageView>().Single();
                icon.MouseDown(click);
                icon.MouseUp(click);
                // The column list the icon opens is read by reflection from its non-public
                // DMControl field.
                var columns = (DataMappingListControl)typeof(DataMappingImageView).GetField("DMControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(icon);
                var list = (NSTableView)columns.Subviews.OfType<NSScrollView>().Single().DocumentView;
                // Row 0 of the list is the table's one column; clicking its button maps it to the
                // text.
                columns.GetViewForItem(list, list.TableColumns()[0], 0).Subviews.OfType<NSButton>().Single().PerformClick(null);
                // The row made again, as on scrolling back, shows the column mapped.
                Assert.Equal(NSCellStateValue.On, columns.GetViewForItem(list, list.TableColumns()[0], 0).Subviews.OfType<NSButton>().Single().State);
            });

            DesignerApp.ChooseMenuItem("_printMenuItem");
            // One job file per row, three in all, is waited for.
            Assert.True(SpinWait.SpinUntil(() => Directory.Exists(printed) && Directory.GetFiles(printed, "*.xml").Length == before.Length + 3, 10000));
            // The new files sorted by name must give the rows in order, one MappedValue each; this
            // relies on file names sorting in print order.
            Assert.Equal(new[] { "Ann", "Bob", "Cy" }, Directory.GetFiles(printed, "*.xml").Except(before).OrderBy(f => f)
                .Select(f => XElement.Load(f).Descendants("MappedValue").Single().Value));
            DesignerApp.AssertNoDialog();
            DesignerApp.OnMain(() =>
            {
                DeleteSelected();
                data.CurrentDataTable = null;
            });
        }

        [Fact]
        public void TheDateTimeEditorShowsAndSetsTheObjectsDateFormat()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (DatetimeObjectController)AddObject<IDateTimeObject>();
                var dates = DesignerApp.Outlet<DateFormatComboBox>(DesignerApp.Find<DateTimeOptionsViewController>(editor), "_cbDates");
                var dateTime = editor.ViewModel.LabelObject;
                // The combo box opens on the object's current format.
                Assert.Equal(dateTime.Format, dates.SelectedItem.DateFormat);

                // The first format that differs from the current one, chosen through the popup
                // menu by its index.
                var other = dates.Items.First(i => i.DateFormat != dateTime.Format);
                DesignerApp.Outlet<NSMenu>(dates, "PopUpMenu").PerformActionForItem(dates.Items.IndexOf(other));
                Assert.Equal(other.DateFormat, dateTime.Format);
                DeleteSelected();
            });
        }

        [Fact]
        public void AnEan13WithLettersShowsItsErrorAndFixingTheDataClearsIt()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (BarcodeObjectController)AddObject<IBarcodeObject>();
                var types = DesignerApp.Outlet<BarcodeComboBox>(editor, "_barcodeComboBox");
                // Ean13 is chosen through the type popup by its index.
                DesignerApp.Outlet<NSMenu>(types, "PopUpMenu").PerformActionForItem(types.Items.IndexOf(EBarcodeType.Ean13));
                var data = DesignerApp.Outlet<ValidableInputControl>(editor, "_dataInputControl");
                var field = DesignerApp.Outlet<DYMOTextField>(data, "_inputField");

                // Eleven digits and a letter: marked invalid with the invalid data error text.
                field.StringValue = "12345678901A";
                field.DidChange(null);
                Assert.False(data.IndicateIsValid);
                Assert.Equal(BarcodeError.InvalidData.GetDisplayName(), data.ErrorText);
                // Twelve digits: marked valid again.
                field.StringValue = "123456789012";
                field.DidChange(null);
                Assert.True(data.IndicateIsValid);
                DeleteSelected();
            });
        }

        [Fact]
        public void DataBeingTypedInTheBarcodeEditorIsUndoneThenRedone()
        {
            // Reads the text of the label's one barcode on the main thread; Single fails if other
            // barcodes remain on the label.
            string Data() => DesignerApp.OnMain(() => _app.Main.ViewModel.LabelDesignVM.CurrentLabel.LayoutManager.LabelObjects.OfType<IBarcodeObject>().Single().Data.Text);
            DesignerApp.OnMain(() =>
            {
                var field = DesignerApp.Outlet<DYMOTextField>(DesignerApp.Outlet<ValidableInputControl>(AddObject<IBarcodeObject>(), "_dataInputControl"), "_inputField");
                // DidBeginEditing opens the edit before the text changes, as typing would.
                field.DidBeginEditing(null);
                field.StringValue = "12345";
                field.DidChange(null);
            });

            DesignerApp.ChooseMenuItem("_undoMenuItem");
            // Undo takes the typed data back to an empty string, and redo brings "12345" again.
            Assert.Equal("", Data());
            DesignerApp.ChooseMenuItem("_redoMenuItem");
            Assert.Equal("12345", Data());
            // With no delete here, these two undos take back the typed data and then the added
            // barcode.
            DesignerApp.ChooseMenuItem("_undoMenuItem");
            DesignerApp.ChooseMenuItem("_undoMenuItem");
        }

        [Fact]
        public void TheWorkspacePaperButtonTurnsTheLabelToPortrait()
        {
            // The paper details controller on the design page, found once and used in the next
            // main-thread call.
            var paper = DesignerApp.OnMain(() => DesignerApp.Find<PaperDetailsViewController>(DesignerApp.Find<LabelDesignViewController>(_app.Main)));
            DesignerApp.OnMain(() =>
            {
                // The menu stays open while this runs: it closes once the click returns.
                DesignerApp.Outlet<PaperSelectionButton>(paper, "_paperSelectionButton").Subviews.OfType<ButtonBox>().Single().MouseUp(new NSEvent { ClickCount = 1 });
                var details = DesignerApp.Outlet<DetailsPaperView>(paper, "_detailsView");
                // Portrait is chosen and confirmed with OK.
                DesignerApp.Outlet<NSButton>(details, "_verticalRadioButton").PerformClick(null);
                DesignerApp.Outlet<NSButton>(details, "_detailsOKButton").PerformClick(null);
            });
            // The orientation warning is answered with Continue.
            var warning = DesignerApp.Dialog<OKCancelMessageBoxViewController>();
            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(warning, "_okButton").PerformClick(null));
            // Waits up to 10000 ms for the label's orientation to turn Portrait.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => _app.Main.ViewModel.LabelDesignVM.CurrentLabel.Orientation) == ELabelOrientation.Portrait, 10000));
            // Undo restores the orientation the label had before.
            DesignerApp.ChooseMenuItem("_undoMenuItem");
        }

        [Fact]
        public void AnObjectPickedInEditSelectAfterSelectAllIsSelectedAlone()
        {
            // The label object service holds the current selection checked below.
            var selection = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value;
            DesignerApp.OnMain(() => AddObject<ITextObject>());
            var shape = DesignerApp.OnMain(() => ((ShapeObjectController)AddObject<IShapeObject>()).ViewModel.LabelObject);
            // Select All selects both objects just added.
            DesignerApp.ChooseMenuItem("_selectAllItem");
            DesignerApp.OnMain(() =>
            {
                Assert.True(selection.CurrentLabelObjects.Count() > 1);
                var menu = DesignerApp.Outlet<SelectLabelObjectMenu>(NSApplication.SharedApplication.Delegate, "_selectObjectMenu");
                // The Edit, Select menu item whose title is the shape's name; afterwards the shape
                // alone is selected.
                menu.PerformActionForItem(Array.FindIndex(menu.Items, i => i.Title == shape.Name));
                Assert.Same(shape, selection.CurrentLabelObjects.Single());
            });
            // No deletes are used here: two undos take the two added objects off the label.
            DesignerApp.ChooseMenuItem("_undoMenuItem");
            DesignerApp.ChooseMenuItem("_undoMenuItem");
        }

        [Fact]
        public void EachQRCodeTypeOfferedShowsItsFormAndAnAddressTypedInTheWebPageFormIsTheValue()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (QRCodeObjectController)AddObject<IQRCodeObject>();
                var types = DesignerApp.Outlet<QRTypeComboBox>(editor, "_qrTypeComboBox");
                // Every offered type is chosen in turn, with WebPage appended so the web page form
                // is the one shown last; ToList fixes the sequence before any choice is made.
                foreach (var type in types.Items.Append(EQRCodeType.WebPage).ToList())
                    DesignerApp.Outlet<NSMenu>(types, "PopUpMenu").PerformActionForItem(types.Items.IndexOf(type));

                var entry = DesignerApp.Find<QRWebPageEntryViewController>(editor);
                ((NSTextView)DesignerApp.Outlet<NSBox>(entry, "_boxControl").ContentView).InsertText(new NSString("dymo.example"));
                // The address typed is the object's value text.
                Assert.Equal("dymo.example", ((MappableValueDataHolder)editor.ViewModel.LabelObject.DataHolder).Value.Text);
                DeleteSelected();
            });
        }

        [Fact]
        public void AnAppleContactChosenForAVCardQRCodeFillsItsFields()
        {
            // The fixture DesignerApp.AppleContacts gives is disposed when the test ends.
            using var contacts = DesignerApp.AppleContacts();
            // The editor and the vCard form are made on the main thread and handed back as a tuple
            // for the steps that follow.
            var (editor, entry) = DesignerApp.OnMain(() =>
            {
                var editor = (QRCodeObjectController)AddObject<IQRCodeObject>();
                var types = DesignerApp.Outlet<QRTypeComboBox>(editor, "_qrTypeComboBox");
                DesignerApp.Outlet<NSMenu>(types, "PopUpMenu").PerformActionForItem(types.Items.IndexOf(EQRCodeType.vCard));
                return (editor, DesignerApp.Find<QRVCardEntryViewController>(editor));
            });
            // Insert Contact, then Apple in the menu it opens.
            DesignerApp.Click(entry, "_insertContactButton");
            DesignerApp.OnMain(() =>
            {
                var menu = DesignerApp.Outlet<NSMenu>(entry, "_contactSelectionMenu");
                // The menu item is found by its index among the menu's items and performed.
                menu.PerformActionForItem(Array.IndexOf(menu.Items, DesignerApp.Outlet<NSMenuItem>(entry, "_appleMenuItem")));
            });

            var dialog = DesignerApp.Dialog<ContactSelectionViewController>();
            // Waits until the contact dialog has loaded its three contacts.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => dialog.ViewModel.Contacts?.Rows.Count == 3), 10000));
            DesignerApp.OnMain(() =>
            {
                // The select all check box is hidden here, since a single contact is chosen.
                Assert.True(DesignerApp.Outlet<DYMOCheckBox>(dialog, "_selectAllCheckBox").Hidden);
                var table = DesignerApp.Outlet<NSTableView>(dialog, "_tableView");
                // The view for a row in the column with that identifier.
                NSView Cell(string column, int row) => dialog.GetViewForItem(table, table.TableColumns().Single(c => c.Identifier == column), row);
                // The row whose name matches; Single fails unless exactly one row has it.
                var ann = Enumerable.Range(0, 3).Single(row => ((NSTableCellView)Cell("Name", row)).TextField.StringValue == "Ann Lee");
                Assert.Equal("555-0100", ((NSTableCellView)Cell("Phone", ann)).TextField.StringValue);
                ((RadioButtonTableCellView)Cell("Radio", ann)).Subviews.OfType<NSButton>().Single().PerformClick(null);
                // The radio button picks that contact alone before Import is clicked.
                DesignerApp.Outlet<DYMOButton>(dialog, "_importButton").PerformClick(null);
            });

            // Import closes the dialog.
            DesignerApp.AssertNoDialog();
            DesignerApp.OnMain(() =>
            {
                var vCard = (VCardDataHolder)editor.ViewModel.LabelObject.DataHolder;
                // The contact's phone, email and multi-line address fill the vCard's fields.
                Assert.Equal(("555-0100", "ann@example.com", "12 Main St\nSpringfield, IL 62704\nUSA"), (vCard.PhoneNumber, vCard.Email, vCard.Address));
                DeleteSelected();
            });
        }

        [Fact]
        public void TheImageEditorsBrowseButtonPutsThePngChosenInTheOpenPanelOnTheImageObject()
        {
            var png = Path.Combine(_app.Home, "dot.png");
            // The PNG bytes come from a base64 literal; the check below compares against the file
            // as written, not the literal.
            File.WriteAllBytes(png, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg=="));
            // Set before Browse is clicked, so the path is waiting when the open panel asks for a
            // file.
            Console.SetIn(new StringReader(png));
            var editor = DesignerApp.OnMain(() => (ImageObjectController)AddObject<IImageObject>());

            DesignerApp.OnMain(() => DesignerApp.Outlet<DYMOButton>(editor, "_browseButton").PerformClick(null));
            // Waits until the object's Data is the file's bytes in base64.
            Assert.True(SpinWait.SpinUntil(() => DesignerApp.OnMain(() => editor.ViewModel.LabelObject.Data) == Convert.ToBase64String(File.ReadAllBytes(png)), 10000));
            DesignerApp.OnMain(DeleteSelected);
        }

        [Fact]
        public void AboveInTheAddressEditorPutsTheBarcodeAboveTheAddress()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (AddressObjectController)AddObject<IAddressObject>();
                // The _iMBToggleSwitch is turned on with a mouse up before the Above radio button
                // is clicked.
                DesignerApp.Outlet<ToggleSwitch>(editor, "_iMBToggleSwitch").MouseUp(new NSEvent { ClickCount = 1 });
                DesignerApp.Outlet<DYMORadioButton>(editor, "_iMBAboveRadioButton").PerformClick(null);
                // Above sets the object's barcode position to AboveAddress.
                Assert.Equal(EIMBBarcodePosition.AboveAddress, editor.ViewModel.LabelObject.BarcodePosition);
                DeleteSelected();
            });
        }
    }
}
