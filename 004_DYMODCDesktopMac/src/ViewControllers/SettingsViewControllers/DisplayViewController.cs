/*
 * Runs the display-resolution settings pane. A combo box lists the view model's AvailableDPIs,
 * each row drawn by GenerateDPIView as a localized pixels-per-inch label. ScreenDPI is bound to
 * the combo's selection and to the constants of a sample square's width and height constraints.
 * Both constraints use the same source and the same kind of converter, so they always get equal
 * constants and the square keeps equal sides as the chosen DPI changes.
 */
using System;
using System.Runtime.InteropServices;
using AppKit;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers
{
	[Register(nameof(DisplayViewController))]
	public class DisplayViewController : BaseVMNoNewViewController<DisplayViewModel>
	{
		#region Constructors

		#region Constructors

		// Called when created from unmanaged code
		public DisplayViewController(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public DisplayViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Builds the controller in code from the Display resource in the main bundle. The outlets
		/// connect only if that name matches.
		/// </summary>
		public DisplayViewController() : base("Display", NSBundle.MainBundle)
		{
			Initialize();
		}

		void Initialize()
		{
		
		}

		#endregion
		protected override void SetControlProperties()
		{
			// WantsLayer is set first because the following line reads View.Layer and assumes it
			// exists.
			View!.WantsLayer = true;
			View.Layer!.BackgroundColor = UIColors.UIMain.CGColor;

			//set strings
			_displayTextField.StringValue = PreferencesLoc.Display;
			_displayHelpTextField.StringValue = PreferencesLoc.DisplayLongText;

			//set labels style
			_displayTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
			_displayHelpTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);

			// ViewModel must already be set here. GenerateDPIView is passed as the factory that
			// turns each DPI value into the view shown for it.
			_resolutionComboBox.SetDataSource(GenerateDPIView, ViewModel!.AvailableDPIs);
		}

		protected override void InitializeBindings()
		{
			// Links ScreenDPI to the combo's SelectedItem with no OneWay call, unlike the two
			// constraint bindings below.
			Bindings.Add(Binding<float>.Create()
				.FromSource(ViewModel!, nameof(ViewModel.ScreenDPI))
				.ToDestination(_resolutionComboBox, "SelectedItem")
				.Bind());

			// The float is converted to the NFloat type that a layout constraint's Constant uses.
			// OneWay means only ScreenDPI sets the constant.
			Bindings.Add(Binding<NFloat>.Create()
				.FromSource(ViewModel!, nameof(ViewModel.ScreenDPI))
				.ToDestination(_squareWidthConstraint, "Constant")
				.WithConverter(new FloatToNFloatConverter())
				.OneWay()
				.Bind());

			// Mirrors the width binding so that height and width always receive the same value.
			Bindings.Add(Binding<NFloat>.Create()
				.FromSource(ViewModel!, nameof(ViewModel.ScreenDPI))
				.ToDestination(_squareHeightConstraint, "Constant")
				.WithConverter(new FloatToNFloatConverter())
				.OneWay()
				.Bind());
		}

		/// <summary>
		/// Builds a new read-only label for one DPI value. String.Format uses the current culture,
		/// so a value of 96.5 appears as 96,5 under cultures that use a comma decimal separator.
		/// </summary>
		private NSView GenerateDPIView(float dpi)
		{
			var textField = new NSTextField() { Cell = new VerticallyCenteredTextFieldCell() };

			var dpiString = String.Format(PreferencesLoc.PixelsPerInch, dpi);

            var attributedDPIString = new NSMutableAttributedString(dpiString);
			textField.AttributedStringValue = attributedDPIString;
			
			// Not editable, not selectable and with no background, so the field acts as a plain
			// label in the combo row.
			textField.Editable = false;
            textField.DrawsBackground = false;
            textField.Selectable = false;

            // The Aqua appearance gives the label the light system look whatever appearance the
            // app is using.
            textField.Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
            textField.SetStyle(NSTextFieldExtension.EStyles.Body);

            return textField;
		}
		#endregion

		#region Outlets

		[Outlet]
		private NSTextField _displayHelpTextField { get; set; }

		[Outlet]
		private NSTextField _displayTextField { get; set; }

		[Outlet]
		private ResolutionComboBox _resolutionComboBox { get; set; }

		[Outlet]
		private NSLayoutConstraint _squareHeightConstraint { get; set; }

		[Outlet]
		private NSLayoutConstraint _squareWidthConstraint { get; set; }

		/// <summary>
		/// Disposes each non-null outlet and clears it, so a second call does nothing.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_displayHelpTextField != null)
			{
				_displayHelpTextField.Dispose();
				_displayHelpTextField = null;
			}

			if (_displayTextField != null)
			{
				_displayTextField.Dispose();
				_displayTextField = null;
			}

			if (_squareHeightConstraint != null)
			{
				_squareHeightConstraint.Dispose();
				_squareHeightConstraint = null;
			}

			if (_squareWidthConstraint != null)
			{
				_squareWidthConstraint.Dispose();
				_squareWidthConstraint = null;
			}

			if (_resolutionComboBox != null)
			{
				_resolutionComboBox.Dispose();
				_resolutionComboBox = null;
			}
		}
		#endregion
	}
}
