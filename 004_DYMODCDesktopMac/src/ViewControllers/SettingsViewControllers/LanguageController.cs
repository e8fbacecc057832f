/*
 * Runs the language settings pane. The selector combo box is filled with the view model's
 * Languages list, each culture shown by its NativeName. Its selected item is bound to
 * SelectedLanguage, and the combo's SelectedItemChanged event is named as the destination event.
 * Bindings are created only while the Bindings collection is empty, so repeated calls of
 * InitializeBindings reapply the background and strings without stacking duplicate bindings.
 */
using System.Globalization;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.SettingsViewControllers
{
    [Register(nameof(LanguageController))]
    public class LanguageController : BaseVMNoNewViewController<LanguageViewModel>
    {
        #region Constructors

        #region Constructors

        // Called when created from unmanaged code
        public LanguageController(ObjCRuntime.NativeHandle handle): base(handle) 
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public LanguageController(NSCoder coder): base(coder) 
        {
            Initialize();
        }

        /// <summary>
        /// Builds the controller in code from the Language resource in the main bundle, whose
        /// outlets must match the properties below.
        /// </summary>
        public LanguageController(): base("Language", NSBundle.MainBundle) 
        {
            Initialize();
        }

        private void Initialize()
        {
		
        }

        #endregion

        /// <summary>
        /// Languages is null-forgiven, so the view model must have its list ready before this runs.
        /// </summary>
        private void BindingCollection()
        {
            //combo box items insert
            _cmlLanguageSelector.SetDataSource(nameof(CultureInfo.NativeName),
                ViewModel!.Languages!);

            // OnDestinationEvent names SelectedItemChanged as the combo event for this binding, so
            // changes made in the combo reach SelectedLanguage.
            Bindings.Add(Binding<CultureInfo>.Create()
                .FromSource(ViewModel!, nameof(ViewModel.SelectedLanguage))
                .ToDestination(_cmlLanguageSelector, "SelectedItem")
                .OnDestinationEvent(_cmlLanguageSelector, nameof(CultureInfoComboBox.SelectedItemChanged))
                .Bind());
        }

        protected override void InitializeBindings()
        {
            // The layer is requested before the next line reads View.Layer.
            View!.WantsLayer = true;
            View.Layer!.BackgroundColor = UIColors.UIMain.CGColor;

            // A second call finds the collection non-empty and skips BindingCollection. The
            // background and SetStrings still run every time.
            if (Bindings.Count == 0)
            {
                BindingCollection();
            }

            SetStrings();
        }

        private void SetStrings()
        {
            // The tooltip reuses the long help text, so hovering the title shows the same wording
            // as the label below it.
            _languageLabel.ToolTip = PreferencesLoc.LanguageLongText;
            _languageLabel.StringValue = PreferencesLoc.Language;
            _languageLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);

            _languageLongText.StringValue =
                PreferencesLoc.LanguageLongText;
            _languageLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
        }
        #endregion

        #region Outlets

        [Outlet]
        private NSComboBox _cmbLanguage { get; set; }

        [Outlet]
        private CultureInfoComboBox _cmlLanguageSelector { get; set; }

        [Outlet]
        private NSTextField _languageLabel { get; set; }

        [Outlet]
        private NSTextField _languageLongText { get; set; }

        /// <summary>
        /// Disposes each non-null outlet and sets it to null, including the combo box that this
        /// class's other code never reads.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_cmbLanguage != null)
            {
                _cmbLanguage.Dispose();
                _cmbLanguage = null;
            }

            if (_cmlLanguageSelector != null)
            {
                _cmlLanguageSelector.Dispose();
                _cmlLanguageSelector = null;
            }

            if (_languageLabel != null)
            {
                _languageLabel.Dispose();
                _languageLabel = null;
            }

            if (_languageLongText != null)
            {
                _languageLongText.Dispose();
                _languageLongText = null;
            }
        }
        #endregion
    }
}
