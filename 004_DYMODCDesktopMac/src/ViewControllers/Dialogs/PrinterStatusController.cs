/*
 * Shows the status dialog for one printer by binding a view model's printer, network, firmware and
 * error properties to storyboard outlets. Two child ViewSwapControllers are picked up by title as
 * they are added ("settings" for the status panel, "secondary" for extra content), and a third
 * comes from the firmware-update segue. Setting the "settings" child at once fills the status
 * panel from the view model. Connection changes arrive by two routes: a global
 * PrinterConnectionChangedEvent subscribed at construction, and an IsConnectedChanged handler
 * attached on appearing and on view-model assignment and detached on disappearing. Both routes
 * refresh the status image, the status text and the battery and roll visibility on the main
 * thread. The controller is also the data source for the printer-error collection view, whose
 * height follows the error count.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Public.Interfaces;
using Foundation;
using AppKit;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
	/// <summary>
	/// Registers the class with the Objective-C runtime under this name, so the storyboard can
	/// create it by that name.
	/// </summary>
	[Register("PrinterStatusController")]
	public class PrinterStatusController : BaseVMNoNewViewController<PrinterStatusViewModel>, INSCollectionViewDataSource
	{
		/// <summary>
		/// Comes from the firmware-update segue; InitializeBindings binds to it and reads its View,
		/// so it must be set before the bindings are built.
		/// </summary>
		private ViewSwapController _firmwareUpdateController;
		private ViewSwapController _statusViewSwap;
		private ViewSwapController _secondaryViewSwap;
		/// <summary>
		/// Holds the last value pushed by the one-way SecondaryContent binding.
		/// </summary>
		private object _secondaryContent;
		/// <summary>
		/// Remembers the one communication object that holds the IsConnectedChanged handler, so
		/// detaching removes it from that same object even after the view model's printer has
		/// changed.
		/// </summary>
		private IPrinterInfo _subscribedPrinterInfo;

		protected ViewSwapController StatusViewSwap
		{
			get { return _statusViewSwap; }
			// Assigning the "settings" child here fills the status panel as soon as
			// AddChildViewController captures it.
			set
			{
				_statusViewSwap = value;
				InitializeViewSwapBindings();
			}
		}

		protected ViewSwapController SecondaryViewSwap
		{
			get { return _secondaryViewSwap; }
			set { _secondaryViewSwap = value; }
		}

		public object SecondaryContent
		{
			get { return _secondaryContent; }
			// Target of the SecondaryContent binding: a non-null view model is turned into its
			// controller and shown in the secondary swap, and null clears it. SecondaryViewSwap
			// has to be captured before any value arrives.
			set
			{
				_secondaryContent = value;
				if (value != null)
				{
					var viewController = value.GetViewController();
					SecondaryViewSwap.CurrentViewController = viewController;
				}
				else
					SecondaryViewSwap.CurrentViewController = null;
			}
		}

		#region Constructors
		#region ctors
		public PrinterStatusController(ObjCRuntime.NativeHandle handle)
			: base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public PrinterStatusController(NSCoder coder)
			: base(coder)
		{
			Initialize();
		}

		/// <summary>
		/// Loads the "PrinterStatus" nib from the main bundle; like the other constructors, it ends
		/// in Initialize.
		/// </summary>
		public PrinterStatusController()
			: base("PrinterStatus", NSBundle.MainBundle)
		{
			Initialize();
		}
		#endregion
		/// <summary>
		/// Every construction path subscribes to the global connection event, so the dialog hears
		/// about every printer; OnPrinterConnectionChanged drops events that are not for the
		/// printer it shows.
		/// </summary>
		private void Initialize()
		{
			ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<PrinterConnectionChangedEvent>().Subscribe(OnPrinterConnectionChanged);
		}
		#endregion
		/// <summary>
		/// Fills static text and styles from the view model's printer, makes this controller the
		/// error data source, sizes the status panel, applies battery and roll visibility, and
		/// deactivates the firmware-update height constraint.
		/// </summary>
		protected override void SetControlProperties()
		{
			// Header
			_headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain);
			_headerLabel.StringValue = PrinterStatusLoc.PrinterStatus;

			// Printer information
			_printerNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
			_printerNameTextField.StringValue = ViewModel.Printer.Name;
			_statusTextField.StringValue = PrinterImageHelper.ConnectionStatusString(ViewModel.Printer);

			// Lines
			_headerLine.FillColor = UIColors.BorderBrush;
			_footerLine.FillColor = UIColors.BorderBrush;

			// Footer
			_userGuideButton.Title = String.Format(PrinterStatusLoc.UserGuide, ViewModel.UserGuideWrapper.Title);

			// Configure network button
			_configureNetworkBtn.Style = DYMOButton.EDYMOButtonStyle.LinkButton;
			_configureNetworkBtn.Image = NSImage.ImageNamed("configure-network");
			_configureNetworkBtn.Text = "  " + PrinterStatusLoc.ConfigureNetwork;
			_configureNetworkBtn.Font = NSFont.SystemFontOfSize(12, NSFontWeight.Medium);

			// Disconnect from network
			_disconnectNetworkBtn.Style = DYMOButton.EDYMOButtonStyle.LinkButton;
			_disconnectNetworkBtn.Text = "  " + PrinterStatusLoc.DisconnectFromNetwork;
			_disconnectNetworkBtn.Font = NSFont.SystemFontOfSize(12, NSFontWeight.Medium);

			// Printer errors
			_printerErrorsCollectionView.DataSource = this;

			// initialize status height
			SetStatusVCHeight();

			// show printer information after all we need is initialized
			ShowPrinterInfo();

			// Hide updating firmware control
			_firmwareUpdateHeight.Active = false;
		}

		protected override void InitializeBindings()
		{
			// Removing before adding leaves exactly one handler, even if InitializeBindings runs
			// more than once.
			ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			ViewModel.PropertyChanged += OnViewModelPropertyChanged;

			Bindings.Add(
				Binding<NSImage>.Create()
					.FromSource(ViewModel, "Printer")
					.ToDestination(_printerImage, "Image")
					.WithConverter(new PrinterToNSImageConverter())
					.OnMainThread()
					.OneWay()
					.Bind()
			);

			Bindings.Add(
				CommandBinding.Create()
					.WhenButtonPressed(_userGuideButton)
					.Execute(ViewModel.OpenUserGuideCommand)
					.Bind()
			);

			Bindings.Add(
				CommandBinding.Create()
					.WhenButtonPressed(_xButton)
					.Execute(ViewModel.CloseCommand)
					.Bind()
			);

			Bindings.Add(
				Binding<NSImage>.Create()
					.FromSource(ViewModel, "Printer")
					.ToDestination(_statusImageView, "Image")
					.WithConverter(new PrinterStatusToNSImageConverter())
					.OnMainThread()
					.OneWay()
					.Bind()
			);

			// The inverse converter shows the network-configure view when
			// IsNetworkConfigureVisible is true by setting Hidden to false.
			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "IsNetworkConfigureVisible")
					.ToDestination(_configureNetworkView, "Hidden")
					.WithConverter(new InverseBoolConverter())
					.OneWay().OnMainThread()
					.Bind()
			);

			Bindings.Add(
				CommandBinding.Create()
					.WhenButtonPressed(_configureNetworkBtn)
					.Execute(ViewModel.ConfigureNetworkCommand)
					.Bind()
			);

			Bindings.Add(
				CommandBinding.Create()
					.WhenButtonPressed(_disconnectNetworkBtn)
					.Execute(ViewModel.DisconnectFromNetworkCommand)
					.Bind()
			);

			// Pushes the view model's SecondaryContent into this controller's property of the same
			// name, which swaps the secondary panel.
			Bindings.Add(
				Binding<object>.Create()
					.FromSource(ViewModel, "SecondaryContent")
					.ToDestination(this, "SecondaryContent")
					.OneWay()
					.Bind()
			);

			// The disconnect button and its separator line are shown only while IsWiFiPrinter is
			// true.
			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "IsWiFiPrinter")
					.ToDestination(_disconnectNetworkBtn, "Hidden")
					.WithConverter(new InverseBoolConverter())
					.Bind()
			);

			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "IsWiFiPrinter")
					.ToDestination(_disconnectNetworkLine, "Hidden")
					.WithConverter(new InverseBoolConverter())
					.Bind()
			);

			// The AND converter enables the disconnect button only while network configuration is
			// enabled and the printer is connected to a network.
			Bindings.Add(
				MultiBinding<bool>.Create()
					.WithSource(Binding<object>.Create().FromSource(ViewModel, "IsNetworkConfigureEnabled"))
					.WithSource(Binding<object>.Create().FromSource(ViewModel, "ConnectedToNetwork"))
					.WithConverter(new AndConverter())
					.ToDestination(_disconnectNetworkBtn, "Enabled")
					.OneWay()
					.OnMainThread()
					.Bind()
			);

			// The battery capability is checked once, when the bindings are built. A printer
			// without IBattery, or without an available battery, gets no battery bindings;
			// ShowPrinterInfo then keeps those outlets hidden.
			if (ViewModel.Printer.PrinterCommunication is IBattery && ViewModel.Printer.IsBatteryAvailable)
			{
				// Formats the integer battery level through the localized BatteryPercentage
				// pattern.
				Bindings.Add(
					Binding<string>.Create()
						.FromSource(ViewModel, "Printer.PrinterCommunication.BatteryLevel")
						.ToDestination(_batteryLevelLabel, "StringValue")
						.WithConverter(new IntToStringConverter(PrinterSelectionLoc.BatteryPercentage))
						.OnMainThread()
						.OneWay()
						.Quiet()
						.Bind()
				);

				Bindings.Add(
					Binding<NSImage>.Create()
						.FromSource(ViewModel, "Printer")
						.ToDestination(_batteryImageView, "Image")
						.WithConverter(new PrinterBatteryStatusToNSImageConverter())
						.OneWay()
						.Quiet()
						.Bind()
				);
			}

			// The roll-validity text is bound only for communication objects that implement
			// IRollStatus.
			if (ViewModel.Printer.PrinterCommunication is IRollStatus)
			{
				Bindings.Add(
					Binding<string>.Create()
						.FromSource(ViewModel, "Printer.PrinterCommunication.RollValidity")
						.ToDestination(_extraInfoTextField, "StringValue")
						.WithConverter(new RollValidityToStringConverter())
						.OneWay()
						.Quiet()
						.OnMainThread()
						.Bind()
				);
			}

			// For printers that report errors, the converter maps the PrinterErrors value to the
			// collection view's Hidden flag.
			if (ViewModel.Printer.PrinterCommunication is IPrinterError)
			{
				Bindings.Add(
					Binding<bool>.Create()
						.FromSource(ViewModel, "PrinterErrors")
						.ToDestination(_printerErrorsCollectionView, "Hidden")
						.WithConverter(new NullOrEmptyToBoolConverter())
						.OnMainThread()
						.OneWay()
						.Quiet()
						.Bind()
				);
			}

			Bindings.Add(
				Binding<DYMO.DCDesktop.ViewModels.PrinterInfo.FirmwareVersionInfoViewModel>.Create()
					.FromSource(ViewModel, "FirmwareVersion")
					.ToDestination(_firmwareVersionView, "ViewModel")
					.OneWay()
					.OnMainThread()
					.Bind()
			);

			// Turns the firmware-update frame's current state view model into a controller and
			// shows it inside the firmware swap controller.
			Bindings.Add(
				Binding<NSViewController>.Create()
				.FromSource(ViewModel, "FirmwareUpdateFrame.CurrentStateViewModel")
				.ToDestination(_firmwareUpdateController, "CurrentViewController")
				.WithConverter(new ViewModelToNSControllerConverter())
				.OneWay()
				.OnMainThread()
				.Bind()
			);

			// Hides the whole firmware-update area while the frame reports that it is not
			// applicable.
			Bindings.Add(
				Binding<bool>.Create()
					.FromSource(ViewModel, "FirmwareUpdateFrame.IsApplicable")
					.ToDestination(_firmwareUpdateController.View, "Hidden")
					.WithConverter(new InverseBoolConverter())
					.OnMainThread()
					.OneWay()
					.Quiet()
					.Bind()
			);
		}

		/// <summary>
		/// Embedded children are told apart by their Title: "settings" becomes the status swap,
		/// which fills the panel at once, and "secondary" becomes the secondary swap. Other titles
		/// and other controller types are only added.
		/// </summary>
		public override void AddChildViewController(NSViewController childViewController)
		{
			base.AddChildViewController(childViewController);

			if (childViewController is ViewSwapController)
			{
				if (childViewController.Title == "settings")
					StatusViewSwap = (ViewSwapController)childViewController;
				else if (childViewController.Title == "secondary")
					SecondaryViewSwap = (ViewSwapController)childViewController;
			}
		}

		public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
		{
			base.PrepareForSegue(segue, sender);

			// The as-cast leaves the field null if the segue's destination is not a
			// ViewSwapController.
			if (segue.Identifier == "FirmwareUpdateSubviewSegue")
				_firmwareUpdateController = segue.DestinationController as ViewSwapController;
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();

			// Removes the window's title bar before the dialog is shown, then starts listening for
			// connection changes.
			View.Window.RemoveTitlebar();
			AttachPrinterInfo();
		}

		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();
			// Detaching here stops a hidden dialog from reacting to IsConnectedChanged.
			DetachPrinterInfo();
		}

		private void AttachPrinterInfo()
		{
			// Detaching first means repeated calls, from appearing and from view-model assignment,
			// never stack handlers. If the communication object lacks IPrinterInfo, nothing is
			// attached and the field stays null.
			DetachPrinterInfo();
			if (ViewModel?.Printer?.PrinterCommunication is IPrinterInfo printerInfo)
			{
				printerInfo.IsConnectedChanged += PrinterInfo_IsConnectedChanged;
				_subscribedPrinterInfo = printerInfo;
			}
		}

		private void DetachPrinterInfo()
		{
			if (_subscribedPrinterInfo != null)
			{
				_subscribedPrinterInfo.IsConnectedChanged -= PrinterInfo_IsConnectedChanged;
				_subscribedPrinterInfo = null;
			}
		}

		protected override void OnViewModelSet()
		{
			base.OnViewModelSet();

			// The handler moves to the new ViewModel's communication object; the previous
			// subscription is removed first.
			AttachPrinterInfo();
		}

		/// <summary>
		/// Gives the status swap a default delegate if it has none. It then maps PrinterVM to its
		/// controller and sizes the constraint. An MLStatusController also receives the constraint
		/// and its starting size; with a null PrinterVM the panel is left unchanged.
		/// </summary>
		private void InitializeViewSwapBindings()
		{
			if (StatusViewSwap != null)
			{
				if (StatusViewSwap.ViewSwapDelegate == null)
				{
					var viewSwapDelegate = new ViewSwapDelegate();
					StatusViewSwap.ViewSwapDelegate = viewSwapDelegate;
				}

				if (ViewModel.PrinterVM != null)
				{
					var viewController = ((object)ViewModel.PrinterVM).GetViewController();

					//set height as per ViewModel
					SetStatusVCHeight();

					if (viewController is MLStatusController mLStatusController)
					{
						mLStatusController.HeightContainerConstraint = _statusVCHeightConstraint;
						// Records the constant SetStatusVCHeight has just set, for example 220 for
						// an MLStatusViewModel.
						mLStatusController.Originalsize = (float)_statusVCHeightConstraint.Constant;
					}
					// Shown last: showing loads the view, and MLStatusController sizes itself
					// with the constraint while it loads.
					StatusViewSwap.CurrentViewController = viewController;
				}
			}
		}

		//Setting height by casting object since we are unable to use config files to removed the constraints
		private void SetStatusVCHeight()
		{
			// The first matching type decides the height: an LWWStatusViewModel gets 55, and any
			// unlisted or null PrinterVM falls through to 30.
			if(ViewModel.PrinterVM is LWWStatusViewModel )
				_statusVCHeightConstraint.Constant = 55;
			else if (ViewModel.PrinterVM is TwinTurboStatusViewModel)
				_statusVCHeightConstraint.Constant = 200;
			else if (ViewModel.PrinterVM is RollDetectionStatusViewModel)
				_statusVCHeightConstraint.Constant = 70;
			else if (ViewModel.PrinterVM is MLStatusViewModel)
				_statusVCHeightConstraint.Constant = 220;
			else
				//Set the default height of 30 when no VM found, Normally don't need this but to be safe, we can do it.
				_statusVCHeightConstraint.Constant = 30;
		}

		/// <summary>
		/// The bool argument is ignored. Passing the current communication object makes the
		/// identity check in OnPrinterConnectionChanged pass, so both routes share one refresh
		/// path.
		/// </summary>
		private void PrinterInfo_IsConnectedChanged(object sender, bool e)
		{
			OnPrinterConnectionChanged(ViewModel.Printer?.PrinterCommunication);
		}

		private void OnPrinterConnectionChanged(IPrinterCommunication printerCommunication)
		{
			// Compared by reference, so events for any other printer's communication object are
			// dropped.
			if (ViewModel.Printer.PrinterCommunication != printerCommunication)
			{
				return;
			}

			// Outlets are touched only inside this main-thread block, whatever thread raised the
			// event.
			NSApplication.SharedApplication.InvokeOnMainThread(() =>
			{
				_statusImageView.Image = NSImage.ImageNamed(PrinterImageHelper.ConnectionImageName(ViewModel.Printer));
				_statusTextField.StringValue = PrinterImageHelper.ConnectionStatusString(ViewModel.Printer);
				ShowPrinterInfo();
			});
		}

		/// <summary>
		/// A printer counts as connected only if its communication object implements IPrinterInfo
		/// and reports IsConnected. For example, a connected IBattery printer with a battery and no
		/// IRollStatus shows the battery, hides the roll text and keeps the divider. When both are
		/// hidden, for example while disconnected, the divider line is hidden too.
		/// </summary>
		private void ShowPrinterInfo()
		{
			bool isConnected = false;

			if (ViewModel.Printer.PrinterCommunication is IPrinterInfo printerInfo)
			{
				isConnected = printerInfo.IsConnected;
			}

			bool hideBattery = !(ViewModel.Printer.PrinterCommunication is IBattery && isConnected) || !ViewModel.Printer.IsBatteryAvailable;
			_batteryImageView.Hidden = _batteryLevelLabel.Hidden = hideBattery;

			bool hideRoll = !(ViewModel.Printer.PrinterCommunication is IRollStatus && isConnected);
			_extraInfoTextField.Hidden = hideRoll;

			_verticalLineview.Hidden = hideBattery && hideRoll;
		}

		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only PrinterErrors changes are handled. The height is the item count times the
			// grid's minimum item height; 3 errors with a 24-point minimum give 72 points. The
			// data is then reloaded.
			if (e.PropertyName == nameof(ViewModel.PrinterErrors))
			{
				InvokeOnMainThread(() =>
				{
					var errorItems = GetNumberofItems(_printerErrorsCollectionView, 0);
					var collectionLayout = _printerErrorsCollectionView.CollectionViewLayout as NSCollectionViewGridLayout;
					var minimumHeight = collectionLayout.MinimumItemSize.Height;
					_printerErrorsCollectionViewHeight.Constant = errorItems * minimumHeight;
					_printerErrorsCollectionView.ReloadData();
				});
			}
		}

		#region  INSCollectionViewDataSource Members

		/// <summary>
		/// A null error array counts as zero items; the section argument is ignored because there
		/// is one section.
		/// </summary>
		public nint GetNumberofItems(NSCollectionView collectionView, nint section)
		{
			return ViewModel.PrinterErrors == null ? 0 : ViewModel.PrinterErrors.Length;
		}

		public nint GetNumberOfSections(NSCollectionView collectionView)
		{
			return 1;
		}

		/// <summary>
		/// Makes a cell from the "ErrorCollectionViewItem" identifier and gives it the error at the
		/// index path's item position in PrinterErrors.
		/// </summary>
		public NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
		{
			var item = collectionView.MakeItem("ErrorCollectionViewItem", indexPath) as ErrorCollectionViewItem;
			item.Error = ViewModel.PrinterErrors.ElementAt((int)indexPath.Item);

			return item;
		}

		#endregion

		/// <summary>
		/// Passes the window's loss of key status on to the status panel, but only when that panel
		/// is an MLStatusController.
		/// </summary>
		public void ModalWindowResignedKey()
		{
			if (StatusViewSwap.CurrentViewController is MLStatusController mLStatusController)
			{
				mLStatusController.UpdateControlsAfterWindowResignsKey();
			}
		}

		#region Outlets

		[Outlet]
		private NSTextField _batteryChargingLabel { get; set; }

		[Outlet]
		private NSImageView _batteryImageView { get; set; }

		[Outlet]
		private NSTextField _batteryLevelLabel { get; set; }

		[Outlet]
		private DYMOButton _configureNetworkBtn { get; set; }

		[Outlet]
		private NSStackView _configureNetworkView { get; set; }

		[Outlet]
		private DYMOButton _disconnectNetworkBtn { get; set; }

		[Outlet]
		private NSBox _disconnectNetworkLine { get; set; }

		[Outlet]
		private NSTextField _extraInfoTextField { get; set; }

		[Outlet]
		private NSLayoutConstraint _firmwareUpdateHeight { get; set; }

		[Outlet]
		private FirmwareVersionView _firmwareVersionView { get; set; }

		[Outlet]
		private NSBox _footerLine { get; set; }

		[Outlet]
		private NSTextField _headerLabel { get; set; }

		[Outlet]
		private NSBox _headerLine { get; set; }

		[Outlet]
		private NSCollectionView _printerErrorsCollectionView { get; set; }

		[Outlet]
		private NSLayoutConstraint _printerErrorsCollectionViewHeight { get; set; }

		[Outlet]
		private NSImageView _printerImage { get; set; }

		[Outlet]
		private NSTextField _printerNameTextField { get; set; }

		[Outlet]
		private NSImageView _statusImageView { get; set; }

		[Outlet]
		private NSTextField _statusTextField { get; set; }

		[Outlet]
		private NSLayoutConstraint _statusVCHeightConstraint { get; set; }

		[Outlet]
		private NSButton _userGuideButton { get; set; }

		[Outlet]
		private NSBox _verticalLineview { get; set; }

		[Outlet]
		private NSButton _xButton { get; set; }

		/// <summary>
		/// Disposes each connected outlet and clears its reference. The null checks skip outlets
		/// that were never connected or were already released.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_batteryChargingLabel != null)
			{
				_batteryChargingLabel.Dispose();
				_batteryChargingLabel = null;
			}

			if (_batteryImageView != null)
			{
				_batteryImageView.Dispose();
				_batteryImageView = null;
			}

			if (_batteryLevelLabel != null)
			{
				_batteryLevelLabel.Dispose();
				_batteryLevelLabel = null;
			}

			if (_configureNetworkBtn != null)
			{
				_configureNetworkBtn.Dispose();
				_configureNetworkBtn = null;
			}

			if (_configureNetworkView != null)
			{
				_configureNetworkView.Dispose();
				_configureNetworkView = null;
			}

			if (_disconnectNetworkBtn != null)
			{
				_disconnectNetworkBtn.Dispose();
				_disconnectNetworkBtn = null;
			}

			if (_disconnectNetworkLine != null)
			{
				_disconnectNetworkLine.Dispose();
				_disconnectNetworkLine = null;
			}

			if (_extraInfoTextField != null)
			{
				_extraInfoTextField.Dispose();
				_extraInfoTextField = null;
			}

			if (_firmwareVersionView != null)
			{
				_firmwareVersionView.Dispose();
				_firmwareVersionView = null;
			}

			if (_footerLine != null)
			{
				_footerLine.Dispose();
				_footerLine = null;
			}

			if (_headerLabel != null)
			{
				_headerLabel.Dispose();
				_headerLabel = null;
			}

			if (_headerLine != null)
			{
				_headerLine.Dispose();
				_headerLine = null;
			}

			if (_printerErrorsCollectionView != null)
			{
				_printerErrorsCollectionView.Dispose();
				_printerErrorsCollectionView = null;
			}

			if (_printerErrorsCollectionViewHeight != null)
			{
				_printerErrorsCollectionViewHeight.Dispose();
				_printerErrorsCollectionViewHeight = null;
			}

			if (_printerImage != null)
			{
				_printerImage.Dispose();
				_printerImage = null;
			}

			if (_printerNameTextField != null)
			{
				_printerNameTextField.Dispose();
				_printerNameTextField = null;
			}

			if (_statusImageView != null)
			{
				_statusImageView.Dispose();
				_statusImageView = null;
			}

			if (_statusTextField != null)
			{
				_statusTextField.Dispose();
				_statusTextField = null;
			}

			if (_statusVCHeightConstraint != null)
			{
				_statusVCHeightConstraint.Dispose();
				_statusVCHeightConstraint = null;
			}

			if (_userGuideButton != null)
			{
				_userGuideButton.Dispose();
				_userGuideButton = null;
			}

			if (_verticalLineview != null)
			{
				_verticalLineview.Dispose();
				_verticalLineview = null;
			}

			if (_xButton != null)
			{
				_xButton.Dispose();
				_xButton = null;
			}

			if (_firmwareUpdateHeight != null)
			{
				_firmwareUpdateHeight.Dispose();
				_firmwareUpdateHeight = null;
			}
		}

		#endregion
	}
}
