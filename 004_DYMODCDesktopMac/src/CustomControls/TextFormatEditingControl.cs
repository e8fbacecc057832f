/*
 * Builds a fixed-layout panel of text formatting controls and mirrors each one into a backing
 * field with a public property and a change event. The panel covers font, size, auto-fit toggle,
 * font style, horizontal or vertical orientation, text alignment, and text and fill color.
 * LocalInitialize creates and positions the child controls from the frame height at construction
 * time. Their change handlers write into the matching properties, and the setters push values back
 * into the controls and raise this class's events. Callers set the properties to show current
 * formatting and listen to the events to apply edits. The setters that compare old and new values
 * keep the round trip between control and property from repeating.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AppKit;
using DYMO.CrossPlatform.Common;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Class represents text editing controls for font and its style.
    /// </summary>
    [Register("TextFormatEditingControl")]
    public class TextFormatEditingControl : NSControl
    {
        #region Fields

        FontComboBox fontComboBox;
        GenericComboBox<string> sizeComboBox;
        ToggleSwitch toggleAutoFit;
        NSTextField autoFitLabel;
        SegmentedControl<EFontStyle> segmentedFontStyleCtrl;
        SegmentedControl<bool> segmentedObjectAlignmentCtrl;
        SegmentedControl<EHorizAlignment> segmTextHorizontalCtrl;
        SegmentedControl<EVertAlignment> segmTextVerticalCtrl;
        SegmentedControlItem<EFontStyle> segmBoldItem;
        SegmentedControlItem<EFontStyle> segmItalicItem;
        SegmentedControlItem<EFontStyle> segmUnderlineItem;
        /// <summary>
        /// Color pickers for the text brush and the fill brush; ColorTextChanged and
        /// ColorFillChanged turn each picked color into a new solid brush.
        /// </summary>
        ColorSelectionControl colorTextCtrl, colorFillCtrl;

        string _currentFontName;
        string _currentFontSize;
        /// <summary>
        /// Size choices shown in the size combo; assigning FontSizes copies them into the combo,
        /// while a null list leaves the combo as it was.
        /// </summary>
        EnumerableCollection<string> _fontSizes;

        bool _fitMode;
        bool _isBoldStyle;
        bool _isItalicStyle;
        bool _isUnderlineStyle;
        /// <summary>
        /// True when the Vertical segment (value true) is chosen, false for Horizontal (value
        /// false).
        /// </summary>
        bool _isVerticalAlignment;

        /// <summary>
        /// Starts at Left so the Left segment is created selected when PopulateSegmentedControls
        /// reads this field during construction.
        /// </summary>
        EHorizAlignment _currentHorizontalAlignment = EHorizAlignment.Left;
        EVertAlignment _currentVericalAlignment;

        ILabel<ILayoutManager> _label;
        IDYMOBrush _textBrush;
        IDYMOBrush _fillBrush;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Font family shown in the font combo; the setter calls Equals on the new value, so it
        /// must not be null, and an unchanged name neither raises CurrentFontInfoChanged nor
        /// touches the combo.
        /// </summary>
        public string CurrentFontName
        {
            get { return _currentFontName; }
            set {
                if (!value.Equals(_currentFontName))
                {
                    _currentFontName = value;
                    // Listeners run before the combo is updated, so they should read the new name
                    // from this property rather than from the combo.
                    CurrentFontInfoChanged?.Invoke(this, EventArgs.Empty);
                    fontComboBox.SelectedItem = _currentFontName;
                }
            }
        }

        /// <summary>
        /// Selected size text; the setter calls Equals on the new value, so it must not be null. A
        /// change raises CurrentFontSizeChanged and recomputes the fit mode, and the combo is
        /// synced on every call even when the value is unchanged.
        /// </summary>
        public string CurrentFontSize
        {
            get { return _currentFontSize; }
            set 
            { 
                if (!value.Equals(_currentFontSize))
                {
                    _currentFontSize = value;
                    CurrentFontSizeChanged?.Invoke(this, EventArgs.Empty);
                    // The localized Auto entry turns fit mode on and any other size turns it off;
                    // choosing the Auto item sets CurrentFitMode true and checks the toggle, while
                    // choosing another listed size unchecks it.
                    CurrentFitMode = CurrentFontSize == EditPropertiesLoc.Auto;
                }
                sizeComboBox.SelectedItem = value;
            }
        }

        public EnumerableCollection<string> FontSizes
        {
            get
            {
                return _fontSizes;
            }
            set
            {
                _fontSizes = value;
                PopulateFontSizesCombo();
            }

        }

        /// <summary>
        /// Auto-fit flag; unlike most setters here it has no equality check, so every assignment
        /// raises CurrentAutoFitChanged.
        /// </summary>
        public bool CurrentFitMode
        {
            get { return _fitMode; }
            set { 
                _fitMode = value;
                CurrentAutoFitChanged?.Invoke(this, EventArgs.Empty);
                // When this flips the toggle, the toggle raises OnValueChanged, AutoFitModeChanged
                // assigns the same value back here and the event fires once more; the toggle
                // ignores that second assignment because its Checked setter returns on an equal
                // value, which ends the round trip.
                toggleAutoFit.Checked = _fitMode;
            }
        }

        /// <summary>
        /// Bold flag kept in step with the Bold segment; the equality check means a segment
        /// reporting an unchanged selection raises no CurrentFontStyleChanged, and the segment is
        /// updated before listeners run.
        /// </summary>
        public bool IsBoldStyle
        {
            get { return _isBoldStyle; }
            set { 
                if (!value.Equals(_isBoldStyle))
                {
                    _isBoldStyle = value;
                    segmBoldItem.IsSelected = _isBoldStyle;
                    CurrentFontStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Same pattern as IsBoldStyle, tied to the Italic segment.
        /// </summary>
        public bool IsItalicStyle
        {
            get { return _isItalicStyle; }
            set
            {
                if (!value.Equals(_isItalicStyle))
                {
                    _isItalicStyle = value;
                    segmItalicItem.IsSelected = _isItalicStyle;
                    CurrentFontStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsUnderlineStyle
        {
            get { return _isUnderlineStyle; }
            set
            {
                if (!value.Equals(_isUnderlineStyle))
                {
                    _isUnderlineStyle = value;
                    segmUnderlineItem.IsSelected = _isUnderlineStyle;
                    CurrentFontStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Orientation flag; here the event is raised before the segmented control is updated, the
        /// reverse of the style setters.
        /// </summary>
        public bool IsVerticalAlignment
        {
            get { return _isVerticalAlignment; }
            set {
                if (!value.Equals(_isVerticalAlignment))
                {
                    _isVerticalAlignment = value;
                    CurrentObjectAlignmentChanged?.Invoke(this, EventArgs.Empty);
                    segmentedObjectAlignmentCtrl.SetItemSelected(_isVerticalAlignment);
                }
            }
        }

        /// <summary>
        /// An equal value is ignored, so reselecting the current alignment segment raises nothing;
        /// the vertical alignment setter below works the same way.
        /// </summary>
        public EHorizAlignment CurrentHorizontalAlignment
        {
            get { return _currentHorizontalAlignment; }
            set { 
                if (!value.Equals(_currentHorizontalAlignment))
                {
                    _currentHorizontalAlignment = value;
                    CurrentHorizontalAlignmentChanged?.Invoke(this, EventArgs.Empty);
                    segmTextHorizontalCtrl.SetItemSelected(_currentHorizontalAlignment);
                }
            }
        }

        public EVertAlignment CurrentVerticalAlignment
        {
            get { return _currentVericalAlignment; }
            set { 
                if (!value.Equals(_currentVericalAlignment))
                {
                    _currentVericalAlignment = value;
                    CurrentVerticalAlignmentChanged?.Invoke(this, EventArgs.Empty);
                    segmTextVerticalCtrl.SetItemSelected(_currentVericalAlignment);
                }
            }
        }

        /// <summary>
        /// Label handed down to both color pickers; each picker receives it only if it has been
        /// created, and the color change handlers pass it again after every pick.
        /// </summary>
        public ILabel<ILayoutManager> Label
        {
            get { return _label; }
            set {
                _label = value;

                if (colorTextCtrl != null)
                {
                    colorTextCtrl.Label = Label;
                }

                if(colorFillCtrl != null)
                {
                    colorFillCtrl.Label = Label;
                }
            }
        }

        /// <summary>
        /// Expects a DYMOSolidColorBrush: the setter casts it to read the color, so a null or other
        /// brush type throws after the field is stored but before the picker and
        /// CurrentTextBrushColorChanged are updated.
        /// </summary>
        public IDYMOBrush TextBrush
        {
            get { return _textBrush; }
            set
            {
                _textBrush = value;
                colorTextCtrl.CurrentSelectedColor = ((DYMOSolidColorBrush)_textBrush).Color;
                CurrentTextBrushColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same contract as TextBrush, for the fill picker and CurrentFillBrushColorChanged.
        /// </summary>
        public IDYMOBrush FillBrush
        {
            get { return _fillBrush; }
            set {
                _fillBrush = value;
                colorFillCtrl.CurrentSelectedColor = ((DYMOSolidColorBrush)_fillBrush).Color;
                CurrentFillBrushColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Event rised when font name has changed.
        /// </summary>
        public event EventHandler CurrentFontInfoChanged; 
        /// <summary>
        /// Raised when the size text changes, before fit mode is recomputed and
        /// CurrentAutoFitChanged fires.
        /// </summary>
        public event EventHandler CurrentFontSizeChanged;

        /// <summary>
        /// Event rised when fit mode has changed.
        /// </summary>
        public event EventHandler CurrentAutoFitChanged;

        /// <summary>
        /// Event rised when font style has changed.
        /// </summary>
        public event EventHandler CurrentFontStyleChanged;

        /// <summary>
        /// Raised when the orientation flips between horizontal and vertical; read
        /// IsVerticalAlignment for the new state.
        /// </summary>
        public event EventHandler CurrentObjectAlignmentChanged;

        /// <summary>
        /// Event rised when horizontal alignment has changed.
        /// </summary>
        public event EventHandler CurrentHorizontalAlignmentChanged;

        /// <summary>
        /// Event rised when vertical alignment has changed.
        /// </summary>
        public event EventHandler CurrentVerticalAlignmentChanged;

        /// <summary>        
        /// Ocures when text brush color is changed.
        /// </summary>
        public event EventHandler CurrentTextBrushColorChanged;

        /// <summary>        
        /// Ocures when fill brush color is changed.
        /// </summary>
        public event EventHandler CurrentFillBrushColorChanged;
        #endregion Events

        /// <summary>
        /// Every constructor runs LocalInitialize, so the children are laid out from whatever Frame
        /// the instance has at that moment.
        /// </summary>
        public TextFormatEditingControl()
        {
            LocalInitialize();
        }

        public TextFormatEditingControl(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public TextFormatEditingControl(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        #region Initialization

        /// <summary>
        /// Places each child at a fixed offset from the top of the frame: y is Frame.Height minus
        /// curMargin times a row factor, and widths are scaled by scaleX. For a 300-point-high
        /// frame, the font combo sits at y = 300 - 30 × 1.2 = 264 with width 240 × 0.96 = 230.4,
        /// and the color pickers at y = 300 - 30 × 9 = 30. Frame.Height is read only here, so later
        /// resizes do not move the children.
        /// </summary>
        void LocalInitialize()
        {
            NFloat curMargin = 30;
            float scaleX = 0.96f;
            fontComboBox = new FontComboBox(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 1.2f), new CoreGraphics.CGSize(240 * scaleX, curMargin)));
            fontComboBox.SelectedItemChanged += SelectedFonNameComboboxChanged;
            AddSubview(fontComboBox);

            sizeComboBox = new GenericComboBox<string>(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 2.5f), new CoreGraphics.CGSize(110 * scaleX, 30)));
            sizeComboBox.SelectedItemChanged += SelectedFonSizeComboBoxChanged;
            AddSubview(sizeComboBox);

            toggleAutoFit = new ToggleSwitch(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(129 * scaleX, Frame.Height - curMargin * 2.4f), new CoreGraphics.CGSize(44 * scaleX, 20)));
            toggleAutoFit.OnValueChanged += AutoFitModeChanged;
            AddSubview(toggleAutoFit);            

            autoFitLabel = new NSTextField(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(180 * scaleX, Frame.Height - curMargin * 2.5f), new CoreGraphics.CGSize(59 * scaleX, 20)));
            autoFitLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            autoFitLabel.StringValue = EditPropertiesLoc.AutoFit;
            AddSubview(autoFitLabel);

            segmentedFontStyleCtrl = new SegmentedControl<EFontStyle>(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 3.9f), new CoreGraphics.CGSize(240 * scaleX, 30)));
            // Multiple selection lets bold, italic and underline be on together;
            // FontItemStyleChanged reads every item's state.
            segmentedFontStyleCtrl.AllowMultipleSelection = true;
            segmentedFontStyleCtrl.OnValueChanged += FontItemStyleChanged;
            AddSubview(segmentedFontStyleCtrl);

            segmentedObjectAlignmentCtrl = new SegmentedControl<bool>(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 5.20f), new CoreGraphics.CGSize(240 * scaleX, 30)));
            segmentedObjectAlignmentCtrl.OnValueChanged += ObjectAlignmentChanged;
            AddSubview(segmentedObjectAlignmentCtrl);

            segmTextHorizontalCtrl = new SegmentedControl<EHorizAlignment>(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 6.5f), new CoreGraphics.CGSize(240 * scaleX, 30)));
            segmTextHorizontalCtrl.OnValueChanged += HorizontalAlignmentChanged;
            AddSubview(segmTextHorizontalCtrl);

            segmTextVerticalCtrl = new SegmentedControl<EVertAlignment>(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 7.8f), new CoreGraphics.CGSize(240 * scaleX, 30)));
            segmTextVerticalCtrl.OnValueChanged += VerticalAlignmentChanged;
            AddSubview(segmTextVerticalCtrl);
            
            // Must run after the segmented controls exist, because it creates the segment items
            // that the style setters later update.
            PopulateSegmentedControls();

            colorTextCtrl = new ColorSelectionControl(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(2, Frame.Height - curMargin * 9), new CoreGraphics.CGSize(110*scaleX, 30)), false);
            colorTextCtrl.Icon = "text-14";
            colorTextCtrl.PopOverPlacement = EPopOverPlacement.BottomLeft;
            colorTextCtrl.OnValueChanged += ColorTextChanged;
            AddSubview(colorTextCtrl);

            colorFillCtrl = new ColorSelectionControl(new CoreGraphics.CGRect(new CoreGraphics.CGPoint(130 * scaleX, Frame.Height - curMargin * 9), new CoreGraphics.CGSize(110*scaleX, 30)), true);
            colorFillCtrl.Icon = "fill-14";
            colorFillCtrl.PopOverPlacement = EPopOverPlacement.BottomRight;
            colorFillCtrl.CurrentSelectedColor = new DYMOColor(0, 0, 0, 0);
            colorFillCtrl.OnValueChanged += ColorFillChanged;
            AddSubview(colorFillCtrl);
        }

        /// <summary>
        /// Builds a new solid brush only when there is no brush yet or the picked color differs, so
        /// picking the same color again raises no CurrentFillBrushColorChanged; the FillBrush
        /// setter then writes the same color back to the picker.
        /// </summary>
        void ColorFillChanged(object sender, EventArgs e)
        {
            if(FillBrush == null || !colorFillCtrl.CurrentSelectedColor.Equals(((DYMOSolidColorBrush)FillBrush).Color)) 
            {
                FillBrush = new DYMOSolidColorBrush(colorFillCtrl.CurrentSelectedColor);
            }

            if (colorFillCtrl != null) 
            { 
                colorFillCtrl.Label = Label;
            }
        }

        /// <summary>
        /// Text-color counterpart of ColorFillChanged, driving TextBrush and
        /// CurrentTextBrushColorChanged.
        /// </summary>
        void ColorTextChanged(object sender, EventArgs e)
        {
            if (TextBrush == null || !colorTextCtrl.CurrentSelectedColor.Equals(((DYMOSolidColorBrush)TextBrush).Color))
            {
                TextBrush = new DYMOSolidColorBrush(colorTextCtrl.CurrentSelectedColor);
            }

            if (colorTextCtrl != null) 
            { 
                colorTextCtrl.Label = Label;
            }
        }
        #endregion Initialization

        #region EventHandling

        /// <summary>
        /// The three alignment handlers below copy the control's selected value into the matching
        /// property, whose setter decides whether anything changed and raises the event.
        /// </summary>
        void VerticalAlignmentChanged(object sender, EventArgs e)
        {
            CurrentVerticalAlignment = segmTextVerticalCtrl.SelectedValueItem;
        }

        void HorizontalAlignmentChanged(object sender, EventArgs e)
        {
            CurrentHorizontalAlignment = segmTextHorizontalCtrl.SelectedValueItem;
        }

        void ObjectAlignmentChanged(object sender, EventArgs e)
        {
           IsVerticalAlignment = segmentedObjectAlignmentCtrl.SelectedValueItem; 
        }

        /// <summary>
        /// Reads every segment, not just the clicked one, and relies on the property guards so only
        /// styles whose state differs raise CurrentFontStyleChanged; with bold on, selecting italic
        /// leaves IsBoldStyle untouched and raises one event from IsItalicStyle. Items with any
        /// other EFontStyle value are ignored.
        /// </summary>
        void FontItemStyleChanged(object sender, EventArgs e)
        {
            foreach (var item in segmentedFontStyleCtrl.Items)
            {
                switch (item.Value)
                {
                    case EFontStyle.Bold:
                        IsBoldStyle = item.IsSelected;
                        break;
                    case EFontStyle.Italic:
                        IsItalicStyle = item.IsSelected;
                        break;
                    case EFontStyle.Underline:
                        IsUnderlineStyle = item.IsSelected;
                        break;
                }                     
            }           
        }

        void AutoFitModeChanged(object sender, EventArgs e)
        {
            CurrentFitMode = toggleAutoFit.Checked;
        }

        void SelectedFonNameComboboxChanged(object sender, EventArgs e)
        {
            CurrentFontName = fontComboBox.SelectedItem;
        }

        void SelectedFonSizeComboBoxChanged(object sender, EventArgs e)
        {
            CurrentFontSize = sizeComboBox.SelectedItem;
        }
        #endregion EventHandling

        #region Methods

        /// <summary>
        /// Does nothing while FontSizes is null; otherwise replaces the combo items and refreshes
        /// its list.
        /// </summary>
        void PopulateFontSizesCombo()
        {
            if (FontSizes != null)
            {
                sizeComboBox.Items = FontSizes;
                sizeComboBox.RefreshComboBox();
            }
        }
         
        /// <summary>
        /// Builds each segment as selected or not from the current field values, which at
        /// construction are all false, Left, and the enum default for vertical alignment. Font
        /// style segments are ordered Bold, Underline, Italic.
        /// </summary>
        void PopulateSegmentedControls()
        {
            this.segmBoldItem = new SegmentedControlItem<EFontStyle>("Bold", IsBoldStyle, 
                "bold-20", "bold-20-reversed", EFontStyle.Bold);
            this.segmUnderlineItem = new SegmentedControlItem<EFontStyle>("Underline", IsUnderlineStyle,
                "underline-20", "underline-20-reversed", EFontStyle.Underline);
            this.segmItalicItem = new SegmentedControlItem<EFontStyle>("Italic", IsItalicStyle, 
                "italic-20", "italic-20-reversed", EFontStyle.Italic);
            segmentedFontStyleCtrl.Items = new List<SegmentedControlItem<EFontStyle>> { segmBoldItem, segmUnderlineItem, segmItalicItem };

            // The orientation items carry bool values, false for Horizontal and true for Vertical,
            // which ObjectAlignmentChanged copies into IsVerticalAlignment.
            var segmHorizontalItem = new SegmentedControlItem<bool>("Horizontal", !IsVerticalAlignment, "horizontal-text", "horizontal-text-reversed", false);
            var segmVerticalItem = new SegmentedControlItem<bool>("Vertical", IsVerticalAlignment, "vertical-text", "vertical-text-reversed", true);
            segmentedObjectAlignmentCtrl.Items = new List<SegmentedControlItem<bool>> { segmHorizontalItem, segmVerticalItem };

            var segmHorizLeft = new SegmentedControlItem<EHorizAlignment>("Left", CurrentHorizontalAlignment == EHorizAlignment.Left, 
                "paragraph-left", "paragraph-left-reversed", EHorizAlignment.Left);
            var segmHorizCenter = new SegmentedControlItem<EHorizAlignment>("Center", CurrentHorizontalAlignment == EHorizAlignment.Center, 
                "paragraph-center", "paragraph-center-reversed", EHorizAlignment.Center);
            var segmHorizRight = new SegmentedControlItem<EHorizAlignment>("Right", CurrentHorizontalAlignment == EHorizAlignment.Right, 
                "paragraph-right", "paragraph-right-reversed", EHorizAlignment.Right);
            segmTextHorizontalCtrl.Items = new List<SegmentedControlItem<EHorizAlignment>>() { segmHorizLeft, segmHorizCenter, segmHorizRight };
        
            var segmVertTop = new SegmentedControlItem<EVertAlignment>("Top", CurrentVerticalAlignment == EVertAlignment.Top, 
                "vertical-align-top-20", "vertical-align-top-20-reversed", EVertAlignment.Top);
            var segmVertCenter = new SegmentedControlItem<EVertAlignment>("Middle", CurrentVerticalAlignment == EVertAlignment.Middle, 
                "vertical-align-middle-20", "vertical-align-middle-20-reversed", EVertAlignment.Middle);
            var segmVertBottom = new SegmentedControlItem<EVertAlignment>("Bottom", CurrentVerticalAlignment == EVertAlignment.Bottom, 
                "vertical-align-bottom-20", "vertical-align-bottom-20-reversed", EVertAlignment.Bottom);
            segmTextVerticalCtrl.Items = new List<SegmentedControlItem<EVertAlignment>>() { segmVertTop, segmVertCenter, segmVertBottom };
        }        
        
        /// <summary>
        /// Hides AutoTextSize toggle switch.
        /// </summary>
        public void HideAutoTextSize()
        {
            // Only the toggle and its caption are hidden; CurrentFitMode still follows size
            // changes and raises its event.
            toggleAutoFit.Hidden = true;
            autoFitLabel.Hidden = true;
        }        

        /// <summary>
        /// Hides Alignment dropdown list.
        /// </summary>
        public void HideAlignmentOptions()
        {
            // Hidden controls keep their selections, and the alignment properties still update
            // them.
            segmentedObjectAlignmentCtrl.Hidden = true;
            segmTextHorizontalCtrl.Hidden = true;
            segmTextVerticalCtrl.Hidden = true;
        }

        /// <summary>
        /// Hides text and fill colors control.
        /// </summary>
        public void HideColorOptions()
        {
            // The brush properties still update the hidden pickers.
            colorTextCtrl.Hidden = true;
            colorFillCtrl.Hidden = true;
        }
        #endregion Methods
    }
}
