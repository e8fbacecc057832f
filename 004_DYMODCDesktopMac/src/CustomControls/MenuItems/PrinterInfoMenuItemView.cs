/*
 * Shows one printer as a custom menu item view. The layout comes from the PrinterInfoMenuItemView
 * nib, and a PrinterInfoViewModel supplies the printer's name, icon, connection, battery, roll,
 * firmware and error state. It does this through one-way bindings that update the controls on the
 * main thread. The constructors store the view model first and then build the view, so the model
 * is already set when bindings are created. A BindingsExtension is told when the view gains or
 * loses a superview or window, and it is disposed with the view. A hidden check-mark image is
 * placed at the right edge.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	/// <summary>
	/// Registered under this name so the Objective-C runtime and the nib can refer to the class.
	/// </summary>
	[Register("PrinterInfoMenuItemView")]
	public class PrinterInfoMenuItemView : BaseCheckedMenuItemView, IBindingsExtension
	{
		/// <summary>
		/// Created in Initialize before the nib loads, told about appear and disappear events
		/// below, and disposed in Dispose(bool).
		/// </summary>
		private BindingsExtension _bindingsExtension;

		/// <summary>
		/// The outlet properties below are connected when the nib is loaded with this view as
		/// owner, so they stay null until Initialize has run.
		/// </summary>
		[Outlet]
		private NSImageView _batteryImageView { get; set; }

		[Outlet]
		private NSTextField _batteryInfoTextField { get; set; }

		[Outlet]
		private NSBox _batterySeparator { get; set; }

		[Outlet]
		private NSImageView _connectionStatusImageView { get; set; }

		[Outlet]
		private NSTextField _connectionStringTextField { get; set; }

		/// <summary>
		/// Its Hidden flag follows CurrentRollInfoVM.IsApplicable, the same source as the
		/// consumable text field, so both change together.
		/// </summary>
		[Outlet]
		private NSBox _consumabelSeparator { get; set; }

		[Outlet]
		private NSTextField _consumableTextField { get; set; }

		[Outlet]
		private NSImageView _errorsImageView { get; set; }

		[Outlet]
		private FirmwareUpdateView _firmwareUpdateView { get; set; }

		/// <summary>
		/// Top-level container from the nib; Initialize gives it the requested frame and adds it as
		/// this view's subview.
		/// </summary>
		[Outlet]
		private NSView _mainView { get; set; }

		[Outlet]
		private NSImageView _printerImageView { get; set; }

		[Outlet]
		private NSTextField _printerNameTextField { get; set; }

		[Outlet]
		private RollInfoView _rollInfoView { get; set; }

		[Outlet]
		private TwinRollInfoView _twinRollInfoView { get; set; }

		/// <summary>
		/// Uses CGRect.Empty, so the nib content starts with an empty frame, and the check-mark
		/// position is computed from whatever Frame the base constructor gave this view.
		/// </summary>
		public PrinterInfoMenuItemView(PrinterInfoViewModel printerInfo, PrinterInfoMenuItem menuItem)
			: base(menuItem)
		{
			// Assigned before Initialize so it is in place by the time bindings are requested;
			// InitializeBindings adds nothing while it is null.
			ViewModel = printerInfo;
			Initialize(CGRect.Empty);
		}

		public PrinterInfoMenuItemView(PrinterInfoViewModel printerInfo, PrinterInfoMenuItem menuItem, CoreGraphics.CGRect frame)
			: base(menuItem, frame)
		{
			ViewModel = printerInfo;
			Initialize(frame);
		}

		/// <summary>
		/// Order matters: the nib must be loaded before _mainView or _printerImageView are touched,
		/// since both are null until then, and LayoutControls reads the printer image frame to
		/// place the check mark.
		/// </summary>
		private void Initialize(CGRect frame)
		{
			_bindingsExtension = new BindingsExtension(this);
			NSArray topLevelObjects;
			// Loading with this as owner connects the [Outlet] properties; the returned top-level
			// objects are not used afterwards.
			NSBundle.MainBundle.LoadNibNamed("PrinterInfoMenuItemView", this, out topLevelObjects);
			_mainView.Frame = frame;
			AddSubview(_mainView);
			LayoutControls();
		}

		protected override void LayoutControls()
		{
			// Puts the check mark at the right edge, vertically centred on the printer icon. For
			// example, with Frame.Width 300, CheckPad 5 and CheckSize 16, checkX is 300 - 26 = 274
			// and the image starts at x = 279, leaving CheckPad to the right.
			double checkX = (double)Frame.Width - (2 * CheckPad + CheckSize);
			// Centres on the printer image: with a frame top of 10, height 40 and CheckSize 16,
			// checkY is 10 + (40 - 16) / 2 = 22.
			double checkY = (double)_printerImageView.Frame.Top + ((double)_printerImageView.Frame.Height - CheckSize) / 2;
			CheckView = new NSImageView(new CGRect(new CGPoint(CheckPad + checkX, checkY), new CGSize(CheckSize, CheckSize)));
			// It starts hidden, and nothing in this class shows it.
			CheckView.Hidden = true;
			CheckView.Image = NSImage.ImageNamed("check");
			AddSubview(CheckView);
		}

        public PrinterInfoViewModel ViewModel { get; }

        /// <summary>
        /// Attaching to or detaching from a superview switches the bindings extension on or off.
        /// ViewDidMoveToWindow does the same for the window, so one move can reach the extension
        /// through both methods.
        /// </summary>
        public override void ViewDidMoveToSuperview()
        {
            base.ViewDidMoveToSuperview();

            if (Superview == null)
            {
                _bindingsExtension.OnViewDisappear();
            }
            else
            {
                _bindingsExtension.OnViewAppear();
            }
        }

        public override void ViewDidMoveToWindow()
        {
            base.ViewDidMoveToWindow();

            if (Window == null)
            {
                _bindingsExtension.OnViewDisappear();
            }
            else
            {
                _bindingsExtension.OnViewAppear();
            }
        }

        /// <summary>
        /// Applies the headline style to the printer name and the small body style to the three
        /// detail fields, each with a transparent background and the shared text colour.
        /// </summary>
        public void SetControlProperties()
        {
            _printerNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
            _connectionStringTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.TextColor);
            _consumableTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.TextColor);
            _batteryInfoTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.TextColor);
        }

        /// <summary>
        /// Fills the caller's collection with one disposable per binding, section by section, so
        /// they can be released together; with no view model nothing is added. Each binding runs
        /// one way, from a property path on the view model to a property of a control, and is
        /// applied on the main thread that AppKit controls require.
        /// </summary>
        public void InitializeBindings(ICollection<IDisposable> bindings)
        {
            if (this.ViewModel == null) return;

            this.BindBasePrinterInfo(bindings);
            this.BindConnectionInfo(bindings);
            this.BindBatteryInfo(bindings);
            this.BindBaseRollInfo(bindings);
            this.BindRollInfo(bindings);
            this.BindRollTwinInfo(bindings);
            this.BindFirmwareInfo(bindings);
            this.BindErrorInfo(bindings);
        }

        private void BindBaseRollInfo(ICollection<IDisposable> bindings)
        {
            // Paths such as CurrentRollInfoVM.RollStatusText reach into a nested view model. The
            // consumable text and its separator share the IsApplicable source, so they are shown
            // or hidden together.
            bindings.Add(Binding<string>
                .Create()
                .FromSource(this.ViewModel, "CurrentRollInfoVM.RollStatusText")
                .ToDestination(_consumableTextField, "StringValue")
                .OneWay().OnMainThread().Bind());
            // InverseBoolConverter turns the IsApplicable flag into the Hidden value, since the
            // two have opposite meanings.
            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "CurrentRollInfoVM.IsApplicable")
                .ToDestination(_consumableTextField, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "CurrentRollInfoVM.IsApplicable")
                .ToDestination(_consumabelSeparator, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// The percentage text, the status icon and the battery separator all take their Hidden
        /// value from BatteryInfo.IsAvailable through the same converter, so they are shown or
        /// hidden as one group.
        /// </summary>
        private void BindBatteryInfo(ICollection<IDisposable> bindings)
        {
            bindings.Add(Binding<string>
                .Create()
                .FromSource(this.ViewModel, "BatteryInfo.LevelPercentage")
                .ToDestination(_batteryInfoTextField, "StringValue")
                .OneWay().OnMainThread().Bind());
            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "BatteryInfo.IsAvailable")
                .ToDestination(_batteryInfoTextField, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());

            // BatteryStatusIconToNSImageConverter maps the status value to an image, hence the
            // NSImage binding type.
            bindings.Add(Binding<NSImage>
                .Create()
                .FromSource(this.ViewModel, "BatteryInfo.Status")
                .ToDestination(_batteryImageView, "Image")
                .WithConverter(new BatteryStatusIconToNSImageConverter())
                .OneWay().OnMainThread().Bind());
            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "BatteryInfo.IsAvailable")
                .ToDestination(_batteryImageView, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "BatteryInfo.IsAvailable")
                .ToDestination(_batterySeparator, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// Binds the connection status text, plus an icon converted from ConnectionInfo.StatusIcon.
        /// </summary>
        private void BindConnectionInfo(ICollection<IDisposable> bindings)
        {
            bindings.Add(Binding<string>
                .Create()
                .FromSource(this.ViewModel, "ConnectionInfo.ConnectionStatus")
                .ToDestination(_connectionStringTextField, "StringValue")
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<NSImage>
                .Create()
                .FromSource(this.ViewModel, "ConnectionInfo.StatusIcon")
                .ToDestination(_connectionStatusImageView, "Image")
                .WithConverter(new PrinterStatusIconToNSImageConverter())
                .OneWay().OnMainThread().Bind());
        }

        private void BindBasePrinterInfo(ICollection<IDisposable> bindings)
        {
            // The printer icon value is converted to an NSImage before it reaches the image view.
            bindings.Add(Binding<NSImage>
                .Create()
                .FromSource(this.ViewModel, "PrinterIcon")
                .ToDestination(_printerImageView, "Image")
                .WithConverter(new PrinterIconToNSImageConverter(false))
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<string>
                .Create()
                .FromSource(this.ViewModel, "Name")
                .ToDestination(_printerNameTextField, "StringValue")
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// Both bindings read RollInfoVM. One derives the roll view's Hidden flag through
        /// NullOrEmptyToBoolConverter, and the other hands the same child view model to the roll
        /// view.
        /// </summary>
        private void BindRollInfo(ICollection<IDisposable> bindings)
        {
            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "RollInfoVM")
                .ToDestination(_rollInfoView, "Hidden")
                .WithConverter(new NullOrEmptyToBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<RollInfoViewModel>
                .Create()
                .FromSource(this.ViewModel, "RollInfoVM")
                .ToDestination(_rollInfoView, "ViewModel")
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// Mirrors BindRollInfo for the twin-roll view, so the single and twin roll views are each
        /// shown or hidden according to their own child view model.
        /// </summary>
        private void BindRollTwinInfo(ICollection<IDisposable> bindings)
        {
            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "TwinRollInfoVM")
                .ToDestination(_twinRollInfoView, "Hidden")
                .WithConverter(new NullOrEmptyToBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<TwinRollInfoViewModel>
                .Create()
                .FromSource(this.ViewModel, "TwinRollInfoVM")
                .ToDestination(_twinRollInfoView, "ViewModel")
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// The firmware view receives the whole FirmwareInfo child view model; no visibility
        /// binding is set here.
        /// </summary>
        private void BindFirmwareInfo(ICollection<IDisposable> bindings)
        {
            bindings.Add(Binding<FirmwareInfoViewModel>
                .Create()
                .FromSource(this.ViewModel, "FirmwareInfo")
                .ToDestination(_firmwareUpdateView, "ViewModel")
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// The error image's visibility follows ErrorInfo.HasErrors, and its tooltip carries
        /// ErrorInfo.ErrorSummary, so hovering over the icon shows the summary.
        /// </summary>
        private void BindErrorInfo(ICollection<IDisposable> bindings)
        {
            bindings.Add(Binding<bool>
                .Create()
                .FromSource(this.ViewModel, "ErrorInfo.HasErrors")
                .ToDestination(_errorsImageView, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<string>
                .Create()
                .FromSource(this.ViewModel, "ErrorInfo.ErrorSummary")
                .ToDestination(_errorsImageView, "ToolTip")
                .OneWay().OnMainThread().Bind());
        }
        /// <summary>
        /// The bindings extension is disposed only on explicit disposal, after the base class has
        /// done its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _bindingsExtension.Dispose();
            }
        }

        /// <summary>
        /// Disposes each nib outlet and sets it to null; the null checks make a repeated call do
        /// nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
		{
			if (_batteryImageView != null) {
				_batteryImageView.Dispose ();
				_batteryImageView = null;
			}

			if (_batteryInfoTextField != null) {
				_batteryInfoTextField.Dispose ();
				_batteryInfoTextField = null;
			}

			if (_batterySeparator != null) {
				_batterySeparator.Dispose ();
				_batterySeparator = null;
			}

			if (_connectionStatusImageView != null) {
				_connectionStatusImageView.Dispose ();
				_connectionStatusImageView = null;
			}

			if (_connectionStringTextField != null) {
				_connectionStringTextField.Dispose ();
				_connectionStringTextField = null;
			}

			if (_consumabelSeparator != null) {
				_consumabelSeparator.Dispose ();
				_consumabelSeparator = null;
			}

			if (_consumableTextField != null) {
				_consumableTextField.Dispose ();
				_consumableTextField = null;
			}

			if (_errorsImageView != null) {
				_errorsImageView.Dispose ();
				_errorsImageView = null;
			}

			if (_firmwareUpdateView != null) {
				_firmwareUpdateView.Dispose ();
				_firmwareUpdateView = null;
			}

			if (_mainView != null) {
				_mainView.Dispose ();
				_mainView = null;
			}

			if (_printerImageView != null) {
				_printerImageView.Dispose ();
				_printerImageView = null;
			}

			if (_printerNameTextField != null) {
				_printerNameTextField.Dispose ();
				_printerNameTextField = null;
			}

			if (_rollInfoView != null) {
				_rollInfoView.Dispose ();
				_rollInfoView = null;
			}

			if (_twinRollInfoView != null) {
				_twinRollInfoView.Dispose ();
				_twinRollInfoView = null;
			}
		}
	}
}
