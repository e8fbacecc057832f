/*
 * Drives a small printer-status panel with two labelled toggle switches, one for client mode and
 * one for access-point mode. SetControlProperties sets the localized label texts and styles.
 * InitializeBindings ties both switches' enabled state to the view model's ConfigEnabled flag, and
 * each switch's checked state to IsClientModeOn or IsAPModeOn respectively.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Sources;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    /// <summary>
    /// Registered with the Objective-C runtime so the LWWStatus nib can create the controller and
    /// fill its outlets.
    /// </summary>
    [Register("LWWStatusController")]
    public class LWWStatusController : BaseVMNoNewViewController<LWWStatusViewModel>
    {
        #region Constructors
        public LWWStatusController(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public LWWStatusController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the LWWStatus nib from the main bundle; like the other two constructors it calls
        /// the empty Initialize.
        /// </summary>
        public LWWStatusController()
            : base("LWWStatus", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Only the two labels are configured here; the switches take their state entirely from the
        /// bindings.
        /// </summary>
        protected override void SetControlProperties()
        {
            _clientTextField.StringValue = PrinterStatusLoc.Client;
            _clientTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
            _apTextField.StringValue = PrinterStatusLoc.TurnOnAP;
            _apTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
        }
        #endregion

        #region Binding
        protected override void InitializeBindings()
        {
            // ConfigEnabled only enables or disables the switches. Whether they are checked comes
            // from the two bindings below.
            Bindings.Add(
				Binding<bool>.Create()
							 .FromSource(ViewModel, nameof(ViewModel.ConfigEnabled))
							 .ToDestination(_clientToggleSwitch, nameof(_clientToggleSwitch.Enabled))
							 .OneWay()
							 .Bind());

			// The AP switch is enabled by the same flag, so both switches lock and unlock
			// together.
			Bindings.Add(
				Binding<bool>.Create()
							 .FromSource(ViewModel, nameof(ViewModel.ConfigEnabled))
							 .ToDestination(_apToggleSwitch, nameof(_apToggleSwitch.Enabled))
							 .OneWay()
							 .Bind());

			// The source here is the view model, so the switch first shows the mode the printer
			// reports. User toggles flow back into IsClientModeOn through the same two-way binding.
			Bindings.Add(
                Binding<bool>.Create()
                             .FromSource(ViewModel, nameof(ViewModel.IsClientModeOn))
                             .ToDestination(_clientToggleSwitch, nameof(_clientToggleSwitch.Checked))
                             .Bind());

            // Same direction as the client switch, both ways.
            Bindings.Add(
                            Binding<bool>.Create()
                                         .FromSource(ViewModel, nameof(ViewModel.IsAPModeOn))
                                         .ToDestination(_apToggleSwitch, nameof(_apToggleSwitch.Checked))
                                         .Bind());
        }
        #endregion

        #region Outlets
        /// <summary>
        /// Filled from the nib when it loads, matched by property name.
        /// </summary>
        [Outlet]
        NSTextField _apTextField { get; set; }

        [Outlet]
        ToggleSwitch _apToggleSwitch { get; set; }

        [Outlet]
        NSTextField _clientTextField { get; set; }

        [Outlet]
        ToggleSwitch _clientToggleSwitch { get; set; }

        /// <summary>
        /// Disposes and clears each of the four outlets, skipping any that is already null.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_clientToggleSwitch != null)
            {
                _clientToggleSwitch.Dispose();
                _clientToggleSwitch = null;
            }

            if (_clientTextField != null)
            {
                _clientTextField.Dispose();
                _clientTextField = null;
            }

            if (_apToggleSwitch != null)
            {
                _apToggleSwitch.Dispose();
                _apToggleSwitch = null;
            }

            if (_apTextField != null)
            {
                _apTextField.Dispose();
                _apTextField = null;
            }
        }
        #endregion
    }
}
