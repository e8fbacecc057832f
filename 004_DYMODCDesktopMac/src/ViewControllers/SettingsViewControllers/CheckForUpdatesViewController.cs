/*
 * Runs the settings pane for the update-check preference: it sets the pane background and fills
 * and styles its labels, then binds the view model's CheckForUpdatesEnabled flag to two controls,
 * a toggle switch and a state label. The state label gets the flag through a converter, so it
 * shows one of two localized words. Both override hooks read View and the outlets, so they can
 * work only once the view resource is loaded. ReleaseDesignerOutlets disposes each outlet and
 * clears its reference.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers
{
    /// <summary>
    /// nameof keeps the name registered with the Objective-C runtime equal to the class name, so
    /// renaming the class also changes the name a view resource must use.
    /// </summary>
    [Register(nameof(CheckForUpdatesViewController))]
    public class CheckForUpdatesViewController : BaseVMNoNewViewController<CheckForUpdatesViewModel>
    {
        #region Constructors

        #region Constructors

        // Called when created from unmanaged code
        public CheckForUpdatesViewController(ObjCRuntime.NativeHandle handle): base(handle) 
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public CheckForUpdatesViewController(NSCoder coder): base(coder) 
        {
            Initialize();
        }


        /// <summary>
        /// Builds the controller in code, passing the resource name CheckForUpdatesView and the
        /// main bundle to the base constructor, so the outlets are connected only if that name
        /// matches.
        /// </summary>
        public CheckForUpdatesViewController(): base("CheckForUpdatesView", NSBundle.MainBundle) 
        {
            Initialize();
        }

        /// <summary>
        /// All three constructors call this, and it is empty, so construction adds no state of its
        /// own.
        /// </summary>
        private void Initialize()
        {
		
        }

        #endregion

        protected override void SetControlProperties()
        {
            // A backing layer must be requested first, because the next line reads View.Layer and
            // assumes a layer is already there.
            View.WantsLayer = true;
            View.Layer!.BackgroundColor = UIColors.UIMain.CGColor;

            ConfigureTextFields();
        }

        protected override void InitializeBindings()
        {
            // Links CheckForUpdatesEnabled to the switch's Checked property. Unlike the
            // state-label binding below, it makes no OneWay call.
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel!, nameof(ViewModel.CheckForUpdatesEnabled)).ToDestination(_checkForUpdatesToggleSwitch, "Checked").Bind());

	        // The converter is built from the localized Enabled and Disabled strings, so the label
	        // shows one of those words and never the raw boolean.
	        var converter = new BoolToStringConverter(PreferencesLoc.Enabled, PreferencesLoc.Disabled);

			// Reads the same source property as the switch binding. OneWay means only the model
			// sets the label's text.
			Bindings.Add(Binding<string>.Create()
	            .FromSource(ViewModel!, nameof(ViewModel.CheckForUpdatesEnabled))
				.ToDestination(_checkForUpdatesStateTextField, "StringValue")
				.WithConverter(converter)
				.OneWay()
				.Bind());
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The state label's cell is replaced before anything is styled, because AppKit keeps a
        /// control's value and text settings in its cell, and a later swap would drop them.
        /// </summary>
        private void ConfigureTextFields()
        {
            //set appearance of all NSTextFields from StoryBoard
            _checkForUpdatesStateTextField.Cell = new VerticallyCenteredTextFieldCell();

            // Only the title and the long text get fixed strings. The state label's text comes
            // from the converter binding.
            _checkForUpdatesTitleTextField.StringValue = PreferencesLoc.CheckForUpdatesTitle;
            _checkForUpdatesLongText.StringValue = PreferencesLoc.CheckForUpdatesMessage;

            //set labels font  
            _checkForUpdatesTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
            _checkForUpdatesStateTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
            _checkForUpdatesLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
        }
        #endregion

        #region Outlets

        [Outlet]
        private NSTextField _checkForUpdatesLongText { get; set; }

        [Outlet]
        private NSTextField _checkForUpdatesTitleTextField { get; set; }

        [Outlet]
        private ToggleSwitch _checkForUpdatesToggleSwitch { get; set; }

        [Outlet]
        private NSTextField _checkForUpdatesStateTextField { get; set; }

        /// <summary>
        /// Each outlet is disposed and set to null, and null ones are skipped, so a second call
        /// finds every outlet null and does nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_checkForUpdatesLongText != null)
            {
                _checkForUpdatesLongText.Dispose();
                _checkForUpdatesLongText = null;
            }

            if (_checkForUpdatesTitleTextField != null)
            {
                _checkForUpdatesTitleTextField.Dispose();
                _checkForUpdatesTitleTextField = null;
            }

            if (_checkForUpdatesToggleSwitch != null)
            {
                _checkForUpdatesToggleSwitch.Dispose();
                _checkForUpdatesToggleSwitch = null;
            }

            if (_checkForUpdatesStateTextField != null)
            {
                _checkForUpdatesStateTextField.Dispose();
                _checkForUpdatesStateTextField = null;
            }
        }
        #endregion
    }
}
