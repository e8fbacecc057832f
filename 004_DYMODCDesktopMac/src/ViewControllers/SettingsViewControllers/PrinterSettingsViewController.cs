/*
 * Builds the printer settings pane. In InitializeBindings it gives the view a layer with the main
 * background color, fills every label with localized text and a style, then links each control to
 * a property of PrinterSettingsViewModel. The copy count goes to a numeric up-down limited to 1
 * through 500. Mirror, collate and auto-cut go to toggle switches, and print quality goes to a
 * string combo box whose items come from the view model. The outlets are connected when the view
 * loads, and ReleaseDesignerOutlets disposes and clears each of them.
 */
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
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers
{
    /// <summary>
    /// Registers the class with the Objective-C runtime under this name, so a nib or archive that
    /// names it can create this managed type.
    /// </summary>
    [Register("PrinterSettingsViewController")]
    public class PrinterSettingsViewController : BaseVMNoNewViewController<PrinterSettingsViewModel>
    {
        #region Constructors

        /// <summary>
        /// Used by the runtime when it wraps an existing native instance.
        /// </summary>
        public PrinterSettingsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Runs when the controller is decoded from an archive such as a nib, through the exported
        /// initWithCoder: selector.
        /// </summary>
        [Export("initWithCoder:")]
        public PrinterSettingsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Creates the controller in code and loads its view and outlets from the
        /// PrinterSettingsView nib in the main bundle.
        /// </summary>
        public PrinterSettingsViewController() : base("PrinterSettingsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// All three constructors call this. Its body is empty, so construction does nothing beyond
        /// what the base class does.
        /// </summary>
        void Initialize()
        {
        }

        #endregion

        #region BaseVMNoNewViewController

        /// <summary>
        /// Uses the outlets directly, so it depends on the view having been loaded and its outlets
        /// connected before it runs.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The view must be layer-backed before Layer is touched. AppKit leaves Layer null
            // until then, and the next line would fail.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            ConfigureTextFields();
            ConfigureBindings();
        }
        
        #endregion

        #region Private Helpers

        void ConfigureTextFields()
        {
            // Text comes from the PreferencesLoc resources, so every label follows the current
            // localization.
            _printSettingsTextField.StringValue = PreferencesLoc.PrinterSettings;
            _copiesTextField.StringValue = PreferencesLoc.Copies;
            _mirrorTextField.StringValue = PreferencesLoc.Mirror;
            _collateTextField.StringValue = PreferencesLoc.Collate;
            _autoCutTextField.StringValue = PreferencesLoc.AutoCut;
            // The auto-cut help is an image view, so its explanation appears only as a hover
            // tooltip and never as visible text.
            _autoCutTooltip.ToolTip = PreferencesLoc.AutoCutTooltip;
            _pqTextField.StringValue = PreferencesLoc.PrintQuality;
            _printSettingsLongTextField.StringValue = PreferencesLoc.PrinterSettingsLongText;
            
            // There is one Title heading, Body for each setting label, and SmallBody for the long
            // explanatory text.
            _printSettingsTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title);
            _copiesTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _mirrorTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _collateTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _autoCutTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _pqTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Body);
            _printSettingsLongTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
        }

        void ConfigureBindings()
        {
            // The 1 to 500 range is set before NumCopies is bound, so the limits are already in
            // place when the binding is made.
            _copiesUpDown.MinValue = 1;
            _copiesUpDown.MaxValue = 500;
            
            // Each Bind result is added to the inherited Bindings collection, which keeps the
            // binding referenced by the controller.
            Bindings.Add(Binding<int>.Create().FromSource(ViewModel, nameof(ViewModel.NumCopies))
                .ToDestination(_copiesUpDown, nameof(_copiesUpDown.Value)).Bind());
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.Mirror))
                .ToDestination(_mirrorToggleSwitch, nameof(_mirrorToggleSwitch.Checked)).Bind());
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.Collate))
                .ToDestination(_collateToggleSwitch, nameof(_collateToggleSwitch.Checked)).Bind());
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.AutoCut))
                .ToDestination(_autoCutToggleSwitch, nameof(_autoCutToggleSwitch.Checked)).Bind());
            
            // The combo box gets its list from PrintQualities and is refreshed before PrintQuality
            // is bound, so the selected-item binding works against a filled list. The list is read
            // only this once, in this code.
            _pqComboBox.Items = ViewModel.PrintQualities;
            _pqComboBox.RefreshComboBox();

            // PrintQuality is a string, and it is matched against the string items loaded just
            // above.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, nameof(ViewModel.PrintQuality))
                .ToDestination(_pqComboBox, nameof(_pqComboBox.SelectedItem)).Bind());
        }

        #endregion

        #region Outlets

        [Outlet]
        NSTextField _autoCutTextField { get; set; }

        [Outlet]
        ToggleSwitch _autoCutToggleSwitch { get; set; }

        [Outlet]
        NSImageView _autoCutTooltip { get; set; }

        [Outlet]
        NSTextField _collateTextField { get; set; }

        [Outlet]
        ToggleSwitch _collateToggleSwitch { get; set; }

        [Outlet]
        NSTextField _copiesTextField { get; set; }

        [Outlet]
        IntegerUpDown _copiesUpDown { get; set; }

        [Outlet]
        NSTextField _mirrorTextField { get; set; }

        [Outlet]
        ToggleSwitch _mirrorToggleSwitch { get; set; }

        [Outlet]
        StringComboBox _pqComboBox { get; set; }

        [Outlet]
        NSTextField _pqTextField { get; set; }

        [Outlet]
        NSTextField _printSettingsLongTextField { get; set; }

        [Outlet]
        NSTextField _printSettingsTextField { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and then clears its reference. A null outlet, whether
        /// never connected or already released, is skipped, so a repeated call does nothing more.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_autoCutTooltip != null)
            {
                _autoCutTooltip.Dispose();
                _autoCutTooltip = null;
            }

            if (_autoCutTextField != null)
            {
                _autoCutTextField.Dispose();
                _autoCutTextField = null;
            }

            if (_autoCutToggleSwitch != null)
            {
                _autoCutToggleSwitch.Dispose();
                _autoCutToggleSwitch = null;
            }

            if (_collateTextField != null)
            {
                _collateTextField.Dispose();
                _collateTextField = null;
            }

            if (_collateToggleSwitch != null)
            {
                _collateToggleSwitch.Dispose();
                _collateToggleSwitch = null;
            }

            if (_copiesTextField != null)
            {
                _copiesTextField.Dispose();
                _copiesTextField = null;
            }

            if (_copiesUpDown != null)
            {
                _copiesUpDown.Dispose();
                _copiesUpDown = null;
            }

            if (_mirrorTextField != null)
            {
                _mirrorTextField.Dispose();
                _mirrorTextField = null;
            }

            if (_mirrorToggleSwitch != null)
            {
                _mirrorToggleSwitch.Dispose();
                _mirrorToggleSwitch = null;
            }

            if (_pqComboBox != null)
            {
                _pqComboBox.Dispose();
                _pqComboBox = null;
            }

            if (_pqTextField != null)
            {
                _pqTextField.Dispose();
                _pqTextField = null;
            }

            if (_printSettingsLongTextField != null)
            {
                _printSettingsLongTextField.Dispose();
                _printSettingsLongTextField = null;
            }

            if (_printSettingsTextField != null)
            {
                _printSettingsTextField.Dispose();
                _printSettingsTextField = null;
            }
        }

        #endregion
    }
}
