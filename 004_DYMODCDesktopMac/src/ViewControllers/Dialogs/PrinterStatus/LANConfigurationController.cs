/*
 * Drives a dialog for editing a printer's IPv4 LAN settings: dynamic or static addressing and, for
 * static, the address, subnet mask and gateway. SetControlProperties styles the nib's controls and
 * fills the addressing-mode combo box with two bool items that generateView renders as labels.
 * InitializeBindings links those controls to the view model's LANConfiguration fields, its Save
 * and Cancel commands and its IsSettingConfiguration flag. The static-IP panel is opened or
 * collapsed by resizing layout constraints whenever the selected mode changes, and while a
 * configuration is being applied the form is hidden and a connecting message takes its place.
 */
using System.Collections.Generic;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Sources;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    /// <summary>
    /// Register exposes the class to the Objective-C runtime under this name, so the nib can
    /// instantiate it and connect the Outlet properties below.
    /// </summary>
    [Register("LANConfigurationController")]
    public class LANConfigurationController : BaseVMNoNewViewController<LANConfigurationViewModel>
    {
        #region Properties
        /// <summary>
        /// Backing field for IsDHCP; the setter both stores the value and resizes the static panel.
        /// </summary>
        private bool _isDHCP;
        /// <summary>
        /// Setting true collapses the static-address panel to zero height and false opens it to 215
        /// points; only the height constraint changes here, while the combo-box binding trigger
        /// also adjusts _staticViewTop and _scrollableViewHeight.
        /// </summary>
        public bool IsDHCP
        {
            get => _isDHCP;
            set
            {
                _isDHCP = value;
                _staticViewHeightConstraint.Constant = value ? 0 : 215;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Used by the runtime when wrapping an existing native instance.
        /// </summary>
        public LANConfigurationController(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Used when the controller is decoded from an archive such as a nib.
        /// </summary>
        [Export("initWithCoder:")]
        public LANConfigurationController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Creates the controller from the LANConfiguration nib in the main bundle; each of the
        /// three constructors ends in Initialize, which is empty.
        /// </summary>
        public LANConfigurationController()
            : base("LANConfiguration", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Reads every styled outlet directly, so it relies on the nib's connections already being
        /// in place.
        /// </summary>
        protected override void SetControlProperties()
        {
            // WantsLayer gives the view a backing layer, which the next line needs in order to set
            // a background colour.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _ipTypeTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
            _ipTypeTextField.StringValue = PrinterStatusLoc.IPType;
            // The combo box holds exactly two bool items, true then false; generateView draws true
            // as Dynamic and false as Static, so the selected item maps directly onto
            // IPv4DHCPEnabled through the first binding.
            _ipTypeComboBox.SetDataSource(generateView, new List<bool> { true, false });

            // The address, subnet and gateway fields get identical styling: layer-backed so
            // CornerRadius takes effect, no focus ring, and undo-service notifications turned off.
            _ipAddressTextField.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _ipAddressTextField.FocusRingType = NSFocusRingType.None;
            _ipAddressTextField.WantsLayer = true;
            _ipAddressTextField.Layer.CornerRadius = 3;
            _ipAddressTextField.EnableUndoServiceNotification = false;

            _subnetTextField.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _subnetTextField.FocusRingType = NSFocusRingType.None;
            _subnetTextField.WantsLayer = true;
            _subnetTextField.Layer.CornerRadius = 3;
            _subnetTextField.EnableUndoServiceNotification = false;

            _gatewayTextField.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            _gatewayTextField.FocusRingType = NSFocusRingType.None;
            _gatewayTextField.WantsLayer = true;
            _gatewayTextField.Layer.CornerRadius = 3;
            _gatewayTextField.EnableUndoServiceNotification = false;

            _saveButton.Text = PrinterStatusLoc.Save;
            _cancelButton.Style = CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
            _cancelButton.Text = PrinterStatusLoc.Cancel;

            // The static panel starts collapsed; the DHCP binding's trigger sets its real height
            // once a mode is selected.
            _staticViewHeightConstraint.Constant = 0;
            _connectingTextField.SetStyle(NSTextFieldExtension.EStyles.Title);
            _connectingTextField.StringValue = PrinterStatusLoc.Connecting;
        }

        /// <summary>
        /// Builds the view for one combo-box item: a read-only, non-selectable label with no
        /// background, vertically centred by its custom cell and fixed to the Aqua appearance.
        /// </summary>
        NSView generateView(bool arg)
        {
            return new NSTextField
            {
                Cell = new VerticallyCenteredTextFieldCell(),
                StringValue = arg ? PrinterStatusLoc.Dynamic : PrinterStatusLoc.Static,
                Editable = false,
                DrawsBackground = false,
                Selectable = false,
                Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua),
            };
        }

        /// <summary>
        /// The spinner is started each time the view appears, independent of
        /// IsSettingConfiguration.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            _spinner.StartAnimation();
        }
        #endregion

        #region Binding
        /// <summary>
        /// Every binding is kept in Bindings, and each value binding uses OnMainThread so that
        /// AppKit controls are updated on the main thread.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The dotted source path LANConfiguration.IPv4DHCPEnabled observes the nested
            // property, and the trigger runs with the new bool whenever the combo box's selected
            // item changes.
            Bindings.Add(
                Binding<bool>.Create()
                          .FromSource(ViewModel, nameof(ViewModel.LANConfiguration) + "." + nameof(ViewModel.LANConfiguration.IPv4DHCPEnabled))
                          .ToDestination(_ipTypeComboBox, nameof(_ipTypeComboBox.SelectedItem))
                          .OnMainThread()
                          .WithDestinationChangeTrigger(x =>
            {
                // Example: x false gives height 215 and top 20, so the scroll area becomes 100 +
                // 20 + 215 = 335; x true gives 0, 0 and 100. _staticViewTop must be set before the
                // sum reads it.
                _staticViewHeightConstraint.Constant = x ? 0 : 215;
                _staticViewTop.Constant = x ? 0 : 20;
                _scrollableViewHeight.Constant = 100 + _staticViewTop.Constant + _staticViewHeightConstraint.Constant;
            })
                          .Bind()
            );

            // Two-way, with values passed through IPAddressToStringConverter: field edits reach
            // IPv4Address and view-model changes refresh the field. The subnet and gateway
            // bindings below follow the same pattern.
            Bindings.Add(
                        Binding<string>.Create()
                          .FromSource(ViewModel, nameof(ViewModel.LANConfiguration) + "." + nameof(ViewModel.LANConfiguration.IPv4Address))
                          .ToDestination(_ipAddressTextField, nameof(_ipAddressTextField.StringValue))
                          .WithConverter(new IPAddressToStringConverter())
                          .TwoWay()
                          .OnMainThread()
                          .Bind());

            Bindings.Add(Binding<string>.Create()
                          .FromSource(ViewModel, nameof(ViewModel.LANConfiguration) + "." + nameof(ViewModel.LANConfiguration.IPv4SubnetMask))
                          .ToDestination(_subnetTextField, nameof(_subnetTextField.StringValue))
                          .WithConverter(new IPAddressToStringConverter())
                          .TwoWay()
                          .OnMainThread()
                          .Bind());

            Bindings.Add(Binding<string>.Create()
                          .FromSource(ViewModel, nameof(ViewModel.LANConfiguration) + "." + nameof(ViewModel.LANConfiguration.IPv4DefaultGateway))
                          .ToDestination(_gatewayTextField, nameof(_gatewayTextField.StringValue))
                          .WithConverter(new IPAddressToStringConverter())
                          .TwoWay()
                          .OnMainThread()
                          .Bind());
            // Cancel and Save only forward button presses to the view model's commands; what
            // saving does lives in SaveCommand.
            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_cancelButton)
                .Execute(ViewModel.CancelCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_saveButton)
                .Execute(ViewModel.SaveCommand)
                .Bind());

			// While IsSettingConfiguration is true, the inverse converter unhides the connecting
			// stack view and the bindings below hide the form: scroll view, mode label, combo box,
			// both buttons, divider line and static panel. When it turns false the two states swap
			// back.
			Bindings.Add(Binding<bool>.Create()
								.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
								.ToDestination(_connectingStackView, nameof(NSStackView.Hidden))
								.WithConverter(new InverseBoolConverter())
								.OneWay()
								.OnMainThread()
								.Bind()
								);

			Bindings.Add(Binding<bool>.Create()
								.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
								.ToDestination(_scrollableView, nameof(NSScrollView.Hidden))
								.OneWay()
								.OnMainThread()
								.Bind()
								);

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
				.ToDestination(_ipTypeTextField, nameof(NSTextField.Hidden))
				.OneWay()
				.OnMainThread()
				.Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
				.ToDestination(_ipTypeComboBox, nameof(IPAddressingModeComboBox.Hidden))
				.OneWay()
				.OnMainThread()
				.Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
				.ToDestination(_cancelButton, nameof(DYMOButton.Hidden))
				.OneWay()
				.OnMainThread()
				.Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
				.ToDestination(_saveButton, nameof(DYMOButton.Hidden))
				.OneWay()
				.OnMainThread()
				.Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
				.ToDestination(_hLine2, nameof(NSBox.Hidden))
				.OneWay()
				.OnMainThread()
				.Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, nameof(ViewModel.IsSettingConfiguration))
				.ToDestination(_staticIPView, nameof(NSBox.Hidden))
				.OneWay()
				.OnMainThread()
				.Bind());
		}
        #endregion

        #region Outlets
        /// <summary>
        /// Outlets are assigned by the runtime when the nib loads, matched by property name to the
        /// nib's connections.
        /// </summary>
        [Outlet]
        DYMOButton _cancelButton { get; set; }

        [Outlet]
        NSStackView _connectingStackView { get; set; }

        [Outlet]
        NSTextField _connectingTextField { get; set; }

        [Outlet]
        DYMOTextField _gatewayTextField { get; set; }

        [Outlet]
        NSBox _hLine2 { get; set; }

        [Outlet]
        DYMOTextField _ipAddressTextField { get; set; }

        [Outlet]
        IPAddressingModeComboBox _ipTypeComboBox { get; set; }

        [Outlet]
        NSTextField _ipTypeTextField { get; set; }

        [Outlet]
        DYMOButton _saveButton { get; set; }

        [Outlet]
        NSScrollView _scrollableView { get; set; }

        [Outlet]
        NSLayoutConstraint _scrollableViewHeight { get; set; }

        [Outlet]
        DYMOSpinner _spinner { get; set; }

        [Outlet]
        NSView _staticIPView { get; set; }

        [Outlet]
        NSLayoutConstraint _staticViewHeightConstraint { get; set; }

        [Outlet]
        NSLayoutConstraint _staticViewTop { get; set; }

        [Outlet]
        DYMOTextField _subnetTextField { get; set; }

        /// <summary>
        /// Disposes each outlet's managed wrapper and clears the property; the null checks let a
        /// repeated call skip outlets already released.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_spinner != null)
            {
                _spinner.Dispose();
                _spinner = null;
            }

            if (_connectingStackView != null)
            {
                _connectingStackView.Dispose();
                _connectingStackView = null;
            }

            if (_connectingTextField != null)
            {
                _connectingTextField.Dispose();
                _connectingTextField = null;
            }

            if (_gatewayTextField != null)
            {
                _gatewayTextField.Dispose();
                _gatewayTextField = null;
            }

            if (_hLine2 != null)
            {
                _hLine2.Dispose();
                _hLine2 = null;
            }

            if (_ipAddressTextField != null)
            {
                _ipAddressTextField.Dispose();
                _ipAddressTextField = null;
            }

            if (_ipTypeComboBox != null)
            {
                _ipTypeComboBox.Dispose();
                _ipTypeComboBox = null;
            }

            if (_ipTypeTextField != null)
            {
                _ipTypeTextField.Dispose();
                _ipTypeTextField = null;
            }

            if (_saveButton != null)
            {
                _saveButton.Dispose();
                _saveButton = null;
            }

            if (_scrollableView != null)
            {
                _scrollableView.Dispose();
                _scrollableView = null;
            }

            if (_scrollableViewHeight != null)
            {
                _scrollableViewHeight.Dispose();
                _scrollableViewHeight = null;
            }

            if (_staticIPView != null)
            {
                _staticIPView.Dispose();
                _staticIPView = null;
            }

            if (_staticViewHeightConstraint != null)
            {
                _staticViewHeightConstraint.Dispose();
                _staticViewHeightConstraint = null;
            }

            if (_staticViewTop != null)
            {
                _staticViewTop.Dispose();
                _staticViewTop = null;
            }

            if (_subnetTextField != null)
            {
                _subnetTextField.Dispose();
                _subnetTextField = null;
            }
        }
        #endregion
    }
}
