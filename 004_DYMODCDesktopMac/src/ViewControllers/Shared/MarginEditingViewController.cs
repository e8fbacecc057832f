/*
 * Edits the four margins of a label object through text fields that are shown only while a toggle
 * is on. InitializeBindings adds twelve bindings. Eight tie each field's and caption's Hidden to
 * the inverse of the toggle's Checked, one way. Four tie each field's FloatValue to LabelObject's
 * Margin.Left, Right, Top or Bottom. Assigning LabelObject after setup clears and rebuilds all
 * twelve. ViewWillAppear fills the localized captions, choosing an imperial or metric heading from
 * the preference service, and styles the fields with a float formatter.
 */
using System;

using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Formatters;
using DYMO.DCDesktop.ViewModels;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.LabelAPI.Interfaces;
using DYMO.DCDesktop.Mac.Views;

namespace DYMO.DCDesktop.Mac.ViewControllers.Shared
{
    public partial class MarginEditingViewController : BaseViewController
    {
        #region Data

        /// <summary>
        /// Resolved once in Initialize and read by SetStrings on every appearance.
        /// </summary>
        private IDesktopPreferenceService _preferenceService;
        /// <summary>
        /// Null until LabelObject is assigned; CreateMarginBinding reads it through the property
        /// each time bindings are built.
        /// </summary>
        private ILabelObject _labelObject;

        #endregion

        #region Public

        /// <summary>
        /// The object whose margins the four fields edit; set once the bindings are made, the
        /// fields are bound again to the new object. A null object leaves them with no source.
        /// </summary>
        public ILabelObject LabelObject
        {
            get { return _labelObject; }
            set
            {
                _labelObject = value;
                // Before setup the value is only stored, and the margin bindings pick it up
                // whenever InitializeBindings next runs.
                if (IsSetUp)
                {
                    // Clearing first makes the rebuild replace the set rather than add to it,
                    // because InitializeBindings adds the eight toggle bindings again as well as
                    // the four margin bindings.
                    ClearBindings();
                    InitializeBindings();
                }
            }
        }

        #endregion

        #region Constructors

        public MarginEditingViewController (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public MarginEditingViewController (NSCoder coder): base (coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the view from the nib named "MarginEditingView" in the main bundle.
        /// </summary>
        public MarginEditingViewController() : base("MarginEditingView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The locator's result is unwrapped with .Value, so the service is fixed for the
            // controller's lifetime.
            _preferenceService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
        }

        #endregion

        protected override void InitializeBindings()
        {
            //hidden or visible state depending on the show margins toggle:
            foreach (var ctrl in new NSTextField[] {_leftMarginTextField, _leftLabel, _rightMarginTextField, _rightLabel, _topMarginTextField, _topLabel, _bottomMarginTextField, _bottomLabel })
            {
                // Example: toggle Checked true → InverseBoolConverter gives false → Hidden false,
                // so the field is visible. OneWay means a change to Hidden never flows back to the
                // toggle.
                Bindings.Add(
                    Binding<bool>.Create().FromSource(this._showMarginsToggleSwitch, "Checked")
                    .ToDestination<bool>(ctrl, "Hidden")
                    .WithConverter(new InverseBoolConverter())
                    .OneWay().Bind()
                    );
            }
            //bind margin values of the label object:
            Bindings.Add(CreateMarginBinding(_leftMarginTextField, "FloatValue", "Left"));
            // Same pattern as the left margin; the margin name only changes the source path, here
            // "Margin.Right".
            Bindings.Add(CreateMarginBinding(_rightMarginTextField, "FloatValue", "Right"));
            Bindings.Add(CreateMarginBinding(_topMarginTextField, "FloatValue", "Top"));
            Bindings.Add(CreateMarginBinding(_bottomMarginTextField, "FloatValue", "Bottom"));
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // Strings are reset on every appearance, so a measurement type changed between
            // appearances shows in the heading.
            SetStrings();
            SetStyles();
        }

        #region Helpers

        private void SetStrings()
        {
            // Only EMeasurementType.English selects the imperial heading; every other value falls
            // to the metric one.
            _setMarginsTextField.StringValue = _preferenceService.CurrentMeasurementType == DYMO.CrossPlatform.Common.Enums.EMeasurementType.English ?
                Resources.Localization.EditPropertiesLoc.SetMarginsImperial : Resources.Localization.EditPropertiesLoc.SetMarginsMetric;
            _leftLabel.StringValue = Resources.Localization.EditPropertiesLoc.MarginLeft;
            _rightLabel.StringValue = Resources.Localization.EditPropertiesLoc.MarginRight;
            _topLabel.StringValue = Resources.Localization.EditPropertiesLoc.MarginTop;
            _bottomLabel.StringValue = Resources.Localization.EditPropertiesLoc.MarginBottom;
        }

        private void SetStyles()
        {
            // The input fields get both the label style and the text-box style, plus a
            // FloatOnlyFormatter constructed with the range 0 to Single.MaxValue.
            foreach(var ctrl in new NSTextField[] { _topMarginTextField, _bottomMarginTextField, _leftMarginTextField, _rightMarginTextField })
            {
                //Set styles
                ctrl.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
                ctrl.SetStyle(NSTextFieldExtension.EStyles.DYMOTextBox);
                ctrl.FocusRingType = NSFocusRingType.None;
                ctrl.Layer.CornerRadius = 3;

                //Change the format of values
                ctrl.Formatter = new FloatOnlyFormatter(0, Single.MaxValue);
            }

            // Captions get only the label style, with no text-box style and no formatter.
            foreach (var ctrl in new NSTextField[] { _leftLabel, _rightLabel, _topLabel, _bottomLabel })
            {
                //Set styles
                ctrl.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor); ;
            }
        }

        /// <summary>
        /// ctrlPropName names the field property and marginName the Margin member; for example
        /// "Left" with "FloatValue" binds LabelObject's "Margin.Left" to the field's FloatValue.
        /// </summary>
        private IDisposable CreateMarginBinding(NSTextField tf, string ctrlPropName, string marginName)
        {
            // Binds to whatever LabelObject holds at this moment; assigning a new object binds
            // the fields again.
            return Binding<float>.Create().FromSource(LabelObject, $"Margin.{marginName}").ToDestination<float>(tf, ctrlPropName).Bind();
        }

        #endregion
    }
}
