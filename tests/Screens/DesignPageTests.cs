using System.Linq;
using AppKit;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Xunit;

namespace DYMO.Screens.Tests
{
    /// <summary>The design page: an object added to the label opens its editor, bound to it.</summary>
    public class DesignPageTests
    {
        private readonly DesignerApp _app = DesignerApp.Instance;

        /// <summary>The controller of type T among the children of <paramref name="root"/>, depth first.</summary>
        private static T Find<T>(NSViewController root) where T : NSViewController =>
            root as T ?? root.ChildViewControllers.Select(Find<T>).FirstOrDefault(c => c != null);

        /// <summary>Adds an object of the type as the page's add list does; returns the editor the properties panel shows.</summary>
        private NSViewController AddObject<T>() where T : ILabelObject
        {
            var designVM = _app.Main.ViewModel.LabelDesignVM;
            designVM.ActionBarViewModel.SelectedLabelObject = designVM.ActionBarViewModel.LabelObjects.First(c => c.LabelObjectType == typeof(T));
            var properties = Find<LabelObjectPropertiesViewController>(Find<LabelDesignViewController>(_app.Main));
            return Find<ViewSwapController>(properties).CurrentViewController;
        }

        /// <summary>Deletes the selected object, the one added.</summary>
        private static void DeleteSelected() => ApplicationCommands.Instance.DeleteCommand.Execute(null);

        [Fact]
        public void AnAddedTextObjectIsSelectedInTheTextEditor()
        {
            DesignerApp.OnMain(() =>
            {
                var added = _app.Main.ViewModel.LabelDesignVM.CurrentLabel.LayoutManager.LabelObjects.Count();
                var editor = Assert.IsType<TextObjectController>(AddObject<ITextObject>());
                var objects = _app.Main.ViewModel.LabelDesignVM.CurrentLabel.LayoutManager.LabelObjects;
                Assert.Equal(added + 1, objects.Count());
                Assert.Same(objects.Last(), editor.ViewModel.LabelObject);
                DeleteSelected();
            });
        }

        [Fact]
        public void TheTextEditorsRotationAndTheTextObjectFollowEachOther()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (TextObjectController)AddObject<ITextObject>();
                var rotation = DesignerApp.Outlet<RotationSegmentedControl>(editor, "_rotationSegmCtrl");

                // The segments in order: none, 90, 180, 270.
                rotation.Subviews.OfType<SegmentItemView<ERotation>>().ElementAt(1).MouseDown(new NSEvent { ClickCount = 1 });
                Assert.Equal(ERotation.Rot90CW, editor.ViewModel.LabelObject.Rotation);

                editor.ViewModel.LabelObject.Rotation = ERotation.Rot180;
                Assert.Equal(ERotation.Rot180, rotation.SelectedValueItem);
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
                var properties = Find<LabelObjectPropertiesViewController>(Find<LabelDesignViewController>(_app.Main));
                DesignerApp.Outlet<TabButtonControl>(properties, "_labelPropButton").PerformClick(null);
                DesignerApp.Outlet<TabButtonControl>(properties, "_lineButton").PerformClick(null);
                ((LineObject)editor.ViewModel.LabelObject).Margin = new DYMOThickness { Left = 0.25f };
                Assert.Equal(0.25f, DesignerApp.Outlet<NSTextField>(Find<MarginEditingViewController>(editor), "_leftMarginTextField").FloatValue);
                DeleteSelected();
            });
        }

        [Fact]
        public void TheDateTimeEditorShowsAndSetsTheObjectsDateFormat()
        {
            DesignerApp.OnMain(() =>
            {
                var editor = (DatetimeObjectController)AddObject<IDateTimeObject>();
                var dates = DesignerApp.Outlet<DateFormatComboBox>(Find<DateTimeOptionsViewController>(editor), "_cbDates");
                var dateTime = editor.ViewModel.LabelObject;
                Assert.Equal(dateTime.Format, dates.SelectedItem.DateFormat);

                var other = dates.Items.First(i => i.DateFormat != dateTime.Format);
                DesignerApp.Outlet<NSMenu>(dates, "PopUpMenu").PerformActionForItem(dates.Items.IndexOf(other));
                Assert.Equal(other.DateFormat, dateTime.Format);
                DeleteSelected();
            });
        }
    }
}
