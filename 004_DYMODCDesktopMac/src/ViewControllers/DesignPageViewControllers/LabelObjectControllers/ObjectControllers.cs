/*
 * Two macOS property panels for label design objects, one for shapes and one for text, each tied
 * to a view model through the binding builder. In each, SetControlProperties sets titles,
 * expanders and control options, and InitializeBindings links view-model property paths to outlet
 * controls. The shape panel binds shape type, stroke and fill colors, dash pattern, stroke width
 * and rotation, and runs the add-shape command on a double-click. The text panel passes its view
 * model and label object to two child controllers captured in PrepareForSegue. It also grows or
 * shrinks its own height as its expanders open and close.
 */
using System;
using System.Drawing;
using System.IO;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using CoreText;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Converters;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    [Register("ShapeObjectController")]
    public class ShapeObjectController : BaseVMNoNewViewController<ShapeLabelObjectViewModel>
	{
        /// <summary>
        /// Supplies the display name for the panel title; it may stay null, in which case the title
        /// is empty.
        /// </summary>
        public ILabelObjectCapabilities Capabilities { get; set; }

        #region Constructors

        public ShapeObjectController(NativeHandle handle) : base(handle)
		{
            Initialize();
        }

		[ExportAttribute("initWithCoder:")]
        public ShapeObjectController(NSCoder coder) : base(coder)
		{
            Initialize();
        }

		public ShapeObjectController() : base("ShapeObject", NSBundle.MainBundle)
		{
            Initialize();
        }

        void Initialize()
		{
        }

		#endregion Constructors

		#region Overrides

		protected override void InitializeBindings() {
            // Shape type is bound both ways: the view model sets the selection, and the
            // SelectedShapeTypeChanged event of the control writes the user's choice back.
            Bindings.Add(Binding<EShapeType>.Create()
                .FromSource(ViewModel, "LabelObject.ShapeType")
                .ToDestination(_shapeSelectionControl, "SelectedShapeType")
                .OnDestinationEvent(_shapeSelectionControl, "SelectedShapeTypeChanged")
                .Bind()
            );

            // The stroke color control gets the current label, declared OneWay, so the control
            // receives the label but does not write it back.
            Bindings.Add(Binding<ILabel<ILayoutManager>>.Create()
                .FromSource(ViewModel, "CurrentLabel")
                .ToDestination(_strokeColorControl, "Label")
                .OneWay()
                .Bind()
            );

            // The stroke brush is converted to a DYMOColor for the picker; the fill brush binding
            // below uses the same converter settings.
            Bindings.Add(Binding<DYMOColor>.Create()
                .FromSource(ViewModel, "LabelObject.StrokeBrush")
                .ToDestination(_strokeColorControl, "CurrentSelectedColor")
                .WithConverter(new BrushToColorConverter())
                .IgnoreComparison()
                .Quiet()
                .Bind()
            );

            Bindings.Add(Binding<EDashPattern>.Create()
                .FromSource(ViewModel, "LabelObject.DashPattern")
                .ToDestination(_dashPatternComboBox, "SelectedItem")
                .Bind()
            );

            Bindings.Add(Binding<ILabel<ILayoutManager>>.Create()
                .FromSource(ViewModel, "CurrentLabel")
                .ToDestination(_fillColorControl, "Label")
                .OneWay()
                .Bind()
            );

			// the extra transparent option only for fill color
			_fillColorControl.IsTransparentVisibility = true;

            Bindings.Add(Binding<DYMOColor>.Create()
               .FromSource(ViewModel, "LabelObject.FillBrush")
               .ToDestination(_fillColorControl, "CurrentSelectedColor")
               .WithConverter(new BrushToColorConverter())
               .IgnoreComparison()
               .Quiet()
               .Bind()
            );

            // The converter is built from the combo box's own item list, so a numeric stroke width
            // is matched against the widths the box actually offers.
            Bindings.Add(Binding<FormattedBorderWidth>.Create()
                .FromSource(ViewModel, "LabelObject.StrokeWidth")
                .ToDestination(_lineWidthComboBox, "SelectedItem")
                .WithConverter(new FormattedBorderWidthConverter(_lineWidthComboBox.Items))
                .Bind()
            );

            Bindings.Add(Binding<ERotation>.Create()
                .FromSource(ViewModel, "LabelObject.Rotation")
                .ToDestination(_rotationControl, "SelectedValueItem")
                .Bind()
            );

            // Visibility is the inverse of RotationEnabled: enabled true gives Hidden false and
            // shows the control, enabled false hides it.
            Bindings.Add(Binding<bool>.Create()
               .FromSource(ViewModel, "LabelObject.RotationEnabled")
               .ToDestination(_rotationControl, "Hidden")
               .WithConverter(new InverseBoolConverter())
               .OneWay()
               .Bind()
            );

            // Double-clicking a shape runs AddShapeCommand, with the control's SelectedShapeType
            // at that moment passed as the command parameter.
            Bindings.Add(CommandBinding.Create()
                .OnEvent(_shapeSelectionControl, "DoubleClickShape")
                .Execute(ViewModel.AddShapeCommand)
                .WithBoundParameter(_shapeSelectionControl, "SelectedShapeType")
                .Bind()
            );
        }

        protected override void SetControlProperties()
        {
            base.SetControlProperties();
            // Seeds the selection straight from the view model, in addition to the shape type
            // binding.
            _shapeSelectionControl.SelectedShapeType = ViewModel.LabelObject.ShapeType;
            _shapeTitle.StringValue = Capabilities?.DisplayName ?? String.Empty;
            _shapeTitle.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.Transparent, UIColors.TextColor);

            // The shape options section starts expanded and the layout section starts collapsed.
            _shapeExpander.ContentView = _shapeSelectionControl;
            _shapeExpander.IsExpanded = true;
            _shapeExpander.HeaderText = EditPropertiesLoc.Options;

            _layoutExpander.ContentView = _layoutView;
            _layoutExpander.IsExpanded = false;
            _layoutExpander.HeaderText = EditPropertiesLoc.Layout;

            // stroke color setup
            _strokeColorControl.Icon = "border-color-14";
			_strokeColorControl.IsTransparentVisibility = false;
            // Stroke and fill pickers open their pop-overs toward opposite sides, and only the
            // fill picker offers the transparent choice.
            _strokeColorControl.PopOverPlacement = EPopOverPlacement.BottomLeft;

            _fillColorControl.Icon = "fill-14";
            _fillColorControl.IsTransparentVisibility = true;
            _fillColorControl.PopOverPlacement = EPopOverPlacement.BottomRight;

            // Dash changes are also handled here, beyond the dash pattern binding, so that the
            // stroke width can be corrected before the pattern is applied.
            _dashPatternComboBox.SelectedItemChanged += SelectedDashChanged;
        }

        /// <summary>
        /// Raises a stroke width below 1 to 1.0 before storing the chosen dash pattern; for
        /// example, 0 or 0.5 becomes 1.0 while 2 stays 2. The width is set first, so the pattern is
        /// never stored against a sub-unit stroke.
        /// </summary>
        private void SelectedDashChanged(object sender, EventArgs e)
        {
            if (ViewModel.LabelObject.StrokeWidth < 1)
            {
                ViewModel.LabelObject.StrokeWidth = 1.0f;
            }
            ViewModel.LabelObject.DashPattern = _dashPatternComboBox.SelectedItem;
        }

        #endregion Overrides

        #region Designer outlets and actions

        [Outlet]
        private DashPatternComboBox _dashPatternComboBox { get; set; }

        [Outlet]
        private ColorSelectionControl _fillColorControl { get; set; }

        [Outlet]
        private ExpanderControl _layoutExpander { get; set; }

        [Outlet]
        private NSView _layoutView { get; set; }

        [Outlet]
        private FormattedBorderWidthComboBox _lineWidthComboBox { get; set; }

        [Outlet]
        private RotationSegmentedControl _rotationControl { get; set; }

        [Outlet]
        private ExpanderControl _shapeExpander { get; set; }

        [Outlet]
        private ShapeSelectionControl _shapeSelectionControl { get; set; }

        [Outlet]
        private NSTextField _shapeTitle { get; set; }

        [Outlet]
        private ColorSelectionControl _strokeColorControl { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and then nulls it, so a second call skips outlets
        /// already released.
        /// </summary>
        private void ReleaseDesignerOutlets()
		{
            if (_shapeExpander != null) {
                _shapeExpander.Dispose();
                _shapeExpander = null;
            }

            if (_shapeSelectionControl != null)
            {
                _shapeSelectionControl.Dispose();
                _shapeSelectionControl = null;
            }

            if (_layoutExpander != null)
            {
                _layoutExpander.Dispose();
                _layoutExpander = null;
            }

            if (_layoutView != null)
            {
                _layoutView.Dispose();
                _layoutView = null;
            }
            
            if (_strokeColorControl != null)
			{
                _strokeColorControl.Dispose();
                _strokeColorControl = null;
            }

			if (_fillColorControl != null)
			{
				_fillColorControl.Dispose();
				_fillColorControl = null;
			}

			if (_dashPatternComboBox != null)
			{
				_dashPatternComboBox.Dispose();
				_dashPatternComboBox = null;
			}

			if (_lineWidthComboBox != null)
			{
				_lineWidthComboBox.Dispose();
				_lineWidthComboBox = null;
			}

			if (_rotationControl != null)
			{
				_rotationControl.Dispose();
				_rotationControl = null;
			}

			if (_shapeTitle != null)
			{
				_shapeTitle.Dispose();
				_shapeTitle = null;
			}
		}

		#endregion Designer outlets and actions
	}

    [Register("TextObjectController")]
	public class TextObjectController : BaseVMNoNewViewController<TextLabelObjectViewModel>
	{
        /// <summary>
        /// Child controllers of embedded segues, assigned in PrepareForSegue; InitializeBindings
        /// uses both as binding destinations, so they must be set before it runs.
        /// </summary>
        private BorderEditingViewController _borderEditingVC;
        private TextFormatEditingController _textFormatEditingVC;

        /// <summary>
        /// Supplies the display name for the panel title; null gives an empty title.
        /// </summary>
        public ILabelObjectCapabilities Capabilities { get; set; }

        #region Constructors

        public TextObjectController(NativeHandle handle) : base(handle)
		{
            Initialize();
        }

		[ExportAttribute("initWithCoder:")]
        public TextObjectController(NSCoder coder) : base(coder)
		{
            Initialize();
        }

		public TextObjectController() : base("TextObject", NSBundle.MainBundle)
		{
            Initialize();
        }

        void Initialize()
		{
        }

        #endregion Constructors

        #region Overrides

        protected override void SetControlProperties()
        {
            base.SetControlProperties();

            _titleLabel.StringValue = Capabilities?.DisplayName ?? String.Empty;
            _titleLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.Transparent, UIColors.TextColor);

            _formatExpanderCtrl.HeaderText = EditPropertiesLoc.Format;
            _formatExpanderCtrl.ContentView = _formatEditingContainerView;
            // Both expanders report to ExpanderValueChanged, which keeps ViewHeight in step with
            // the content that is shown.
            _formatExpanderCtrl.OnValueChangeScroll += ExpanderValueChanged;
            _formatExpanderCtrl.IsExpanded = true;

            _layoutExpanderCtrl.HeaderText = EditPropertiesLoc.Layout;
            _layoutExpanderCtrl.ContentView = _layoutEditingView;
            _layoutExpanderCtrl.OnValueChangeScroll += ExpanderValueChanged;
            _layoutExpanderCtrl.IsExpanded = false;
        }

        protected override void InitializeBindings()
        {
            // Removes any existing bindings first, so a repeated call does not add a second set on
            // top of the first.
            this.ClearBindings();

            // Binds the controller's own ViewModel property, not a path on it, so each new view
            // model assigned here is passed on to the format editor.
            Bindings.Add(Binding<BaseTextLabelObjectViewModel<ITextObject>>.Create()
                .FromSource(this, "ViewModel")
                .ToDestination(_textFormatEditingVC, "TextViewModel")
                .OneWay()
                .Bind()
            );

            // Rotation is two-way: the control's OnValueChanged event writes the user's choice
            // back to the label object.
            Bindings.Add(Binding<ERotation>.Create()
                .FromSource(ViewModel, "LabelObject.Rotation")
                .ToDestination(_rotationSegmCtrl, "SelectedValueItem")
                .OnDestinationEvent(_rotationSegmCtrl, "OnValueChanged")
                .Bind()
            );

            // The label object itself is handed to the border editor as its border context,
            // together with the current label below.
            Bindings.Add(Binding<ISupportsBorder>.Create()
                .FromSource(ViewModel, "LabelObject")
                .ToDestination(_borderEditingVC, "BorderContext")
                .OneWay()
                .Bind()
            );

            Bindings.Add(Binding<ILabel<ILayoutManager>>.Create()
                .FromSource(ViewModel, "CurrentLabel")
                .ToDestination(_borderEditingVC, "Label")
                .OneWay()
                .Bind()
            );
        }

        /// <summary>
        /// Keeps only the two known child controllers. The `as` cast leaves a field null if the
        /// destination has a different type, and any other segue identifier is ignored.
        /// </summary>
        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
		{
            if (segue.Identifier == "borderEditingSegue")
			{
                _borderEditingVC = segue.DestinationController as BorderEditingViewController;
            }
			else if (segue.Identifier == "textEditingSegue")
			{
                _textFormatEditingVC = segue.DestinationController as TextFormatEditingController;
            }
        }

        /// <summary>
        /// Adds the content height to ViewHeight when an expander opens and subtracts it when it
        /// closes; with content 120 points high, opening adds 120 and closing removes 120. A sender
        /// that is not an ExpanderControl changes nothing.
        /// </summary>
        void ExpanderValueChanged(object sender, EventArgs e)
        {
            var exander = sender as ExpanderControl;
            if (exander != null)
            {
                ViewHeight += (exander.IsExpanded ? 1 : -1) * (float)exander.ContentView.Frame.Size.Height;
            }
        }

        #endregion Overrides

        #region Designer outlets and actions

        [Outlet]
        private NSView _formatEditingContainerView { get; set; }

        [Outlet]
        private ExpanderControl _formatExpanderCtrl { get; set; }

        [Outlet]
        private NSView _layoutEditingView { get; set; }

        [Outlet]
        private ExpanderControl _layoutExpanderCtrl { get; set; }

        [Outlet]
        private RotationSegmentedControl _rotationSegmCtrl { get; set; }

        [Outlet]
        private NSTextField _titleLabel { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and then nulls it; the child controllers in the two
        /// fields are not touched here.
        /// </summary>
        void ReleaseDesignerOutlets()
		{
            if (_formatExpanderCtrl != null)
			{
                _formatExpanderCtrl.Dispose();
                _formatExpanderCtrl = null;
            }

            if (_layoutEditingView != null)
			{
                _layoutEditingView.Dispose();
                _layoutEditingView = null;
            }

            if (_layoutExpanderCtrl != null)
			{
                _layoutExpanderCtrl.Dispose();
                _layoutExpanderCtrl = null;
            }

            if (_rotationSegmCtrl != null)
			{
                _rotationSegmCtrl.Dispose();
                _rotationSegmCtrl = null;
            }

            if (_titleLabel != null)
			{
                _titleLabel.Dispose();
                _titleLabel = null;
            }

            if (_formatEditingContainerView != null)
			{
                _formatEditingContainerView.Dispose();
                _formatEditingContainerView = null;
            }
        }

        #endregion Designer outlets and actions
    }
}
