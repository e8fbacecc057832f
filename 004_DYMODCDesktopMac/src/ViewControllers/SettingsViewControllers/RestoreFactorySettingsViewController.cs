/*
 * Builds the restore-factory-settings pane. In InitializeBindings it gives the view a layer with
 * the main background color, sets the localized title, button caption and explanation, and styles
 * the two labels. It then wires the restore button to the view model's ResetCommand. That command
 * binding is the only binding this pane makes.
 */
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;

namespace DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers
{
    /// <summary>
    /// Registers the class with the Objective-C runtime under this name, so a nib can create it.
    /// </summary>
    [Register("RestoreFactorySettingsViewController")]
    public class RestoreFactorySettingsViewController : BaseVMNoNewViewController<RestoreFactorySettingsViewModel>
    {
        #region Constructors

        public RestoreFactorySettingsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RestoreFactorySettingsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads its view and outlets from the RestoreFactorySettings nib in the main bundle.
        /// </summary>
        public RestoreFactorySettingsViewController() : base("RestoreFactorySettings", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Called by every constructor. Its body is empty.
        /// </summary>
        void Initialize()
        {
        }
        #endregion
        
        #region BaseVMNoNewViewController

        protected override void InitializeBindings()
        {
            // Layer-backing comes first because AppKit gives a view no Layer until it is
            // layer-backed.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            ConfigureTextFields();
            ConfigureBindings();
        }
        
        #endregion
        
        #region Private Helpers

        void ConfigureTextFields()
        {
            _restoreSettingsTitle.StringValue = PreferencesLoc.RestoreFactorySettings;
            // The button caption is set through its Text property, while the labels use
            // StringValue.
            _restoreButton.Text = PreferencesLoc.Restore;
            _restoreSettingsLongText.StringValue = PreferencesLoc.RestoreFactorySettingsLongText;
            
            _restoreSettingsTitle.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
            _restoreSettingsLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
        }

        void ConfigureBindings()
        {
            // Pressing the restore button executes ResetCommand. The binding is kept in the
            // inherited Bindings collection.
            Bindings.Add(CommandBinding.Create()
                .When(_restoreButton)
                .Execute(ViewModel.ResetCommand)
                .Bind());
        }

        #endregion

        #region Outlets

        [Outlet]
        DYMOButton _restoreButton { get; set; }

        [Outlet]
        NSTextField _restoreSettingsLongText { get; set; }

        [Outlet]
        NSTextField _restoreSettingsTitle { get; set; }

        /// <summary>
        /// Disposes each of the three outlets and clears it, skipping any that are already null.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_restoreButton != null)
            {
                _restoreButton.Dispose();
                _restoreButton = null;
            }

            if (_restoreSettingsTitle != null)
            {
                _restoreSettingsTitle.Dispose();
                _restoreSettingsTitle = null;
            }

            if (_restoreSettingsLongText != null)
            {
                _restoreSettingsLongText.Dispose();
                _restoreSettingsLongText = null;
            }
        }

        #endregion
    }
}
