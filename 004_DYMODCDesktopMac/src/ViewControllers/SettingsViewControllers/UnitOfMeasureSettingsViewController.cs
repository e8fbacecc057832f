/*
 * Builds the units-of-measure pane. In InitializeBindings it layer-backs the view and sets
 * localized text on the title, the explanation and the captions of two radio buttons. It then
 * binds the metric and English buttons' State to the view model's IsMetric and IsEnglish flags.
 * One converter, created once, translates between those bool flags and the buttons'
 * NSCellStateValue for both bindings.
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
    /// Registers the class with the Objective-C runtime under this name, so a nib can create it.
    /// </summary>
    [Register("UnitOfMeasureSettingsViewController")]
    public class UnitOfMeasureSettingsViewController : BaseVMNoNewViewController<UnitsOfMeasureViewModel>
    {
        #region Constructors

        public UnitOfMeasureSettingsViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public UnitOfMeasureSettingsViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads its view and outlets from the UnitOfMeasureSettingsView nib in the main bundle.
        /// </summary>
        public UnitOfMeasureSettingsViewController() : base("UnitOfMeasureSettingsView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Shared by the constructors and empty.
        /// </summary>
        void Initialize()
        {
        }
        #endregion

        #region BaseVMNoNewViewController

        protected override void InitializeBindings()
        {
            // Layer-backing must come before the Layer is used. Otherwise AppKit leaves it null.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            ConfigureTextFields();
            ConfigureBindings();
        }
        
        #endregion
        
        #region Private Helpers

        void ConfigureTextFields()
        {
            _unitOfMeasureTextField.StringValue = PreferencesLoc.UnitsOfMeasure;
            // Radio buttons take their captions through Title rather than StringValue.
            _englishRadioButton.Title = PreferencesLoc.EnglishInches;
            _metricRadioButton.Title = PreferencesLoc.MetricMM;
            _unitOfMeasureLongText.StringValue = PreferencesLoc.UnitsOfMeasureLongText;
            
            _unitOfMeasureTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.UIMain);
            _unitOfMeasureLongText.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain);
        }

        void ConfigureBindings()
        {
            // The view-model flags are bool and a button's State is a cell state, so this one
            // converter is built once and passed to both radio bindings.
            var boolToStateConverter = ValueConverterFactory<NSCellStateValue>.CreateValueConverter(typeof(NSCellStateValue), typeof(bool));
            
            // Each radio button is bound to its own flag. Nothing in this controller ties the two
            // bindings to each other, so which button shows as selected follows each flag
            // separately.
            Bindings.Add(Binding<NSCellStateValue>.Create().FromSource(ViewModel, nameof(ViewModel.IsMetric))
                .ToDestination(_metricRadioButton, nameof(_metricRadioButton.State)).WithConverter(boolToStateConverter)
                .Bind());
            Bindings.Add(Binding<NSCellStateValue>.Create().FromSource(ViewModel, nameof(ViewModel.IsEnglish))
                .ToDestination(_englishRadioButton, nameof(_englishRadioButton.State)).WithConverter(boolToStateConverter)
                .Bind());
        }

        #endregion

        #region Outlets

        [Outlet]
        DYMORadioButton _englishRadioButton { get; set; }

        [Outlet]
        DYMORadioButton _metricRadioButton { get; set; }

        [Outlet]
        NSTextField _unitOfMeasureLongText { get; set; }

        [Outlet]
        NSTextField _unitOfMeasureTextField { get; set; }

        /// <summary>
        /// Disposes and nulls each of the four outlets that is set, skipping null ones.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_englishRadioButton != null)
            {
                _englishRadioButton.Dispose();
                _englishRadioButton = null;
            }

            if (_metricRadioButton != null)
            {
                _metricRadioButton.Dispose();
                _metricRadioButton = null;
            }

            if (_unitOfMeasureLongText != null)
            {
                _unitOfMeasureLongText.Dispose();
                _unitOfMeasureLongText = null;
            }

            if (_unitOfMeasureTextField != null)
            {
                _unitOfMeasureTextField.Dispose();
                _unitOfMeasureTextField = null;
            }
        }

        #endregion
    }
}
