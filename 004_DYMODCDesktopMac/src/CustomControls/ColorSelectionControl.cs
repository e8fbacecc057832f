/*
 * A layer-backed field shows the current label colour in a bar beside an icon, and a single click
 * opens a popover where the colour can be changed. The popover holds three controls: a gradient
 * strip between the label's background and foreground colours, an optional transparency toggle,
 * and a grid of swatches gathered from the label and its objects. A change from the gradient, a
 * swatch or the toggle goes through CurrentSelectedColor. Its setter repaints the bar, syncs the
 * other pickers, raises OnValueChanged and rebuilds the swatches when a Label is set. The popover
 * and its controls are built during construction, and the toggle can be added later when
 * IsTransparentVisibility turns on.
 */
using CoreGraphics;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.Dialogs;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;
using System;
using System.Linq;
using Color = AppKit.NSColor;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Registered under this name with the Objective-C runtime, which can create it through the
    /// handle and coder constructors.
    /// </summary>
    [Register("ColorSelectionControl")]
    public class ColorSelectionControl : MouseViewTrackingArea, IPropertyChangedNotification
    {

        private string _icon;
        private ILabel<ILayoutManager> _label;
        /// <summary>
        /// Backing field for CurrentSelectedColor; the side effects run only when a colour is
        /// assigned through the property.
        /// </summary>
        private DYMOColor _currentSelectedColor;
        /// <summary>
        /// Decides whether the popover reserves room for the transparency toggle, through
        /// popoverHeight.
        /// </summary>
        private bool _isTransparentVisibility;
        /// <summary>
        /// Mirrors the alpha of the selected colour: true when alpha is 0.
        /// </summary>
        private bool _isTransparent;

        /// <summary>
        /// Raised after every assignment to CurrentSelectedColor, even when the new colour equals
        /// the old one.
        /// </summary>
        public event EventHandler OnValueChanged;

        public string Icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                iconBtn.Image = NSImage.ImageNamed(Icon);
            }
        }

        public ILabel<ILayoutManager> Label
        {
            get { return _label; }
            set
            {
                // A null assignment is ignored, so once a Label is set it cannot be cleared, and
                // the swatches keep that label's colours.
                if (value != null)
                {
                    _label = value;
                    UpdateCollectionColors();
                }
            }
        }

        public DYMOColor CurrentSelectedColor
        {
            get { return _currentSelectedColor; }
            set
            {
                _currentSelectedColor = value;
                // Alpha 0 marks transparency; this also sets the toggle to match a colour picked
                // from a swatch or the gradient.
                IsTransparent = CurrentSelectedColor.A == 0;
                FillColorBar();
                // Only re-points the gradient when a Label is set, because its endpoints come from
                // the label's background and foreground colours.
                UpdateGradientControlColors();
                // Only changes the swatch highlight; the collection's ColorSelected setter does
                // not raise ColorSelectedChanged, so no loop back into this setter arises.
                colorsCollectionCtrl.ColorSelected = CurrentSelectedColor;
                if (OnValueChanged != null)
                    OnValueChanged(this, new EventArgs());
                // Swatches are rebuilt from the label after each change, so they follow edits to
                // the label's objects.
                if (Label != null)
                    UpdateCollectionColors();
            }
        }

        public bool IsTransparentVisibility
        {
            get { return _isTransparentVisibility; }
            set
            {
                // Acts only on a real change. When the popover already exists, it is resized to
                // the new height and the toggle is added if missing. During the rect constructor
                // dymoPO is still null, so the value only picks the height used when the popover
                // is first built.
                if (!value.Equals(_isTransparentVisibility))
                {
                    _isTransparentVisibility = value;
                    if (dymoPO != null)
                    {
                        dymoPO.SetWindowSize(popoverWidth, popoverHeight);
                        ShowTransparentToggle();
                    }
                }
            }
        }

        /// <summary>
        /// Popover height in points: 150 with room for the transparency toggle, 120 without; the
        /// vertical layout of the upper controls derives from it.
        /// </summary>
        private int popoverHeight
        {
            get
            {
                if (IsTransparentVisibility == false)
                {
                    return 120;
                }
                else
                {
                    return 150;
                }
            }
        }
        /// <summary>
        /// Fixed popover width; the gradient and the swatch area take it minus 10 points of padding
        /// on each side, which is 220 points.
        /// </summary>
        private int popoverWidth = 240;

        private bool IsTransparent
        {
            get { return _isTransparent; }
            set
            {
                _isTransparent = value;
                // The switch exists only when transparency is visible, hence the null check.
                if (transparentSwitch != null) transparentSwitch.Checked = IsTransparent;
            }
        }

        #region Commom properties

        public EPopOverPlacement PopOverPlacement { get; set; }
        /// <summary>
        /// Swatch colours gathered from the label, with the highest gradient value first;
        /// AddColorsToCollection replaces the whole collection.
        /// </summary>
        public EnumerableCollection<DYMOColor> ColorsOnLabel { get; set; }

        /// <summary>
        /// Gradient endpoints that FloatFromColor uses when ranking swatch colours; refreshed from
        /// the label before each rebuild.
        /// </summary>
        private DYMOColor ColorStart;
        private DYMOColor ColorEnd;
        /// <summary>
        /// Static, so the checkerboard pattern colour is built once and shared by every instance;
        /// it is shown behind colours to reveal transparency.
        /// </summary>
        private static Color _transparentPatternColor;
        private Color TransparentPatternColor
        {
            get
            {
                if (_transparentPatternColor == null)
                {
                    var transparentPattern = NSImage.ImageNamed("transparent-pattern");
                    // Scaling the image to 20 by 20 sets the size of the checkerboard tile.
                    transparentPattern.Size = new CGSize(20, 20);
                    _transparentPatternColor = Color.FromPatternImage(transparentPattern);
                }
                return _transparentPatternColor;
            }
        }

        #endregion

        #region Color Selection View

        private NSImageView iconBtn;
        /// <summary>
        /// Carries the checkerboard background. viewColorBar sits on top, filled with the selected
        /// colour, so a partly or fully transparent colour lets the pattern show through.
        /// </summary>
        private NSView viewColor;
        private NSView viewColorBar;


        #endregion

        #region Pop Over Controler

        /// <summary>
        /// Shown and hidden by MouseDown; its size follows popoverWidth and popoverHeight.
        /// </summary>
        private DYMOPopOver dymoPO;
        private PopOverController popoverVC;
        private NSView viewGradient;
        private GradientColorControl gradientCtrl;


        #endregion

        #region Pop Over Color Select

        /// <summary>
        /// Stays null unless IsTransparentVisibility was true at construction or was switched on
        /// later.
        /// </summary>
        private ToggleSwitch transparentSwitch;
        private ColorsCollectionControl colorsCollectionCtrl;
        private NSTextField colorsOnLabel;

        #endregion

        #region Constructors

        /// <summary>
        /// IsTransparentVisibility is set before LocalInitialize, while dymoPO is still null, so
        /// the popover is created at the matching height of 120 or 150.
        /// </summary>
        public ColorSelectionControl(CGRect rect, bool transparentVisible)
            : base(rect)
        {
            IsTransparentVisibility = transparentVisible;
            LocalInitialize();
        }

        /// <summary>
        /// The handle and coder constructors leave IsTransparentVisibility false, so their popover
        /// starts at 120 points with no toggle.
        /// </summary>
        public ColorSelectionControl(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public ColorSelectionControl(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        #endregion

        #region Initialization

        private void LocalInitialize()
        {
            #region Color Selection View

            // The icon takes a fixed 30-point strip on the left and the colour bar takes the rest;
            // for a 100-point frame the bar starts at x 31 and is 70 wide.
            float iconContainerWidth = 30;

            float colorViewWidth = (float)Frame.Width - iconContainerWidth;

            // Layer backing must be on before Layer is used for the rounded border below.
            WantsLayer = true;

            Layer.CornerRadius = 5;
            Layer.BorderColor = UIColors.BorderBrush.CGColor;
            Layer.BorderWidth = 1;

            //Icon
            iconBtn = new NSImageView(new CGRect(0, 0, iconContainerWidth, Frame.Height));
            iconBtn.WantsLayer = true;
            iconBtn.Layer.BackgroundColor = UIColors.UIMain.CGColor;
            AddSubview(iconBtn);

            viewColor = new NSView(new CGRect(iconContainerWidth + 1, 0, colorViewWidth, Frame.Height));
            viewColor.WantsLayer = true;
            viewColor.Layer.BackgroundColor = TransparentPatternColor.CGColor;    
            AddSubview(viewColor);

            //View Color
            viewColorBar = new NSView(viewColor.Bounds);
            viewColorBar.WantsLayer = true;
            viewColor.AddSubview(viewColorBar);
            #endregion

            #region Pop Over Color

            NSStoryboard storyboard = NSStoryboard.FromName("PopOver", null);
            // The cast requires the storyboard to return a PopOverController for this identifier.
            popoverVC = (PopOverController)storyboard.InstantiateControllerWithIdentifier("PopOver");

            // Created with the current popoverHeight, so IsTransparentVisibility must already hold
            // its initial value here.
            dymoPO = new DYMOPopOver(popoverWidth, popoverHeight, true, false);
            dymoPO.SetViewController(popoverVC);

            SetPopOverControls();

            #endregion
        }

        private void SetPopOverControls()
        {
            int padding = 10;
            int gradientHeight = 30;
            int transparentTextHeight = 20;
            int gradientWidth = popoverWidth - padding * 2;
            int toggleSwitchWidth = 44;

            // With the toggle (height 150) the gradient sits at y 110 and the toggle at y 70;
            // without it (height 120) the gradient sits at y 80.
            int gradientY = popoverHeight - gradientHeight - padding;
            int transparentTextY = gradientY - transparentTextHeight - 20;
           
            //Gradient View
            int colorTextHeight = 5;
            // The swatch grid is 40 high at y 5, with its caption at y 45, whatever the popover
            // height, so only the upper controls move when the height changes.
            int collectionControlHeight = 40;
          
            viewGradient = new NSView(new CGRect(padding, gradientY, gradientWidth, gradientHeight));
            viewGradient.WantsLayer = true;
            viewGradient.Layer.BackgroundColor = TransparentPatternColor.CGColor;
            dymoPO.AddSubView(viewGradient);

            // Starts as white to black; UpdateGradientControlColors replaces both ends with the
            // label's colours when a colour is assigned while a Label is set.
            gradientCtrl = new GradientColorControl(
                viewGradient.Bounds,
                DYMOColor.White,
                DYMOColor.Black);
            // This 0 to 1 range is also the window SmartAdd uses to decide which label colours
            // count as lying on the gradient.
            gradientCtrl.Maximum = 1;
            gradientCtrl.Minimum = 0;

            gradientCtrl.ColorSelectionChanged += ColorFromGradientSelected;

            viewGradient.AddSubview(gradientCtrl);

            // The toggle and its caption are created here only if transparency is already visible;
            // otherwise ShowTransparentToggle adds them later.
            if (IsTransparentVisibility)
            {
                //Transparent Toggle
                transparentSwitch = new ToggleSwitch(new CGRect(padding, transparentTextY, toggleSwitchWidth, transparentTextHeight));
                transparentSwitch.OnValueChanged += transparentSwitch_Changed;

                dymoPO.AddSubView(transparentSwitch);

                // Transparent label
                NSTextField transparentLabel = new NSTextField(new CGRect(padding + toggleSwitchWidth + 10, transparentTextY - 3, 100, transparentTextHeight));
                transparentLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
                transparentLabel.StringValue = EditPropertiesLoc.Transparent;
                dymoPO.AddSubView(transparentLabel);
            }

            //Default Colors Label
            colorsOnLabel = new NSTextField(new CGRect(padding, collectionControlHeight + colorTextHeight, gradientWidth, 15));
            colorsOnLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            colorsOnLabel.StringValue = EditPropertiesLoc.ColorsOnLabel;
            dymoPO.AddSubView(colorsOnLabel);


            //Default color Collection
            colorsCollectionCtrl = new ColorsCollectionControl(new CGRect(padding, colorTextHeight, gradientWidth, collectionControlHeight));
            colorsCollectionCtrl.ColorSelectedChanged += ColorFromCollectionChanged;
            dymoPO.AddSubView(colorsCollectionCtrl);
        }


        /// <summary>
        /// Adds the toggle after construction once visibility is switched on. It acts only when the
        /// popover exists and the switch is still null, so repeated calls create no duplicates. It
        /// runs after the popover is resized, so popoverHeight already gives 150, and the gradient
        /// moves from y 80 up to y 110, leaving room for the toggle at y 70.
        /// </summary>
        private void ShowTransparentToggle()
        {
            int padding = 10;
            int gradientHeight = 30;
            int transparentTextHeight = 20;
            int toggleSwitchWidth = 44;

            int gradientY = popoverHeight - gradientHeight - padding;
            int transparentTextY = gradientY - transparentTextHeight - 20;

            //Gradient View
            int colorTextHeight = 5;
            int collectionControlHeight = 40;

            if (IsTransparentVisibility && dymoPO != null && transparentSwitch == null)
            {
                viewGradient.SetFrameOrigin(new CGPoint(padding, gradientY));

                //Transparent Toggle
                transparentSwitch = new ToggleSwitch(new CGRect(padding, transparentTextY, toggleSwitchWidth, transparentTextHeight));
                transparentSwitch.OnValueChanged += transparentSwitch_Changed;

                dymoPO.AddSubView(transparentSwitch);

                // Transparent label
                NSTextField transparentLabel = new NSTextField(new CGRect(padding + toggleSwitchWidth + 10, transparentTextY - 3, 100, transparentTextHeight));
                transparentLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
                transparentLabel.StringValue = EditPropertiesLoc.Transparent;
                dymoPO.AddSubView(transparentLabel);
                // The swatch caption and grid keep their fixed origins near the bottom.
                colorsOnLabel.SetFrameOrigin(new CGPoint(padding, collectionControlHeight + colorTextHeight));
                colorsCollectionCtrl.SetFrameOrigin(new CGPoint(padding, colorTextHeight));
            }
        }

        #endregion


        /// <summary>
        /// Skipped when there is no Label, so the gradient keeps its white-to-black ends until a
        /// Label is set.
        /// </summary>
        private void UpdateGradientControlColors()
        {
            if (Label == null)
            {
                return;
            }

            gradientCtrl.ColorStart = Label.LabelInfo.BackgroundColor;
            gradientCtrl.ColorEnd = Label.LabelInfo.ForegroundColor;
            gradientCtrl.ColorSelected = CurrentSelectedColor;
        }

        /// <summary>
        /// Only the alpha changes, to 0 when checked and 1 when unchecked, and the RGB of the
        /// current colour is kept. Assigning through the property repaints the bar, refreshes the
        /// pickers and raises OnValueChanged.
        /// </summary>
        void transparentSwitch_Changed(object sender, EventArgs e)
        {
            if (transparentSwitch.Checked)
            {
                DYMOColor col = (DYMOColor)CurrentSelectedColor.Clone();
                col.A = 0;
                CurrentSelectedColor = col;
            }
            else
            {
                DYMOColor col = (DYMOColor)CurrentSelectedColor.Clone();
                col.A = 1;
                CurrentSelectedColor = col;
            }
        }

        void ColorFromCollectionChanged(object sender, EventArgs e)
        {
            CurrentSelectedColor = colorsCollectionCtrl.ColorSelected;
            // The setter updates the gradient only when a Label exists; this line moves the
            // gradient marker even without one.
            gradientCtrl.ColorSelected = CurrentSelectedColor;
        }

        void ColorFromGradientSelected(object sender, EventArgs e)
        {
            CurrentSelectedColor = gradientCtrl.ColorSelected;
            // Highlights every swatch equal to the colour picked on the gradient, or none if no
            // swatch matches.
            colorsCollectionCtrl.SetColorViewSelected(CurrentSelectedColor);
        }

        /// <summary>
        /// Rebuilds ColorsOnLabel first and then hands it to the swatch control, which redraws only
        /// when the new collection is not Equal to the old one.
        /// </summary>
        private void UpdateCollectionColors()
        {
            AddColorsToCollection();
            colorsCollectionCtrl.Colors = ColorsOnLabel;
        }

        private void FillColorBar()
        {
            DYMOColor currentColor = CurrentSelectedColor;
            // Alpha is passed through, so a transparent colour leaves the checkerboard visible
            // under the bar.
            viewColorBar.Layer.BackgroundColor = Color.FromCalibratedRgba(currentColor.R, currentColor.G, currentColor.B, currentColor.A).CGColor;
        }

        #region Default Colors

        /// <summary>
        /// The brush must be a DYMOSolidColorBrush; any other brush type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void SmartAdd(EnumerableCollection<DYMOColor> colors, IDYMOBrush brush)
        {
            DYMOColor color = ((DYMOSolidColorBrush)brush).Color;
            this.SmartAdd(colors, color);
        }

        /// <summary>
        /// Adds a colour only if its gradient value lies within the gradient control's range of 0
        /// to 1. Transparent colours are dropped when transparency is hidden. Opaque colours are
        /// added once each, checked with Contains, and at most one transparent entry is kept,
        /// whichever arrives first.
        /// </summary>
        private void SmartAdd(EnumerableCollection<DYMOColor> colors, DYMOColor color)
        {
            float value = FloatFromColor(color);
            if (value <= gradientCtrl.Maximum && value >= gradientCtrl.Minimum)
            {
                if(!IsTransparentVisibility && color.A == 0)
                {
                    return;
                }

                if (!colors.Contains(color) && color.A != 0)
                {
                    colors.Add(color);
                }

                //We only must keep one transparent color in list
                if(color.A == 0)
                {
                    var firstTransparent = colors.FirstOrDefault(c => c.A == 0);
                    if (firstTransparent == null)
                    {
                        colors.Add(color);
                    }
                }
            }
        }

        private void AddColorsToCollection()
        {
            if (Label != null)
            {
                ILabel<ILayoutManager> label = Label;

                // ColorStart and ColorEnd must be refreshed before any SmartAdd call, because each
                // candidate is ranked through FloatFromColor against them.
                ColorEnd = label.LabelInfo.ForegroundColor;
                ColorStart = label.LabelInfo.BackgroundColor;

                // The label's two colours are seeded directly, without the range check that
                // SmartAdd applies to all the others.
                EnumerableCollection<DYMOColor> colors = new EnumerableCollection<DYMOColor>()
                    { ColorStart, ColorEnd };

                // A border colour counts only when the border is both shown and thicker than zero.
                if (label.ShowBorder && label.BorderThickness > 0)
                {
                    this.SmartAdd(colors, label.BorderColor);
                }

                foreach (ILabelObject obj in label.LayoutManager.LabelObjects)
                {
                    this.SmartAdd(colors, obj.BackgroundBrush);
                    this.SmartAdd(colors, obj.FillBrush);

                    if (obj.BorderThickness > 0 && obj.ShowBorder)
                    {
                        this.SmartAdd(colors, obj.BorderColor);
                    }
                    this.SmartAdd(colors, obj.StrokeBrush);

                    if (obj is ITextObject)
                    {
                        // Every span's font brush is offered, so text in several colours adds each
                        // of them.
                        foreach (TextSpan textSpan in ((ITextObject)obj).FormattedText.AllTextSpans)
                        {
                            this.SmartAdd(colors, textSpan.FontInformation.FontBrush);
                        }
                    }
                }

                // Ascending order by gradient value, reversed, puts the highest value first.
                IOrderedEnumerable<DYMOColor> sortedEnumerable = colors.OrderBy(x => this.FloatFromColor(x));
                ColorsOnLabel = new EnumerableCollection<DYMOColor>(sortedEnumerable.Reverse());
            }
        }

        #endregion

        private float FloatFromColor(DYMOColor color)
        {
            // Uses this class's ColorStart and ColorEnd, not the gradient control's, so results
            // follow the last AddColorsToCollection run.
            return ColorUtility.GetGradientValue(ColorStart, ColorEnd, color);
        }

        #region Events

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            // Only single clicks toggle the popover; the second event of a double click has
            // ClickCount 2 and is ignored.
            if (theEvent.ClickCount == 1)
            {
                if (dymoPO.Showing)
                {
                    dymoPO.CloseWindow();
                }
                else
                {
                    dymoPO.ShowWindow(this, PopOverPlacement, 0, 0);
                }
            }
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            // The pointing hand marks the control as clickable; MouseExited restores the arrow.
            NSCursor.PointingHandCursor.Set();
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            NSCursor.ArrowCursor.Set();
        }
        #endregion

    }
}
