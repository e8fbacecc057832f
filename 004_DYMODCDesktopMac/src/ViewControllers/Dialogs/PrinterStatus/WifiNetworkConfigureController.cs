/*
 * Builds the macOS Wi-Fi network settings dialog on top of a WiFiConfigurationViewModel, whose
 * ConfigureNetworkInfoViewModel holds every field the form edits. SetControlProperties styles the
 * labels, text boxes and buttons and fills the combo boxes from the view model's option lists.
 * InitializeBindings then ties each control to a view-model property in both directions, wires the
 * Cancel, Back and Connect buttons to commands, and binds a set of Is...Relevant flags to section
 * visibility. Each visibility change also writes a height constraint, and the helpers add those
 * constants up: EAP sub-rows feed _eapModeViewHeight, and the top-level sections feed
 * _mainViewMinHeight, so hidden sections collapse to zero and the dialog's minimum height follows
 * what is shown. A PropertyChanged handler refreshes the cipher and phase 2 lists when the view
 * model replaces them, and ReleaseDesignerOutlets disposes every outlet and clears its reference.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.ComboBoxes;
using DYMO.DCDesktop.Mac.Formatters;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;
using ObjCRuntime;
using UIColors = DYMO.Application.Mac.Styles.UIColors;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    /// <summary>
    /// The Register attribute exposes the class to the Objective-C runtime under this name, so a
    /// nib can name it as its controller class and the runtime can create it.
    /// </summary>
    [Register("WifiNetworkConfigureController")]
    public class WifiNetworkConfigureController : BaseVMNoNewViewController<WiFiConfigurationViewModel>
    {
        #region Constructors

        // Called when created from unmanaged code
        public WifiNetworkConfigureController(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public WifiNetworkConfigureController(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public WifiNetworkConfigureController()
            : base("WifiNetworkConfigure", NSBundle.MainBundle)
        {
            // Passes the nib name and the main bundle to the base, so the views and outlets come
            // from the "WifiNetworkConfigure" nib rather than being built in code.
            Initialize();
        }

        // Shared initialization code
        private void Initialize()
        {
        }

        #endregion

        /// <summary>
        /// Sets look, text and option lists. It reads ViewModel.ConfigureNetworkInfoViewModel, so
        /// the view model must be assigned and the outlets connected before it runs, or these calls
        /// throw NullReferenceException.
        /// </summary>
        protected override void SetControlProperties()
        {
            // On a layer-less NSView the Layer property is null, so WantsLayer has to be turned on
            // first; swapping these two lines would dereference a null layer.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Application.Mac.Styles.UIColors.UIMain.CGColor;

            // Cancel and Back share the secondary style, while Connect is the only button given
            // the primary style.
            _cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _cancelButton.Text = PrinterStatusLoc.Cancel;

            _backButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _backButton.Text = PrinterStatusLoc.Back;

            _connectButton.Style = DYMOButton.EDYMOButtonStyle.Primary;
            _connectButton.Text = PrinterStatusLoc.Connect;


            // Labels go through SetLabelStyleAndValue, which upper-cases the localized text, so a
            // caption such as "Network name" is shown as "NETWORK NAME".
            SetLabelStyleAndValue(_networkNameLabel, PrinterStatusLoc.NetworkName);
            SetTextBoxStyle(_networkName);
            _networkName.PlaceholderString = PrinterStatusLoc.NetworkName;
            // Limits the network name field to a length of 32 through MaxLengthFormatter; the
            // identity, preshared key and password fields later in this method use 64.
            _networkName.Formatter = new MaxLengthFormatter(32u);


            SetLabelStyleAndValue(_securityTypeLabel, PrinterStatusLoc.Security);
            // The security list is loaded only here. Unlike Ciphers and Phase2Authentications, a
            // later replacement of SecurityTypes is not picked up by
            // ConfigureNetworkInfoViewModel_PropertyChanged.
            _securityType.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.SecurityTypes);


            // The preshared key row reuses the Password caption, so it and the EAP password row
            // show the same label text.
            SetLabelStyleAndValue(_presharedKeyLabel, PrinterStatusLoc.Password);

            // WPS
            _wpsInfo.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
            // The WPS row has only this informational text in SmallBody style, set with the same
            // main background and text colors as the headline labels.
            _wpsInfo.StringValue = PrinterStatusLoc.WpsNote;



            SetLabelStyleAndValue(_eapMethodLabel, PrinterStatusLoc.EAPMethod);
            // EapModes fills the EAP method box once, like SecurityTypes and IpTypes. Ciphers and
            // Phase2Authentications are also loaded here, but the PropertyChanged handler reloads
            // them when the view model swaps them.
            _eapMethod.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.EapModes);

            SetLabelStyleAndValue(_cipherLabel, PrinterStatusLoc.Cipher);
            _cipher.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.Ciphers);

            SetLabelStyleAndValue(_phase2AuthentificationLabel, PrinterStatusLoc.Phase2Authentication);
            _phase2Authentification.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.Phase2Authentications);

            SetLabelStyleAndValue(_caCertificateLabel, PrinterStatusLoc.CaCertificate);
            // The file pickers get their filter string from localization: both certificate pickers
            // share CertificateFilter, while the key picker uses CertificateKeyFilter.
            _caCertificate.Filter = PrinterStatusLoc.CertificateFilter;

            SetLabelStyleAndValue(_clientCertificateLabel, PrinterStatusLoc.ClientCertificate);
            _clientCertificate.Filter = PrinterStatusLoc.CertificateFilter;

            SetLabelStyleAndValue(_clientCertificateKeyLabel, PrinterStatusLoc.ClientCertificateKey);
            _clientCertificateKey.Filter = PrinterStatusLoc.CertificateKeyFilter;

            SetLabelStyleAndValue(_identityLabel, PrinterStatusLoc.Identity);
            SetTextBoxStyle(_identity);
            // Identity is the only plain text box in the EAP section. It is capped at 64, like the
            // preshared key and password boxes set at the end of this method.
            _identity.Formatter = new MaxLengthFormatter(64u);

            SetLabelStyleAndValue(_passwordLabel, PrinterStatusLoc.Password);


            // IPv4
            SetLabelStyleAndValue(_ipTypeLabel, PrinterStatusLoc.IPType);
            _ipType.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.IpTypes);

            SetLabelStyleAndValue(_ipAddressLabel, PrinterStatusLoc.IPAddress);
            // The three address boxes get the text box style but no formatter, so their length is
            // not limited here; text conversion is left to IPAddressToStringConverter in the
            // bindings.
            SetTextBoxStyle(_ipAddress);

            SetLabelStyleAndValue(_subnetMaskLabel, PrinterStatusLoc.SubnetMask);
            SetTextBoxStyle(_subnetMask);

            SetLabelStyleAndValue(_defaultGatewayLabel, PrinterStatusLoc.DefaultGateway);
            SetTextBoxStyle(_defaultGateway);

            // The password controls are DYMOPasswordView rather than DYMOTextField, so they skip
            // SetTextBoxStyle and only get the 64 limit.
            _presharedKey.Formatter = new MaxLengthFormatter(64u);
            _password.Formatter = new MaxLengthFormatter(64u);
        }

        /// <summary>
        /// Binds field values two-way, section visibility one-way and buttons to commands. Every
        /// binding is kept in base.Bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            var EAModel = ViewModel.ConfigureNetworkInfoViewModel;
            // Subscribing before the bindings are created means a list replacement raised while
            // the bindings are being set up is already handled.
            EAModel.PropertyChanged += ConfigureNetworkInfoViewModel_PropertyChanged;

            // Two-way: typing in the field updates SSID, and a change to SSID updates the field.
            // OnMainThread, added to every binding here, asks for control updates to run on the
            // main thread, where AppKit requires them.
            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.SSID)
                                .ToDestination(_networkName, x => x.StringValue)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            // Combo box bindings move the enum value itself through SelectedItem, so the value has
            // to be one of the SecurityType items loaded into the box in SetControlProperties.
            base.Bindings.Add(Binding<SecurityType>
                                .Create()
                                .FromSource(EAModel, x => x.SecurityType)
                                .ToDestination(_securityType, x => x.SelectedItem)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            // The preshared key and password controls are DYMOPasswordView and are bound through
            // Text, not StringValue as the text fields are.
            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.PreSharedKey)
                                .ToDestination(_presharedKey, x => x.Text)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            base.Bindings.Add(Binding<EapMode>
                                .Create()
                                .FromSource(EAModel, x => x.EapMode)
                                .ToDestination(_eapMethod, x => x.SelectedItem)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());


            // The cipher and phase 2 bindings target combo boxes whose item lists the
            // PropertyChanged handler can replace, while these bindings stay in place.
            base.Bindings.Add(Binding<Cipher>
                                .Create()
                                .FromSource(EAModel, x => x.Cipher)
                                .ToDestination(_cipher, x => x.SelectedItem)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            base.Bindings.Add(Binding<Phase2Authentication>
                                .Create()
                                .FromSource(EAModel, x => x.Phase2Authentication)
                                .ToDestination(_phase2Authentification, x => x.SelectedItem)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            // The three certificate pickers bind their Path to the view model. Choosing a file
            // updates the stored path, and a path set in the view model appears in the picker.
            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.CaCertificatePath)
                                .ToDestination(_caCertificate, x => x.Path)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.UserCertificatePath)
                                .ToDestination(_clientCertificate, x => x.Path)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.UserCertificateKeyPath)
                                .ToDestination(_clientCertificateKey, x => x.Path)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.Identity)
                                .ToDestination(_identity, x => x.StringValue)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.Password)
                                .ToDestination(_password, x => x.Text)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());




            // The IP type selection binds like the other combo boxes; whether the static address
            // block shows is governed separately by IsStaticIpRelevant further down.
            base.Bindings.Add(Binding<IpType>
                                .Create()
                                .FromSource(EAModel, x => x.IpType)
                                .ToDestination(_ipType, x => x.SelectedItem)
                                .TwoWay()
                                .OnMainThread()
                                .Bind());

            // IPAddressToStringConverter sits between the view-model address and the field text;
            // the same pairing is repeated for the subnet mask and default gateway.
            base.Bindings.Add(Binding<string>
                                .Create()
                                .FromSource(EAModel, x => x.IPv4Address)
                                .ToDestination(_ipAddress, x => x.StringValue)
                                .WithConverter(new IPAddressToStringConverter())
                                .TwoWay()
                                .OnMainThread()
                                .Bind());
            base.Bindings.Add(Binding<string>
                               .Create()
                               .FromSource(EAModel, x => x.IPv4SubnetMask)
                               .ToDestination(_subnetMask, x => x.StringValue)
                               .WithConverter(new IPAddressToStringConverter())
                               .TwoWay()
                               .OnMainThread()
                               .Bind());
            base.Bindings.Add(Binding<string>
                               .Create()
                               .FromSource(EAModel, x => x.IPv4DefaultGateway)
                               .ToDestination(_defaultGateway, x => x.StringValue)
                               .WithConverter(new IPAddressToStringConverter())
                               .TwoWay()
                               .OnMainThread()
                               .Bind());

            // Visibility bindings run one way only. IsSsidRelevant passes through
            // InverseBoolConverter into Hidden, so true shows the row. The trigger treats its
            // argument as the new Hidden value. When relevant is false, Hidden is true, the height
            // becomes 0 and the row collapses. When relevant is true, the height is restored to
            // 86. The dialog's minimum height is recomputed in both cases.
            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsSsidRelevant)
                            .ToDestination(_ssidView, x => x.Hidden)
                            .WithConverter(new InverseBoolConverter())
                            .OneWay()
                            .OnMainThread()
                            .WithDestinationChangeTrigger(x =>
                            {
                                _ssidViewHeight.Constant = x ? 0 : 86;
                                UpdateMainViewMinHeight();
                            })
                            .Bind());

            // Same pattern as the SSID row. Here WithConverter comes after OneWay and
            // OnMainThread, and the remaining visibility bindings follow this order.
            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsPreSharedKeyRelevant)
                            .ToDestination(_presharedKeyView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                _presharedKeyViewHeight.Constant = x ? 0 : 86;
                                UpdateMainViewMinHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsWpsRelevant)
                            .ToDestination(_wpsView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                // The WPS row opens to 44 instead of the 86 used by most rows.
                                _wpsViewHeight.Constant = x ? 0 : 44;
                                UpdateMainViewMinHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsEapModeRelevant)
                            .ToDestination(_eapModeView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                // The EAP section has no fixed height. When it is shown,
                                // GetEapModeViewHeight sums its sub-rows plus 172, and that method
                                // itself returns 0 while _eapModeView.Hidden is true.
                                _eapModeViewHeight.Constant = (nfloat)(x ? 0 : GetEapModeViewHeight());
                                UpdateMainViewMinHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsIpTypeRelevant)
                            .ToDestination(_ipTypeView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                _ipTypeViewHeight.Constant = x ? 0 : 86;
                                UpdateMainViewMinHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsStaticIpRelevant)
                            .ToDestination(_staticIpView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                // The static IP block opens to 260, the largest fixed height set
                                // in this method.
                                _staticIpViewHeight.Constant = x ? 0 : 260;
                                UpdateMainViewMinHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsPhase2AuthenticationRelevant)
                            .ToDestination(_phase2AuthentificationView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())

                            .WithDestinationChangeTrigger(x =>
                            {
                                // Sub-rows inside the EAP section call UpdateEapModeViewHeight
                                // instead of UpdateMainViewMinHeight. Their heights are summed
                                // into _eapModeViewHeight, which has to change before the main
                                // minimum height is summed again.
                                _phase2AuthentificationViewHeight.Constant = x ? 0 : 86;
                                UpdateEapModeViewHeight();

                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsCaCertificateRelevant)
                            .ToDestination(_caCertificateView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                _caCertificateViewHeight.Constant = x ? 0 : 86;
                                UpdateEapModeViewHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsUserCertificateRelevant)
                            .ToDestination(_clientCertificateView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                // The client certificate row opens to 172, twice the 86 used by
                                // the other EAP sub-rows.
                                _clientCertificateViewHeight.Constant = x ? 0 : 172;
                                UpdateEapModeViewHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsIdentityRelevant)
                            .ToDestination(_identityView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                _identityViewHeight.Constant = x ? 0 : 86;
                                UpdateEapModeViewHeight();
                            })
                            .Bind());

            base.Bindings.Add(Binding<bool>
                            .Create()
                            .FromSource(EAModel, x => x.IsPasswordRelevant)
                            .ToDestination(_passwordView, x => x.Hidden)
                            .OneWay()
                            .OnMainThread()
                            .WithConverter(new InverseBoolConverter())
                            .WithDestinationChangeTrigger(x =>
                            {
                                // The last EAP sub-row; these triggers write all five constraints
                                // listed in GetEapModeViewConstraints.
                                _passwordViewHeight.Constant = x ? 0 : 86;
                                UpdateEapModeViewHeight();
                            })
                            .Bind());


            // Each button press runs the matching command on the WiFiConfigurationViewModel
            // itself, not on ConfigureNetworkInfoViewModel.
            base.Bindings.Add(CommandBinding.Create()
                           .WhenButtonPressed(_cancelButton)
                           .Execute(ViewModel.CancelCommand)
                           .Bind());
            base.Bindings.Add(CommandBinding.Create()
                            .WhenButtonPressed(_backButton)
                            .Execute(ViewModel.BackCommand)
                            .Bind());
            base.Bindings.Add(CommandBinding.Create()
                            .WhenButtonPressed(_connectButton)
                            .Execute(ViewModel.ConnectCommand)
                            .Bind());
        }

        /// <summary>
        /// Reacts only to the Ciphers and Phase2Authentications property names and ignores all
        /// others. It reads the new list through ViewModel.ConfigureNetworkInfoViewModel rather
        /// than through sender.
        /// </summary>
        private void ConfigureNetworkInfoViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // nameof on the class yields the plain property name, matching the PropertyName
                // string raised for that property.
                case nameof(ConfigureNetworkInfoViewModel.Ciphers):
                    _cipher.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.Ciphers);
                    break;

                case nameof(ConfigureNetworkInfoViewModel.Phase2Authentications):
                    _phase2Authentification.UpdateDataSource(ViewModel.ConfigureNetworkInfoViewModel.Phase2Authentications);
                    break;

            }
        }

        /// <summary>
        /// Heights of the top-level sections that stack in the dialog; the order of the sum does
        /// not matter. _securityTypeViewHeight is included even though no binding here changes it,
        /// so its constant stays at whatever the nib set.
        /// </summary>
        private System.Collections.Generic.IEnumerable<NSLayoutConstraint> GetMainViewConstraints()
        {
            yield return _ssidViewHeight;
            yield return _securityTypeViewHeight;
            yield return _presharedKeyViewHeight;
            yield return _wpsViewHeight;
            yield return _eapModeViewHeight;
            yield return _ipTypeViewHeight;
            yield return _staticIpViewHeight;
        }


        private void UpdateMainViewMinHeight()
        {
            // LINQ's Sum has no nfloat overload, so each constant goes through double and the
            // total back to nfloat. Example: SSID 86, security S, preshared key 86, WPS 0, EAP 0,
            // IP type 86 and static IP 0 give S + 258.
            _mainViewMinHeight.Constant = (nfloat)GetMainViewConstraints().Sum(x => (double)x.Constant);
        }


        /// <summary>
        /// Heights of the optional rows inside the EAP section, summed by GetEapModeViewHeight.
        /// </summary>
        private System.Collections.Generic.IEnumerable<NSLayoutConstraint> GetEapModeViewConstraints()
        {
            yield return _phase2AuthentificationViewHeight;
            yield return _caCertificateViewHeight;
            yield return _clientCertificateViewHeight;
            yield return _identityViewHeight;
            yield return _passwordViewHeight;
        }

        /// <summary>
        /// Reads _eapModeView.Hidden, so the result depends on that view's Hidden state at the
        /// moment of the call.
        /// </summary>
        private nfloat GetEapModeViewHeight()
        {
            if (_eapModeView.Hidden)
            {
                return 0;
            }
            else
            {
                // A fixed 172 is added on top of the sub-rows. With all sub-rows shown, 86 + 86 +
                // 172 + 86 + 86 = 516, plus 172 gives 688. With every sub-row collapsed, the
                // result is just 172.
                return (nfloat)(GetEapModeViewConstraints().Sum(x => (double)x.Constant) + 172);
            }
        }

        private void UpdateEapModeViewHeight()
        {
            // The order matters: the EAP constant is updated first because UpdateMainViewMinHeight
            // reads it in its sum.
            _eapModeViewHeight.Constant = GetEapModeViewHeight();
            UpdateMainViewMinHeight();
        }

        private void SetLabelStyleAndValue(NSTextField nSTextField, string value)
        {
            // Every label gets the HeadLine style on the main background color with the shared
            // text color.
            nSTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);

            // ToUpper uses the current culture. A null caption passes through ?. as null instead
            // of throwing.
            nSTextField.StringValue = value?.ToUpper();
        }

        /// <summary>
        /// Applies the shared text box look to the given field, turns off its focus ring and undo
        /// service notification, and rounds the corners of its layer to a radius of 3.
        /// </summary>
        private void SetTextBoxStyle(DYMOTextField nSTextField)
        {
            nSTextField.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
            nSTextField.FocusRingType = NSFocusRingType.None;
            nSTextField.EnableUndoServiceNotification = false;
            nSTextField.Layer.CornerRadius = 3;
        }

        /// <summary>
        /// The nib loader fills outlets through [Outlet]; each name has to match its connection in
        /// the nib, or the property stays null.
        /// </summary>
        [Outlet]
        private DYMOButton _backButton { get; set; }

        [Outlet]
        private DYMOSelectFile _caCertificate { get; set; }

        [Outlet]
        private NSTextField _caCertificateLabel { get; set; }

        [Outlet]
        private NSView _caCertificateView { get; set; }

        /// <summary>
        /// Height constraints like this one are written by the visibility triggers in
        /// InitializeBindings and summed by the height helpers.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _caCertificateViewHeight { get; set; }

        [Outlet]
        private DYMOButton _cancelButton { get; set; }

        [Outlet]
        private CipherComboBox _cipher { get; set; }

        [Outlet]
        private NSTextField _cipherLabel { get; set; }

        [Outlet]
        private DYMOSelectFile _clientCertificate { get; set; }

        [Outlet]
        private DYMOSelectFile _clientCertificateKey { get; set; }

        [Outlet]
        private NSTextField _clientCertificateKeyLabel { get; set; }

        [Outlet]
        private NSTextField _clientCertificateLabel { get; set; }

        [Outlet]
        private NSView _clientCertificateView { get; set; }

        /// <summary>
        /// Set to 0 or 172 by the IsUserCertificateRelevant trigger and summed into the EAP section
        /// height.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _clientCertificateViewHeight { get; set; }

        [Outlet]
        private DYMOButton _connectButton { get; set; }

        [Outlet]
        private DYMOTextField _defaultGateway { get; set; }

        [Outlet]
        private NSTextField _defaultGatewayLabel { get; set; }

        [Outlet]
        private EapModeComboBox _eapMethod { get; set; }

        [Outlet]
        private NSTextField _eapMethodLabel { get; set; }

        /// <summary>
        /// The EAP section container; GetEapModeViewHeight checks its Hidden flag.
        /// </summary>
        [Outlet]
        private NSView _eapModeView { get; set; }

        /// <summary>
        /// Holds the computed EAP section height, and is itself one of the terms in the main
        /// minimum height.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _eapModeViewHeight { get; set; }

        [Outlet]
        private DYMOTextField _identity { get; set; }

        [Outlet]
        private NSTextField _identityLabel { get; set; }

        [Outlet]
        private NSView _identityView { get; set; }

        [Outlet]
        private NSLayoutConstraint _identityViewHeight { get; set; }

        [Outlet]
        private DYMOTextField _ipAddress { get; set; }

        [Outlet]
        private NSTextField _ipAddressLabel { get; set; }

        [Outlet]
        private IpTypeComboBox _ipType { get; set; }

        [Outlet]
        private NSTextField _ipTypeLabel { get; set; }

        [Outlet]
        private NSView _ipTypeView { get; set; }

        [Outlet]
        private NSLayoutConstraint _ipTypeViewHeight { get; set; }

        /// <summary>
        /// Receives the sum of all top-level section heights from UpdateMainViewMinHeight; no other
        /// code here writes it.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _mainViewMinHeight { get; set; }

        [Outlet]
        private DYMOTextField _networkName { get; set; }

        [Outlet]
        private NSTextField _networkNameLabel { get; set; }

        /// <summary>
        /// The EAP password control, a DYMOPasswordView like _presharedKey, bound through Text.
        /// </summary>
        [Outlet]
        private DYMOPasswordView _password { get; set; }

        [Outlet]
        private NSTextField _passwordLabel { get; set; }

        [Outlet]
        private NSView _passwordView { get; set; }

        [Outlet]
        private NSLayoutConstraint _passwordViewHeight { get; set; }

        [Outlet]
        private Phase2AuthenticationComboBox _phase2Authentification { get; set; }

        [Outlet]
        private NSTextField _phase2AuthentificationLabel { get; set; }

        [Outlet]
        private NSView _phase2AuthentificationView { get; set; }

        [Outlet]
        private NSLayoutConstraint _phase2AuthentificationViewHeight { get; set; }

        [Outlet]
        private DYMOPasswordView _presharedKey { get; set; }

        [Outlet]
        private NSTextField _presharedKeyLabel { get; set; }

        [Outlet]
        private NSView _presharedKeyView { get; set; }

        [Outlet]
        private NSLayoutConstraint _presharedKeyViewHeight { get; set; }

        [Outlet]
        private SecurityTypeComboBox _securityType { get; set; }

        [Outlet]
        private NSTextField _securityTypeLabel { get; set; }

        /// <summary>
        /// No binding touches this view or its height constraint; the constraint is only read when
        /// the minimum height is summed.
        /// </summary>
        [Outlet]
        private NSView _securityTypeView { get; set; }

        [Outlet]
        private NSLayoutConstraint _securityTypeViewHeight { get; set; }

        [Outlet]
        private NSView _ssidView { get; set; }

        /// <summary>
        /// Set to 0 or 86 by the IsSsidRelevant trigger and summed into the main minimum height.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _ssidViewHeight { get; set; }

        [Outlet]
        private NSView _staticIpView { get; set; }

        [Outlet]
        private NSLayoutConstraint _staticIpViewHeight { get; set; }

        [Outlet]
        private DYMOTextField _subnetMask { get; set; }

        [Outlet]
        private NSTextField _subnetMaskLabel { get; set; }

        [Outlet]
        private NSTextField _wpsInfo { get; set; }

        [Outlet]
        private NSView _wpsView { get; set; }

        [Outlet]
        private NSLayoutConstraint _wpsViewHeight { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and clears its reference. Because of the null checks,
        /// an outlet that was never connected, or one already released by an earlier call, is
        /// skipped. After this runs, anything that touches these outlets, such as a binding trigger
        /// or the list refresh handler, would find null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_backButton != null)
            {
                _backButton.Dispose();
                _backButton = null;
            }

            if (_caCertificate != null)
            {
                _caCertificate.Dispose();
                _caCertificate = null;
            }

            if (_caCertificateLabel != null)
            {
                _caCertificateLabel.Dispose();
                _caCertificateLabel = null;
            }

            if (_caCertificateView != null)
            {
                _caCertificateView.Dispose();
                _caCertificateView = null;
            }

            if (_caCertificateViewHeight != null)
            {
                _caCertificateViewHeight.Dispose();
                _caCertificateViewHeight = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_cipher != null)
            {
                _cipher.Dispose();
                _cipher = null;
            }

            if (_cipherLabel != null)
            {
                _cipherLabel.Dispose();
                _cipherLabel = null;
            }

            if (_clientCertificate != null)
            {
                _clientCertificate.Dispose();
                _clientCertificate = null;
            }

            if (_clientCertificateKey != null)
            {
                _clientCertificateKey.Dispose();
                _clientCertificateKey = null;
            }

            if (_clientCertificateKeyLabel != null)
            {
                _clientCertificateKeyLabel.Dispose();
                _clientCertificateKeyLabel = null;
            }

            if (_clientCertificateLabel != null)
            {
                _clientCertificateLabel.Dispose();
                _clientCertificateLabel = null;
            }

            if (_clientCertificateView != null)
            {
                _clientCertificateView.Dispose();
                _clientCertificateView = null;
            }

            if (_clientCertificateViewHeight != null)
            {
                _clientCertificateViewHeight.Dispose();
                _clientCertificateViewHeight = null;
            }

            if (_connectButton != null)
            {
                _connectButton.Dispose();
                _connectButton = null;
            }

            if (_defaultGateway != null)
            {
                _defaultGateway.Dispose();
                _defaultGateway = null;
            }

            if (_defaultGatewayLabel != null)
            {
                _defaultGatewayLabel.Dispose();
                _defaultGatewayLabel = null;
            }

            if (_eapMethod != null)
            {
                _eapMethod.Dispose();
                _eapMethod = null;
            }

            if (_eapMethodLabel != null)
            {
                _eapMethodLabel.Dispose();
                _eapMethodLabel = null;
            }

            if (_eapModeView != null)
            {
                _eapModeView.Dispose();
                _eapModeView = null;
            }

            // The EAP height constraint is released along with the rest; UpdateEapModeViewHeight
            // writes to it and would find null after this.
            if (_eapModeViewHeight != null)
            {
                _eapModeViewHeight.Dispose();
                _eapModeViewHeight = null;
            }

            if (_identity != null)
            {
                _identity.Dispose();
                _identity = null;
            }

            if (_identityLabel != null)
            {
                _identityLabel.Dispose();
                _identityLabel = null;
            }

            if (_identityView != null)
            {
                _identityView.Dispose();
                _identityView = null;
            }

            if (_identityViewHeight != null)
            {
                _identityViewHeight.Dispose();
                _identityViewHeight = null;
            }

            if (_ipAddress != null)
            {
                _ipAddress.Dispose();
                _ipAddress = null;
            }

            if (_ipAddressLabel != null)
            {
                _ipAddressLabel.Dispose();
                _ipAddressLabel = null;
            }

            if (_ipType != null)
            {
                _ipType.Dispose();
                _ipType = null;
            }

            if (_ipTypeLabel != null)
            {
                _ipTypeLabel.Dispose();
                _ipTypeLabel = null;
            }

            if (_ipTypeView != null)
            {
                _ipTypeView.Dispose();
                _ipTypeView = null;
            }

            if (_ipTypeViewHeight != null)
            {
                _ipTypeViewHeight.Dispose();
                _ipTypeViewHeight = null;
            }

            // UpdateMainViewMinHeight writes this constraint, so it also must not run once this
            // block has cleared the reference.
            if (_mainViewMinHeight != null)
            {
                _mainViewMinHeight.Dispose();
                _mainViewMinHeight = null;
            }

            if (_networkName != null)
            {
                _networkName.Dispose();
                _networkName = null;
            }

            if (_networkNameLabel != null)
            {
                _networkNameLabel.Dispose();
                _networkNameLabel = null;
            }

            if (_password != null)
            {
                _password.Dispose();
                _password = null;
            }

            if (_passwordLabel != null)
            {
                _passwordLabel.Dispose();
                _passwordLabel = null;
            }

            if (_passwordView != null)
            {
                _passwordView.Dispose();
                _passwordView = null;
            }

            if (_passwordViewHeight != null)
            {
                _passwordViewHeight.Dispose();
                _passwordViewHeight = null;
            }

            if (_phase2Authentification != null)
            {
                _phase2Authentification.Dispose();
                _phase2Authentification = null;
            }

            if (_phase2AuthentificationLabel != null)
            {
                _phase2AuthentificationLabel.Dispose();
                _phase2AuthentificationLabel = null;
            }

            if (_phase2AuthentificationView != null)
            {
                _phase2AuthentificationView.Dispose();
                _phase2AuthentificationView = null;
            }

            if (_phase2AuthentificationViewHeight != null)
            {
                _phase2AuthentificationViewHeight.Dispose();
                _phase2AuthentificationViewHeight = null;
            }

            if (_presharedKey != null)
            {
                _presharedKey.Dispose();
                _presharedKey = null;
            }

            if (_presharedKeyLabel != null)
            {
                _presharedKeyLabel.Dispose();
                _presharedKeyLabel = null;
            }

            if (_presharedKeyView != null)
            {
                _presharedKeyView.Dispose();
                _presharedKeyView = null;
            }

            if (_presharedKeyViewHeight != null)
            {
                _presharedKeyViewHeight.Dispose();
                _presharedKeyViewHeight = null;
            }

            if (_securityType != null)
            {
                _securityType.Dispose();
                _securityType = null;
            }

            if (_securityTypeLabel != null)
            {
                _securityTypeLabel.Dispose();
                _securityTypeLabel = null;
            }

            if (_securityTypeView != null)
            {
                _securityTypeView.Dispose();
                _securityTypeView = null;
            }

            if (_securityTypeViewHeight != null)
            {
                _securityTypeViewHeight.Dispose();
                _securityTypeViewHeight = null;
            }

            if (_ssidView != null)
            {
                _ssidView.Dispose();
                _ssidView = null;
            }

            if (_ssidViewHeight != null)
            {
                _ssidViewHeight.Dispose();
                _ssidViewHeight = null;
            }

            if (_staticIpView != null)
            {
                _staticIpView.Dispose();
                _staticIpView = null;
            }

            if (_staticIpViewHeight != null)
            {
                _staticIpViewHeight.Dispose();
                _staticIpViewHeight = null;
            }

            if (_subnetMask != null)
            {
                _subnetMask.Dispose();
                _subnetMask = null;
            }

            if (_subnetMaskLabel != null)
            {
                _subnetMaskLabel.Dispose();
                _subnetMaskLabel = null;
            }

            if (_wpsInfo != null)
            {
                _wpsInfo.Dispose();
                _wpsInfo = null;
            }

            if (_wpsView != null)
            {
                _wpsView.Dispose();
                _wpsView = null;
            }

            // The last outlet released. These blocks follow the outlet names in alphabetical
            // order, and each block is independent of the others.
            if (_wpsViewHeight != null)
            {
                _wpsViewHeight.Dispose();
                _wpsViewHeight = null;
            }
        }
    }
}
