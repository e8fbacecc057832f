/*
 * Builds the rulers-and-guides pane. In InitializeBindings it layer-backs the view and swaps
 * vertically centered cells into the two option labels. It fills and styles every label from
 * localized resources, then links two toggle switches to the ShowRulers and ShowGuides flags of
 * RulersAndGuidesViewModel. Each switch maps to exactly one boolean property, and the switches are
 * the pane's only bound inputs.
 */
using AppKit;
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
    /// Registers the class with the Objective-C runtime under this name, so a nib or archive can
    /// create it.
    /// </summary>
    [Register("RulerSettingsViewController")]
    public class RulerSettingsViewController : BaseVMNoNewViewController<RulersAndGuidesViewModel>
    {
        #region Constructors

        /// <summary>
        /// Used by the runtime when it wraps an existing native instance.
        /// </summary>
        public RulerSettingsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Runs when the controller is decoded from a nib through the exported initWithCoder:
        /// selector.
        /// </summary>
        [Export("initWithCoder:")]
        public RulerSettingsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads its view and outlets from the RulerSettingsView nib in the main bundle.
        /// </summary>
        public RulerSettingsViewController() : base("RulerSettingsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Every constructor calls this, and it does nothing.
        /// </summary>
        void Initialize()
        {
        }
        #endregion
        
        #region BaseVMNoNewViewController

        protected override void InitializeBindings()
        {
            // The view must be layer-backed before its Layer exists and can take a background
            // color.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            ConfigureTextFields();
            ConfigureBindings();
        }
        
        #endregion
        
        #region Private Helpers

        void ConfigureTextFields()
        {
            // The cells are replaced before any text or style is applied. An NSTextField keeps its
            // string value and formatting in its cell, so swapping the cell afterwards would
            // discard what the following lines set.
            _showRulersTextField.Cell = new VerticallyCenteredTextFieldCell();
            _showGuidesTextField.Cell = new VerticallyCenteredTextFieldCell();
            
            _rulersTitleTextField.StringValue = PreferencesLoc.RulersAndGuides;
            _showRulersTextField.StringValue = PreferencesLoc.ShowRulers;
            _showGuidesTextField.StringValue = PreferencesLoc.ShowGuides;
            _rulerSettingsLongText.StringValue = PreferencesLoc.RulersAndGuidesLongText;
            
            _rulersTitleTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
            // The two option labels use SmallBody, the same style as the explanation text, rather
            // than Body.
            _showRulersTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
            _showGuidesTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
            _rulerSettingsLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
        }

        void ConfigureBindings()
        {
            // Each switch's Checked state is tied to one flag. The two bindings are independent,
            // so in this code showing guides does not depend on showing rulers.
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.ShowRulers))
                .ToDestination(_showRulersToggleSwitch, nameof(_showRulersToggleSwitch.Checked)).Bind());
            Bindings.Add(Binding<bool>.Create().FromSource(ViewModel, nameof(ViewModel.ShowGuides))
                .ToDestination(_showGuidesToggleSwitch, nameof(_showGuidesToggleSwitch.Checked)).Bind());
        }

        #endregion

        #region Outlets

        [Outlet]
        NSTextField _rulerSettingsLongText { get; set; }

        [Outlet]
        NSTextField _rulersTitleTextField { get; set; }

        [Outlet]
        NSTextField _showGuidesTextField { get; set; }

        [Outlet]
        ToggleSwitch _showGuidesToggleSwitch { get; set; }

        [Outlet]
        NSTextField _showRulersTextField { get; set; }

        [Outlet]
        ToggleSwitch _showRulersToggleSwitch { get; set; }

        /// <summary>
        /// Disposes each outlet that is still set and nulls it, so an outlet that is already null
        /// is passed over.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_rulersTitleTextField != null)
            {
                _rulersTitleTextField.Dispose();
                _rulersTitleTextField = null;
            }

            if (_showGuidesTextField != null)
            {
                _showGuidesTextField.Dispose();
                _showGuidesTextField = null;
            }

            if (_showGuidesToggleSwitch != null)
            {
                _showGuidesToggleSwitch.Dispose();
                _showGuidesToggleSwitch = null;
            }

            if (_showRulersTextField != null)
            {
                _showRulersTextField.Dispose();
                _showRulersTextField = null;
            }

            if (_showRulersToggleSwitch != null)
            {
                _showRulersToggleSwitch.Dispose();
                _showRulersToggleSwitch = null;
            }

            if (_rulerSettingsLongText != null)
            {
                _rulerSettingsLongText.Dispose();
                _rulerSettingsLongText = null;
            }
        }

        #endregion
    }
}
