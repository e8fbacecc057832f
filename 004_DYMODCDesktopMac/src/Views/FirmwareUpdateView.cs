/*
 * A nib-based view bound to a FirmwareInfoViewModel that shows two image buttons, one for an
 * available firmware update and one for a firmware problem. SetControlProperties gives each button
 * its icon, style and tooltip. InitializeBindings ties the visibility of the content view and of
 * each button to view-model flags through inverted bool bindings applied on the main thread. Both
 * buttons run the same update command. Every binding goes into the caller's collection so the
 * caller can dispose it.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;

namespace DYMO.DCDesktop.Mac.Views
{
	[Register ("FirmwareUpdateView")]
	public partial class FirmwareUpdateView : BaseBindableView<FirmwareInfoViewModel>
	{
		#region Constructors

		[Export ("initWithCoder:")]
		public FirmwareUpdateView (NSCoder coder) : base (coder)
		{
		}
		
		[Export ("initWithFrame:")]
		public FirmwareUpdateView (CoreGraphics.CGRect frameRect) : base(frameRect)
		{
		}

		public FirmwareUpdateView (NativeHandle handle) : base (handle)
		{
		}

		#endregion

		#region BaseBindableView overrides

		protected override string NameOfNib
		{
			get
			{ 
				// Returned to the base class as the name of this view's nib.
				return "FirmwareUpdateView";
			}
		}

		public override void SetControlProperties ()
		{
			// Update available button controls
			_firmwareUpdateButton.ButtonImage = NSImage.ImageNamed ("firmware-icon");
			_firmwareUpdateButton.Style = DYMOButton.EDYMOButtonStyle.ImageButton;
			_firmwareUpdateButton.ToolTip = PrinterFirmwareUpdateLoc.UpdateAvailable;

			// Update problem button controls
			_firmwareProblemButton.ButtonImage = NSImage.ImageNamed ("firmware-icon-white");
			_firmwareProblemButton.Style = DYMOButton.EDYMOButtonStyle.ErrorImageButton;
			// The problem button reuses the UpdateAvailable tooltip rather than a separate text.
			_firmwareProblemButton.ToolTip = PrinterFirmwareUpdateLoc.UpdateAvailable;
		}
		
		public override void InitializeBindings (ICollection<IDisposable> bindings) 
		{
			// With no view model there is nothing to bind, so no bindings are added and the
			// controls keep their nib state.
			if (ViewModel == null)
			{
				return;
			}
			// InverseBoolConverter maps HasFirmwareInfo to Hidden. For example, false gives Hidden
			// true, so the whole content view disappears. OneWay means changes to the view are
			// never written back.
			bindings.Add (Binding<bool>.Create ().FromSource (ViewModel, x => x.HasFirmwareInfo).ToDestination (_contentView, x => x.Hidden).WithConverter (new InverseBoolConverter ()).OneWay ().OnMainThread ().Bind ());
			
			// Firmware update button command and visibility
            bindings.Add (CommandBinding.Create ().WhenButtonPressed (_firmwareUpdateButton).Execute (ViewModel.UpdatePrinterFirmwareCommand).Bind ());
            // With the same inversion, the update button is visible only while HasFirmwareUpdate
            // is true.
            bindings.Add (Binding<bool>.Create().FromSource(ViewModel, x => x.HasFirmwareUpdate).ToDestination(_firmwareUpdateButton, x => x.Hidden).WithConverter(new InverseBoolConverter()).OneWay().OnMainThread().Bind());

            // Firmware problem button command and visibility
            bindings.Add (CommandBinding.Create ().WhenButtonPressed (_firmwareProblemButton).Execute (ViewModel.UpdatePrinterFirmwareCommand).Bind ());
            // This button runs the same UpdatePrinterFirmwareCommand as the update button, and its
            // visibility follows HasFirmwareProblem. If both flags are true, both buttons show at
            // once.
            bindings.Add (Binding<bool>.Create().FromSource(ViewModel, x => x.HasFirmwareProblem).ToDestination(_firmwareProblemButton, x => x.Hidden).WithConverter(new InverseBoolConverter()).OneWay().OnMainThread().Bind());
		}
		#endregion
	}
}
