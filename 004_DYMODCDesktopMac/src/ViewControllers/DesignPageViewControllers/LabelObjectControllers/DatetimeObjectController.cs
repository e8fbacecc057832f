/*
 * Drives the property panel for a date/time label object, with three collapsible sections
 * (options, format and layout) and a rotation selector. Child view controllers arrive through
 * storyboard segues: PrepareForSegue stores each one in a field and gives some of them starting
 * values from the view model. InitializeBindings then binds those stored controllers to the view
 * model, so it expects the segues to have run already, since the fields stay null until then. Each
 * expander reports expand and collapse to ExpanderValueChanged, which grows or shrinks ViewHeight
 * so the panel's height follows the open sections.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.LabelAPI.Interfaces;
using DYMO.Application.Mac.ViewControllers;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
	/// <summary>
	/// Datetime object controller.
	/// </summary>
	[Register ("DatetimeObjectController")]
	public class DatetimeObjectController : BaseVMNoNewViewController<DateTimeLabelObjectViewModel>
	{
		#region Propeties


		/// <summary>
		/// Capabilities of item.
		/// </summary>
		public ILabelObjectCapabilities Capabilities { get; set;}


		#endregion // Propeties

		/// <summary>
		/// Child controllers, assigned only in PrepareForSegue when the segue with the matching
		/// identifier runs, and null before that.
		/// </summary>
		DateTimeOptionsViewController _datetimeOptionsVC;
		BorderEditingViewController _borderEditingController;
		TextFormatEditingController _textFormatEditingVC;

		#region Constructors
		#region Native constructors
		// Called when created from unmanaged code
		public DatetimeObjectController(NativeHandle handle) : base(handle)
		{
			// Every constructor path calls Initialize, so setup shared by native, coder and XIB
			// creation belongs there.
			Initialize();
		}
		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public DatetimeObjectController(NSCoder coder) : base(coder)
		{
			Initialize();
		}
		// Call to load from the XIB/NIB file
		public DatetimeObjectController() : base("DatetimeObject", NSBundle.MainBundle)
		{
			Initialize();
		}
		#endregion // Native constructors

		/// <summary>
		/// Initialize this instance.
		/// </summary>
		void Initialize()
		{
		}
		#endregion // Constructors


		#region Overrides

		/// <summary>
		/// Sets the control properties (using VM values).
		/// </summary>
		protected override void SetControlProperties()
		{
			base.SetControlProperties();
			// Capabilities is set from outside; if it or its DisplayName is null the title is left
			// empty.
			_datetimeTitle.StringValue = Capabilities?.DisplayName ?? string.Empty;
			_datetimeTitle.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.Transparent, UIColors.TextColor);
			_optionsExpanderCtrl.HeaderText = EditPropertiesLoc.Options;
			_optionsExpanderCtrl.ContentView = _optionsContentView;
			// All three expanders use the same handler, which reads the sender to find which
			// section changed size.
			_optionsExpanderCtrl.OnValueChangeScroll += ExpanderValueChanged;
			// Options starts open while Format and Layout start collapsed.
			_optionsExpanderCtrl.IsExpanded = true;
			_formatExpanderCtrl.HeaderText = EditPropertiesLoc.Format;
			_formatExpanderCtrl.ContentView = _textFormatContainerView;
			_formatExpanderCtrl.OnValueChangeScroll += ExpanderValueChanged;
			_formatExpanderCtrl.IsExpanded = false;
			_layoutExpanderCtrl.HeaderText = EditPropertiesLoc.Layout;
			_layoutExpanderCtrl.ContentView = _layoutView;
			_layoutExpanderCtrl.OnValueChangeScroll += ExpanderValueChanged;
			_layoutExpanderCtrl.IsExpanded = false;
		}

		/// <summary>
		/// Initializes the child bindings.
		/// </summary>
		protected override void InitializeBindings ()
		{
			// The whole view model, typed as a text label view model over IDateTimeObject, becomes
			// the format controller's TextViewModel, flowing one way only.
			Bindings.Add(Binding<BaseTextLabelObjectViewModel<IDateTimeObject>>.Create().FromSource(this, nameof(ViewModel)).ToDestination(_textFormatEditingVC, nameof(_textFormatEditingVC.TextViewModel)).OneWay().Bind());
			Bindings.Add(Binding<IDateTimeObject>.Create().FromSource(ViewModel, nameof(ViewModel.LabelObject)).ToDestination(_datetimeOptionsVC, nameof(_datetimeOptionsVC.CurrentLabelObject)).OneWay().Bind());
			// This binding follows the path "LabelObject.Rotation" and, unlike the others, also
			// listens to the control's OnValueChanged, so a rotation the user picks is written
			// back to the label object.
			Bindings.Add(Binding<ERotation>.Create().FromSource (ViewModel, "LabelObject.Rotation").ToDestination(_rotationSegmCtrl, nameof(_rotationSegmCtrl.SelectedValueItem)).OnDestinationEvent(_rotationSegmCtrl, nameof(_rotationSegmCtrl.OnValueChanged)).Bind());
			// The border controller sees the label object through its ISupportsBorder side;
			// PrepareForSegue already assigns both values directly, so the controller has them
			// before these bindings exist.
			Bindings.Add(Binding<ISupportsBorder>.Create().FromSource(ViewModel, nameof(ViewModel.LabelObject)).ToDestination(_borderEditingController, nameof(_borderEditingController.BorderContext)).OneWay().Bind());
			Bindings.Add(Binding<ILabel<ILayoutManager>>.Create().FromSource(ViewModel, nameof(ViewModel.CurrentLabel)).ToDestination(_borderEditingController, nameof(_borderEditingController.Label)).OneWay().Bind());
		}

		/// <summary>
		/// Prepares for segue.
		/// </summary>
		/// <param name="segue">Segue.</param>
		/// <param name="sender">Sender.</param>
		public override void PrepareForSegue (NSStoryboardSegue segue, NSObject sender)
		{
			// Identifiers must match the storyboard's segue names; any other segue is ignored.
			switch (segue.Identifier)
			{
				case "datetimeOptionsSegue":
					_datetimeOptionsVC = segue.DestinationController as DateTimeOptionsViewController;
					// The options controller receives the view model itself, while its bound
					// CurrentLabelObject comes from the view model's LabelObject.
					_datetimeOptionsVC.VM = ViewModel;
					break;
				case "borderEditingSegue":
					_borderEditingController = segue.DestinationController as BorderEditingViewController;
					_borderEditingController.BorderContext = ViewModel.LabelObject;
					_borderEditingController.Label = ViewModel.CurrentLabel;
					break;
				case "textEditingSegue":
					_textFormatEditingVC = segue.DestinationController as TextFormatEditingController;
					break;
			}
		}
		#endregion // Overrides

		#region Helper Methods
		/// <summary>
		/// Expander get value changed
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event argument.</param>
		void ExpanderValueChanged(object sender, EventArgs e)
		{
			// Senders that are not an ExpanderControl are ignored.
			ExpanderControl expander = sender as ExpanderControl;
			if (expander != null)
			{
				// Uses the state after the change: with a content view 120 high, expanding adds
				// 120 to ViewHeight and collapsing subtracts 120.
				ViewHeight += (expander.IsExpanded ? 1 : -1) * (float)expander.ContentView.Frame.Size.Height;
			}
		}
		#endregion // Helper Methods

		#region Outlets
		/// <summary>
		/// Outlets are connected when the view is loaded from its XIB or storyboard.
		/// </summary>
		[Outlet]
		TitleTextField _datetimeTitle { get; set; }

		[Outlet]
		ExpanderControl _formatExpanderCtrl { get; set; }

		[Outlet]
		ExpanderControl _layoutExpanderCtrl { get; set; }

		[Outlet]
		NSView _layoutView { get; set; }

		[Outlet]
		NSView _optionsContentView { get; set; }

		[Outlet]
		ExpanderControl _optionsExpanderCtrl { get; set; }

		[Outlet]
		NSLayoutConstraint _optionsHeightConstraint { get; set; }

		[Outlet]
		RotationSegmentedControl _rotationSegmCtrl { get; set; }

		[Outlet]
		NSView _textFormatContainerView { get; set; }

		/// <summary>
		/// Disposes each connected outlet and sets it to null; the null checks skip any outlet that
		/// was never connected or was already released.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_datetimeTitle != null) {
				_datetimeTitle.Dispose ();
				_datetimeTitle = null;
			}

			if (_formatExpanderCtrl != null) {
				_formatExpanderCtrl.Dispose ();
				_formatExpanderCtrl = null;
			}

			if (_layoutExpanderCtrl != null) {
				_layoutExpanderCtrl.Dispose ();
				_layoutExpanderCtrl = null;
			}

			if (_layoutView != null) {
				_layoutView.Dispose ();
				_layoutView = null;
			}

			if (_optionsContentView != null) {
				_optionsContentView.Dispose ();
				_optionsContentView = null;
			}

			if (_optionsExpanderCtrl != null) {
				_optionsExpanderCtrl.Dispose ();
				_optionsExpanderCtrl = null;
			}

			if (_optionsHeightConstraint != null) {
				_optionsHeightConstraint.Dispose ();
				_optionsHeightConstraint = null;
			}

			if (_rotationSegmCtrl != null) {
				_rotationSegmCtrl.Dispose ();
				_rotationSegmCtrl = null;
			}

			if (_textFormatContainerView != null) {
				_textFormatContainerView.Dispose ();
				_textFormatContainerView = null;
			}
		}
		#endregion // Outlets
	}
}
