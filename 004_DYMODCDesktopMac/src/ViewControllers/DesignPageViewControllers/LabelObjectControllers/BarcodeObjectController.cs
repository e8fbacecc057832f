/*
 * Drives the barcode properties panel for a BarcodeLabelObjectViewModel. SetControlProperties
 * fills in fixed titles and styles, opens the properties expander, collapses the layout one, loads
 * the barcode type list and sets the starting radio states. InitializeBindings links view-model
 * paths such as LabelObject.Data, ShowText and the font info to the panel's controls. The
 * Above/Below radio handlers and ViewDidAppear write to the same IsTextAbove, IsTextBelow and
 * ShowText values as the bindings, so these must agree.
 */
using System;
using AppKit;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Converters;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
	public partial class BarcodeObjectController : BaseVMNoNewViewController<BarcodeLabelObjectViewModel>
	{
		/// <summary>
		/// Only its DisplayName is read, as the panel title.
		/// </summary>
		public ILabelObjectCapabilities Capabilities { get; set; }

		#region Constructor
		public BarcodeObjectController(ObjCRuntime.NativeHandle handle) : base(handle)
		{

		}

		[Export("initWithCoder:")]
		public BarcodeObjectController(NSCoder coder) : base(coder)
		{

		}

		/// <summary>
		/// Loads the BarcodeObject nib from the main bundle. The other two constructors are used
		/// when the runtime creates the controller from a native handle or an archive.
		/// </summary>
		public BarcodeObjectController() : base("BarcodeObject", NSBundle.MainBundle)
		{

		}
		#endregion

		protected override void SetControlProperties()
		{
			base.SetControlProperties();

			// If Capabilities or its DisplayName is null, the title is set to an empty string.
			_barcodeTitle.StringValue = Capabilities?.DisplayName ?? string.Empty;

			_barcodeExpanderControl.HeaderText = EditPropertiesLoc.Properties;
			_barcodeExpanderControl.ContentView = _barcodeOptionsView;
			_barcodeExpanderControl.IsExpanded = true;

			_layoutExpanderControl.HeaderText = EditPropertiesLoc.Layout;
			_layoutExpanderControl.ContentView = _layoutOptionsView;
			_layoutExpanderControl.IsExpanded = false;

			// The list comes from the view model; the LabelObject.BarcodeType binding picks the
			// selected entry from it.
			_barcodeComboBox.SetValues(ViewModel.BarcodeTypes);

			_dataInputControl.Title = EditPropertiesLoc.BarcodeData;
			// MaxChars is still bound below from MaxBarcodeLength.
			_dataInputControl.RestrictLengthToMaxChars = false;

			_showTextLabel.StringValue = EditPropertiesLoc.ShowText;
			_showTextLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);

			// Here the text editor shows only font name, size and style; auto size, alignment and
			// colour options are hidden.
			_textFormatEditCtrl.HideAutoTextSize();
			_textFormatEditCtrl.HideAlignmentOptions();
			_textFormatEditCtrl.HideColorOptions();

			_aboveRadioButton.Title = EditPropertiesLoc.Above;
			_belowRadioButton.Title = EditPropertiesLoc.Below;

			// When IsTextAbove is false, Below is turned on whatever IsTextBelow holds.
			if (ViewModel.IsTextAbove)
			{
				_aboveRadioButton.State = NSCellStateValue.On;
				_belowRadioButton.State = NSCellStateValue.Off;
			}
			else
			{
				_aboveRadioButton.State = NSCellStateValue.Off;
				_belowRadioButton.State = NSCellStateValue.On;
			}

			// The handlers set both view-model flags together, so one radio button is on and the
			// other off.
			_aboveRadioButton.Activated += _aboveRadioButton_Activated;
			_belowRadioButton.Activated += _belowRadioButton_Activated;
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();

			//For reasons that i don't understand they are not correctly set before view appears
			//so we need to 'forze' them
			_showTextToggleSwitch.Checked = ViewModel.ShowText;
			// Both states are read from the view model, which also feeds the IsTextAbove and
			// IsTextBelow bindings.
			_aboveRadioButton.State = ViewModel.IsTextAbove ? NSCellStateValue.On : NSCellStateValue.Off;
			_belowRadioButton.State = ViewModel.IsTextBelow ? NSCellStateValue.On : NSCellStateValue.Off;
		}

		/// <summary>
		/// Properties are named by string paths, so renaming a view-model or control property means
		/// updating the matching path here. Each binding is kept in Bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			Bindings.Add(
				Binding<EBarcodeType>.Create()
				.FromSource(ViewModel, "LabelObject.BarcodeType")
				.ToDestination(_barcodeComboBox, "SelectedItem")
				.Bind()
			);

			Bindings.Add(
				Binding<string>.Create()
				.FromSource(ViewModel, "LabelObject.Data")
				.ToDestination(_dataInputControl, "InputValue")
				.WithConverter(new StringToDataStringConverter())
				.Quiet()
				.Bind()
			);

			Bindings.Add(
				Binding<uint>.Create()
				.FromSource(ViewModel, "MaxBarcodeLength")
				.ToDestination(_dataInputControl, "MaxChars")
				.Quiet()
				.Bind()
			);

			Bindings.Add(
				Binding<bool>.Create()
				.FromSource(ViewModel, "ShowText")
				.ToDestination(_showTextToggleSwitch, "Checked")
				.Bind()
			);

			// InverseBoolConverter hides the show-text container when BarcodeAllowsText is false.
			Bindings.Add(
				Binding<bool>.Create()
				.FromSource(ViewModel, "BarcodeAllowsText")
				.ToDestination(_showTextContainer, "Hidden")
				.WithConverter(new InverseBoolConverter())
				.OneWay()
				.Bind()
			);

			// This single converter, between NSCellStateValue and bool, serves both radio
			// bindings.
			var yesNoToBoolConverter = ValueConverterFactory<NSCellStateValue>.CreateValueConverter(typeof(NSCellStateValue), typeof(bool));

			Bindings.Add(
				   Binding<NSCellStateValue>.Create()
					.FromSource(ViewModel, "IsTextAbove")
					.ToDestination(_aboveRadioButton, "State")
					.WithConverter(yesNoToBoolConverter)
					.Bind()
			);

			Bindings.Add(
				Binding<NSCellStateValue>.Create()
					.FromSource(ViewModel, "IsTextBelow")
					.ToDestination(_belowRadioButton, "State")
					.WithConverter(yesNoToBoolConverter)
					.Bind()
			);

			// The text section's Hidden value comes from two inputs, BarcodeAllowsText and the
			// toggle's Checked state, combined by NotAndConverter.
			Bindings.Add(
				MultiBinding<bool>.Create()
					.WithSource(Binding<object>.Create().FromSource(ViewModel, "BarcodeAllowsText"))
					.WithSource(Binding<object>.Create().FromSource(_showTextToggleSwitch, "Checked"))
					.WithConverter(new NotAndConverter())
					.ToDestination(_textSectionCustomView, "Hidden")
					.OneWay()
					.Bind()
			);

			// BarcodeError feeds two bindings: this one shows its display name as the error text,
			// and the next one turns it into the valid indicator.
			Bindings.Add(
			   Binding<string>.Create()
				.FromSource(ViewModel, "LabelObject.BarcodeError")
				.WithConverter(new EnumDisplayNameConverter<BarcodeError>())
				.ToDestination(_dataInputControl, "ErrorText")
				.OneWay()
				.Bind()
			);

			Bindings.Add(
			   Binding<bool>.Create()
				.FromSource(ViewModel, "LabelObject.BarcodeError")
				.WithConverter(new NoAnyBarcodeErrorsConverter())
				.ToDestination(_dataInputControl, "IndicateIsValid")
				.OneWay()
				.Bind()
			);

			// The CurrentFontInfoChanged event on the text editor drives this binding's
			// destination side.
			Bindings.Add(
				Binding<string>.Create()
					.FromSource(ViewModel, "LabelObject.FontInfo.FontName")
					.ToDestination(_textFormatEditCtrl, "CurrentFontName")
					.OnDestinationEvent<string>(_textFormatEditCtrl, "CurrentFontInfoChanged")
					.Bind()
			);

			Bindings.Add(
				Binding<EnumerableCollection<string>>.Create()
					.FromSource(ViewModel, "FontSizes")
					.ToDestination(_textFormatEditCtrl, "FontSizes")
					.OneWay()
					.Bind()
			);

			Bindings.Add(
				Binding<string>.Create()
					.FromSource(ViewModel, "SelectedFontSize")
					.ToDestination(_textFormatEditCtrl, "CurrentFontSize")
					.OnDestinationEvent<string>(_textFormatEditCtrl, "CurrentFontSizeChanged")
					.Bind()
			);
			
			// Bold, italic and underline all listen to the same CurrentFontStyleChanged event.
			Bindings.Add(
				 Binding<bool>.Create()
					 .FromSource(ViewModel, "LabelObject.FontInfo.IsBold")
					 .ToDestination(_textFormatEditCtrl, "IsBoldStyle")
					 .OnDestinationEvent<bool>(_textFormatEditCtrl, "CurrentFontStyleChanged")
					 .Bind()
			);

			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "LabelObject.FontInfo.IsItalic")
					.ToDestination(_textFormatEditCtrl, "IsItalicStyle")
					.OnDestinationEvent<bool>(_textFormatEditCtrl, "CurrentFontStyleChanged")
					.Bind()
			);

			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "LabelObject.FontInfo.IsUnderline")
					.ToDestination(_textFormatEditCtrl, "IsUnderlineStyle")
					.OnDestinationEvent<bool>(_textFormatEditCtrl, "CurrentFontStyleChanged")
					.Bind()
			);

			Bindings.Add(
				Binding<EBarcodeSize>.Create()
					.FromSource(ViewModel, "LabelObject.BarcodeSize")
					.ToDestination(_barcodeSizeComboBox, "SelectedItem")
					.Bind()
			);

			// The size combo box is hidden when BarcodeIsResizable is false.
			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "BarcodeIsResizable")
					.ToDestination(_barcodeSizeComboBox, "Hidden")
					.WithConverter(new InverseBoolConverter())
					.OneWay()
					.Bind()
			);

			// Alignment and rotation map straight onto the segment controls' SelectedValueItem.
			Bindings.Add(
				Binding<EHorizAlignment>.Create()
					.FromSource(ViewModel, "LabelObject.HorizontalAlignment")
					.ToDestination(_horizAlignmentSegmentController, "SelectedValueItem")
					.Bind()
			);

			Bindings.Add(
				Binding<ERotation>.Create()
					.FromSource(ViewModel, "LabelObject.Rotation")
					.ToDestination(_rotationSegmentController, "SelectedValueItem")
					.Bind()
			);
		}

		/// <summary>
		/// Clears IsTextBelow at the same time, so clicking Above never leaves both flags true.
		/// </summary>
		void _aboveRadioButton_Activated(object sender, EventArgs e)
		{
			ViewModel.IsTextAbove = true;
			ViewModel.IsTextBelow = false;
		}

		/// <summary>
		/// Mirrors the Above handler, with the flags reversed.
		/// </summary>
		void _belowRadioButton_Activated(object sender, EventArgs e)
		{
			ViewModel.IsTextAbove = false;
			ViewModel.IsTextBelow = true;
		}
	}
}
