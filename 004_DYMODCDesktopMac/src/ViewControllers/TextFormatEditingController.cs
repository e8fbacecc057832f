/*
 * Binds a text-format panel (font, size, bold/italic/underline, auto-fit, vertical text,
 * alignments, text and fill colors) to a view model held as a plain object. Setting TextViewModel
 * and the InitializeBindings override both run InitBindings. InitBindings does nothing for a null
 * view model. Otherwise it clears old bindings, fills FontInfo from the first text span where
 * needed, loads the size list by reflection and adds the bindings. Because the view model is
 * untyped, each source path such as "FontInfo.FontName" or "LabelObject.FitMode" is resolved by
 * name on whatever object is assigned.
 */
using System.Collections.Generic;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.ViewModels;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Converters;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
    public partial class TextFormatEditingController : BaseViewController
    {
        #region Data

        /// <summary>
        /// Kept as object; only PreventEmptyFontInfo checks it against concrete view model types.
        /// </summary>
        private object _textvm;

        #endregion

        #region Public

        public object TextViewModel
        {
            get { return _textvm; }
            // Each assignment rebuilds at once; assigning null stores null but keeps the previous
            // bindings, since InitBindings skips everything, ClearBindings included, for null.
            set { _textvm = value; InitBindings(); }
        }

        #endregion

        #region Constructors

        public TextFormatEditingController (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public TextFormatEditingController (NSCoder coder): base (coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the view from the nib named "TextFormatEditing" in the main bundle.
        /// </summary>
        public TextFormatEditingController() : base("TextFormatEditing", NSBundle.MainBundle)
        {
            Initialize();
        }

        #endregion

        #region Init

        private void Initialize()
        {

        }

        protected override void SetControlProperties()
        {
            // Base properties are applied before the local caption, icons and popover placements.
            base.SetControlProperties();
            _labelAutoFit.StringValue = DCDesktop.Resources.Localization.EditPropertiesLoc.Auto;
            _textColorSelCtrl.Icon = "text-14";
            _textColorSelCtrl.PopOverPlacement = EPopOverPlacement.BottomLeft;
            _fillColorSelCtrl.Icon = "fill-14";
            // The two color popovers open toward opposite sides: text color bottom-left, fill
            // color bottom-right.
            _fillColorSelCtrl.PopOverPlacement = EPopOverPlacement.BottomRight;
        }

        protected override void InitializeBindings()
        {
            // Same routine the TextViewModel setter runs, so both paths produce an identical
            // binding set.
            InitBindings();
        }

        private void InitBindings()
        {
            //Release values bound previously:
            if (TextViewModel != null)
            {
                // FontInfo is filled before any FontInfo path is bound, so those bindings find a
                // value when one can be made.
                ClearBindings();
                //need to prevent empty fontinfo:
                PreventEmptyFontInfo();
                //Fonts
                Bindings.Add(Binding<string>.Create().FromSource(TextViewModel, "FontInfo.FontName").ToDestination(this._fontComboBox, "SelectedItem").OnDestinationEvent(_fontComboBox, "OnValueChanged").Bind());

                // FontSizes is read by reflection, so the view model must expose a public
                // FontSizes property; the as-cast yields null when its value is not an
                // IEnumerable<string>.
                this._fontSizeComboBox.SetDataSource("", TextViewModel.GetType().GetProperty("FontSizes").GetValue(TextViewModel) as IEnumerable<string>);
                Bindings.Add(Binding<string>.Create().FromSource(TextViewModel, "SelectedFontSize").ToDestination(this._fontSizeComboBox, "SelectedItem").OnDestinationEvent(_fontSizeComboBox, "OnValueChanged").Bind());

                //Text style
                Bindings.Add(Binding<bool>.Create().FromSource(TextViewModel, "FontInfo.IsBold").ToDestination(_textStyleSegmCtrl, nameof(TextStyleSegmentedControl.IsBoldSelected)).OnDestinationEvent(_textStyleSegmCtrl, nameof(TextStyleSegmentedControl.CurrentFontStyleChanged)).Bind());

                // Bold, italic and underline all name CurrentFontStyleChanged as their destination
                // event, so one event from the segmented control concerns all three style
                // bindings.
                Bindings.Add(Binding<bool>.Create().FromSource(TextViewModel, "FontInfo.IsItalic").ToDestination(_textStyleSegmCtrl, nameof(TextStyleSegmentedControl.IsItalicSelected)).OnDestinationEvent(_textStyleSegmCtrl, nameof(TextStyleSegmentedControl.CurrentFontStyleChanged)).Bind());

                Bindings.Add(Binding<bool>.Create().FromSource(TextViewModel, "FontInfo.IsUnderline").ToDestination(_textStyleSegmCtrl, nameof(TextStyleSegmentedControl.IsUnderlineSelected)).OnDestinationEvent(_textStyleSegmCtrl, nameof(TextStyleSegmentedControl.CurrentFontStyleChanged)).Bind());

                // FitModeToBoolConverter turns LabelObject.FitMode into the toggle's bool for
                // Checked.
                Bindings.Add(Binding<bool>.Create().FromSource(TextViewModel, "LabelObject.FitMode").ToDestination(this._toggleAutoFit, "Checked").OnDestinationEvent(_toggleAutoFit, "OnValueChanged").WithConverter(new FitModeToBoolConverter()).Bind());

                // A bool source (IsVertical) drives the position control's SelectedValueItem.
                Bindings.Add(Binding<bool>.Create().FromSource(TextViewModel, "LabelObject.IsVertical").ToDestination(_textPositionSegmCtrl, nameof(_textPositionSegmCtrl.SelectedValueItem)).OnDestinationEvent(_textPositionSegmCtrl, nameof(_textPositionSegmCtrl.OnValueChanged)).Bind());

                Bindings.Add(Binding<EHorizAlignment>.Create().FromSource(TextViewModel, "LabelObject.HorizontalAlignment").ToDestination(_horizontalAlignSegmCtrl, nameof(_horizontalAlignSegmCtrl.SelectedValueItem)).OnDestinationEvent(_horizontalAlignSegmCtrl, nameof(_horizontalAlignSegmCtrl.OnValueChanged)).Bind());

                Bindings.Add(Binding<EVertAlignment>.Create().FromSource(TextViewModel, "LabelObject.VerticalAlignment").ToDestination(_verticalAlignSegmCtrl, nameof(_verticalAlignSegmCtrl.SelectedValueItem)).OnDestinationEvent(_verticalAlignSegmCtrl, nameof(_verticalAlignSegmCtrl.OnValueChanged)).Bind());

                //Colors
                Bindings.Add(Binding<DYMOColor>.Create().FromSource(TextViewModel, "FontInfo.FontBrush").ToDestination(this._textColorSelCtrl, "CurrentSelectedColor").OnDestinationEvent(_textColorSelCtrl, "OnValueChanged").WithConverter(new BrushToColorConverter()).Quiet().Bind());
                // Only the fill control is given the transparent option, set before its color
                // binding is added; the text color control is not.
                _fillColorSelCtrl.IsTransparentVisibility = true;
                Bindings.Add(Binding<DYMOColor>.Create().FromSource(TextViewModel, "LabelObject.BackgroundBrush").ToDestination(this._fillColorSelCtrl, "CurrentSelectedColor").OnDestinationEvent(_fillColorSelCtrl, "OnValueChanged").WithConverter(new BrushToColorConverter()).Quiet().Bind());
                //Bind to change current label:
                Bindings.Add(Binding<LabelAPI.Interfaces.ILabel<LabelAPI.Interfaces.ILayoutManager>>.Create().FromSource(TextViewModel, "CurrentLabel").ToDestination(_textColorSelCtrl, "Label").OneWay().Bind());
                // Both color controls receive CurrentLabel one way, each through its own binding.
                Bindings.Add(Binding<LabelAPI.Interfaces.ILabel<LabelAPI.Interfaces.ILayoutManager>>.Create().FromSource(TextViewModel, "CurrentLabel").ToDestination(_fillColorSelCtrl, "Label").OneWay().Bind());
            }
        }

        /// <summary>
        /// Prevent empty FontInfo
        /// </summary>
        private void PreventEmptyFontInfo()
        {
            // The two checks test distinct closed generic types, so a text view model matches only
            // the first and an address view model only the second. Any other type changes nothing.
            // FontInfo is filled only when it is null and there is at least one span. Example:
            // FontInfo null with three spans → SetFontInfoFromFirstTextSpan runs; with zero spans
            // FontInfo stays null.
            if (this.TextViewModel is BaseTextLabelObjectViewModel<LabelAPI.Interfaces.ITextObject> vmt && (vmt.FontInfo == null && vmt.LabelObject.FormattedText.AllTextSpans.Count > 0))
                vmt.SetFontInfoFromFirstTextSpan();
            if (this.TextViewModel is BaseTextLabelObjectViewModel<LabelAPI.Interfaces.IAddressObject> vma && (vma.FontInfo == null && vma.LabelObject.FormattedText.AllTextSpans.Count > 0))
                vma.SetFontInfoFromFirstTextSpan();
        }

        #endregion
    }
}
