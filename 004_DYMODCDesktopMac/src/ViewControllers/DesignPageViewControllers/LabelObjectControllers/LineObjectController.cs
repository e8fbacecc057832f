/*
 * Provides the properties panel for a line object on a label design page. It connects the view
 * model's line type, stroke colour, dash pattern, stroke width and margins to AppKit controls
 * through the binding framework. SetControlProperties places the line picker and the layout view
 * inside two expanders. InitializeBindings wires each control, and a double-click on a line option
 * runs the view model's add-line command. PrepareForSegue captures the margin editor; the margins
 * binding uses whatever _marginController holds at the moment InitializeBindings runs.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Converters;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    [Register("LineObjectController")]
    public class LineObjectController : BaseVMNoNewViewController<LineLabelObjectViewModel>
    {
        /// <summary>
        /// Supplies the display name for the title field; when it is null, the title is left empty.
        /// </summary>
        public ILabelObjectCapabilities Capabilities { get; set; }
        /// <summary>
        /// Margin editor taken from the "MarginSegue" segue; it stays null until that segue has
        /// been prepared.
        /// </summary>
        private MarginEditingViewController _marginController;

        #region Constructors

        public LineObjectController (ObjCRuntime.NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public LineObjectController (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        public LineObjectController () : base ("LineObject", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Shared by all three constructors; it currently does no work.
        /// </summary>
        private void Initialize() {

        }
        #endregion

        #region BaseViewController Overrides
        /// <summary>
        /// The line-type binding pushes user choices back to the source when
        /// SelectedLineTypeChanged fires. The colour binding converts the view model's stroke brush
        /// to a colour. The label binding is one-way, so the colour control always sees the current
        /// label. The width converter is given _lineWidthComboBox.Items, so those items must
        /// already exist when this runs. The command binding passes the control's SelectedLineType
        /// as the AddLineCommand parameter.
        /// </summary>
        protected override void InitializeBindings()
        {
            // LineType
            Bindings.Add(Binding<LabelAPI.ELineType>.Create().FromSource(ViewModel, "LabelObject.LineType")
                .ToDestination(_lineSelectionControl, "SelectedLineType").OnDestinationEvent(_lineSelectionControl, "SelectedLineTypeChanged")
                .IgnoreComparison().Bind());

            // LineColor
            Bindings.Add(Binding<LabelAPI.DYMOColor>.Create().FromSource(ViewModel, "LabelObject.StrokeBrush")
                .ToDestination(_lineColorControl, "CurrentSelectedColor").WithConverter(new BrushToColorConverter()).Quiet().Bind());

            // Label
            Bindings.Add(Binding<LabelAPI.Interfaces.ILabel<LabelAPI.Interfaces.ILayoutManager>>.Create().FromSource(ViewModel, "CurrentLabel")
                .ToDestination(_lineColorControl, "Label")
                .OneWay().Bind());

            // DashPattern
            Bindings.Add(Binding<LabelAPI.EDashPattern>.Create().FromSource(ViewModel, "LabelObject.DashPattern")
                .ToDestination(_linePatternComboBox, "SelectedItem").Bind());

            // LineWidth
            Bindings.Add(Binding<Shared.FormattedBorderWidth>.Create().FromSource(ViewModel, "LabelObject.StrokeWidth")
                .ToDestination(_lineWidthComboBox, "SelectedItem")
                .WithConverter(new FormattedBorderWidthConverter(_lineWidthComboBox.Items)).Bind());

            // Margins
            Bindings.Add(Binding<LabelAPI.Interfaces.ILabelObject>.Create().FromSource(ViewModel, "LabelObject")
                .ToDestination(_marginController, "LabelObject")
                .OneWay().Bind());

            // Double-clicking a line option adds a line of the selected type
            Bindings.Add(CommandBinding.Create()
                .OnEvent(_lineSelectionControl, "DoubleClickLine")
                .Execute(ViewModel.AddLineCommand)
                .WithBoundParameter(_lineSelectionControl, "SelectedLineType")
                .Bind());
        }

        /// <summary>
        /// The options expander starts open and shows the line picker; the layout expander starts
        /// collapsed and holds the layout view.
        /// </summary>
        protected override void SetControlProperties()
        {
            _optionsExpander.ContentView = _lineSelectionControl;
            _layoutExpander.ContentView = _layoutView;

            _optionsExpander.IsExpanded = true;
            _layoutExpander.IsExpanded = false;

            // Falls back to an empty title when Capabilities is null or has no display name.
            _lineTitleTextField.StringValue = Capabilities?.DisplayName ?? string.Empty;

            _layoutExpander.HeaderText = EditPropertiesLoc.Layout;
            _optionsExpander.HeaderText = EditPropertiesLoc.Options;

            // The colour control shows the named border-colour icon, hides the transparent option
            // and opens its popover at the bottom left.
            _lineColorControl.Icon = "border-color-14";
            _lineColorControl.IsTransparentVisibility = false;
            _lineColorControl.PopOverPlacement = EPopOverPlacement.BottomLeft;
        }

        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            // Only the margin segue is handled; other segues are ignored and the base
            // implementation is not called.
            if (segue.Identifier == "MarginSegue")
            {
                _marginController = segue.DestinationController as MarginEditingViewController;
            }
        }
        #endregion

        #region Outlets
        [Outlet]
        private ExpanderControl _layoutExpander { get; set; }

        [Outlet]
        private NSView _layoutView { get; set; }

        [Outlet]
        private ColorSelectionControl _lineColorControl { get; set; }

        [Outlet]
        private DashPatternComboBox _linePatternComboBox { get; set; }

        [Outlet]
        private LineSelectionControl _lineSelectionControl { get; set; }

        [Outlet]
        private TitleTextField _lineTitleTextField { get; set; }

        [Outlet]
        private FormattedBorderWidthComboBox _lineWidthComboBox { get; set; }

        [Outlet]
        private ExpanderControl _optionsExpander { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null, so a second call skips outlets that were
        /// already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_layoutView != null)
            {
                _layoutView.Dispose();
                _layoutView = null;
            }

            if (_layoutExpander != null)
            {
                _layoutExpander.Dispose();
                _layoutExpander = null;
            }

            if (_lineColorControl != null)
            {
                _lineColorControl.Dispose();
                _lineColorControl = null;
            }

            if (_linePatternComboBox != null)
            {
                _linePatternComboBox.Dispose();
                _linePatternComboBox = null;
            }

            if (_lineSelectionControl != null)
            {
                _lineSelectionControl.Dispose();
                _lineSelectionControl = null;
            }

            if (_lineTitleTextField != null)
            {
                _lineTitleTextField.Dispose();
                _lineTitleTextField = null;
            }

            if (_lineWidthComboBox != null)
            {
                _lineWidthComboBox.Dispose();
                _lineWidthComboBox = null;
            }

            if (_optionsExpander != null)
            {
                _optionsExpander.Dispose();
                _optionsExpander = null;
            }
        }
        #endregion
    }
}
