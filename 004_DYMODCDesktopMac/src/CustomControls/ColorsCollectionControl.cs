/*
 * Lays out a grid of clickable colour swatches and tracks which one is selected. Assigning Colors
 * rebuilds every swatch view. Clicking a swatch highlights the swatches matching its colour,
 * stores that colour in ColorSelected and raises ColorSelectedChanged, whereas assigning
 * ColorSelected in code only changes the highlight. ColorCollectionItemView draws one swatch, with
 * a checkerboard for a fully transparent colour, and reports single clicks through Clicked.
 */
using Foundation;
using DYMO.LabelAPI;
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using DYMO.CrossPlatform.Common;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ColorsCollectionControl")]
    public class ColorsCollectionControl : NSView
    {

        private EnumerableCollection<DYMOColor> _colors;
        private DYMOColor _colorSelected;

        /// <summary>
        /// A public delegate field; it is raised only by a swatch click, never by setting
        /// ColorSelected.
        /// </summary>
        public EventHandler ColorSelectedChanged;

        private NSView contentView;

        /// <summary>
        /// The swatch views now shown, in draw order; the list is replaced on each redraw, so the
        /// selection loops see only live swatches.
        /// </summary>
        private List<ColorCollectionItemView> colorsViewCollection;

        public EnumerableCollection<DYMOColor> Colors
        {
            get { return _colors; }
            set
            {
                // Redraws only when the new collection is not Equal to the current one.
                if (!value.Equals(_colors))
                {
                    _colors = value;
                    DrawColorsView();
                }
            }
        }

        public DYMOColor ColorSelected
        {
            get { return _colorSelected; }
            set
            {
                _colorSelected = value;
                SetColorViewSelected(ColorSelected);
            }
        }

        #region Constructors

        public ColorsCollectionControl (CGRect frame) : base(frame)
        {
            LocalInitialize();
        }

        public ColorsCollectionControl(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public ColorsCollectionControl(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            colorsViewCollection = new List<ColorCollectionItemView>();
            WantsLayer = true;
            // Inset by one point; swatches are placed in this view's coordinates.
            contentView = new NSView(new CGRect(1, 1, Frame.Width - 1, Frame.Height - 1));
            contentView.WantsLayer = true;
            contentView.Layer.BackgroundColor = AppKit.NSColor.Clear.CGColor;
            AddSubview(contentView);
        }

        #endregion

        /// <summary>
        /// Swatches are 15 points square with 5 points between them, eight per row, starting from
        /// the top. With the 40-point grid used by ColorSelectionControl the content is 39 high, so
        /// the first row sits at y 19, and the ninth swatch wraps to x 5, y -1.
        /// </summary>
        private void DrawColorsView()
        {  
            float width = 15;
            float padding = 5;
            float Y = (float)contentView.Frame.Height - width - padding; ;
            float X = 1;
            int count = 0;
           
            ClearContentView();
            
            foreach (DYMOColor c in Colors)
            {
                ColorCollectionItemView cview = new ColorCollectionItemView(new CGRect(X, Y, width, width), c);
                cview.Clicked += ColorItemView_Clicked;
                X += width + padding;
                colorsViewCollection.Add(cview);
                contentView.AddSubview(cview);
                count++;
                if (count % 8 == 0)
                {
                    X = 5;
                    Y -= width + padding;
                }
            }
        }

        void ColorItemView_Clicked(object sender, EventArgs e)
        {
            ColorCollectionItemView col = sender as ColorCollectionItemView;
            foreach (ColorCollectionItemView c in colorsViewCollection)
            {
                // Highlights by reference to the clicked swatch's colour object; the ColorSelected
                // setter below then reapplies the highlight using Equals.
                c.SetSelected((object)c.BGColor == (object)col.BGColor);
            }

            // Stored before the event fires, so handlers read the new colour from ColorSelected.
            ColorSelected = col.BGColor;
            //Event on color changed
            if (ColorSelectedChanged != null)
            {
                ColorSelectedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Highlights every swatch Equal to the colour and clears the rest; a colour missing from
        /// the grid clears them all.
        /// </summary>
        public void SetColorViewSelected(DYMOColor color)
        {
            foreach (ColorCollectionItemView c in colorsViewCollection)
            {
                c.SetSelected(c.BGColor.Equals(color));
            }
        }

        /// <summary>
        /// Drops all swatch views and starts a fresh list before DrawColorsView adds the new ones.
        /// </summary>
        private void ClearContentView()
        {
            colorsViewCollection = new List<ColorCollectionItemView>();
            contentView.Subviews = new NSView[0];
        }
    }

    public class ColorCollectionItemView : NSView
    {

        public DYMOColor BGColor { get; set; }

        public EventHandler Clicked;

        public ColorCollectionItemView( CGRect frame, 
                                        DYMOColor color):base(frame)
        {
            Frame = frame;
            BGColor = color;
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            WantsLayer = true;
            base.Shadow = new NSShadow();
            // Opaque colours are drawn from RGB only, with alpha ignored; fully transparent
            // colours get the checkerboard scaled to the swatch size.
            if (BGColor.A != 0)
            {
                Layer.BackgroundColor = AppKit.NSColor.FromRgb(BGColor.R, BGColor.G, BGColor.B).CGColor;
            }
            else
            {
                NSImage transparentPattern = NSImage.ImageNamed("transparent-pattern");
                transparentPattern.Size = new CGSize(Frame.Width, Frame.Height);
                Layer.BackgroundColor = NSColor.FromPatternImage(transparentPattern).CGColor;
            }
            Layer.CornerRadius = 3;
            Layer.BorderColor = AppKit.NSColor.LightGray.CGColor;
            Layer.BorderWidth = 1;
        }

        /// <summary>
        /// Selection shows as a glow in UIColors.PositiveDark. Clearing it also sets the border to
        /// UIColors.BorderBrush in place of the initial light grey.
        /// </summary>
        public void SetSelected(bool selected)
        {
            if (selected)
            {
                Layer.ShadowOpacity = 1;
                Layer.ShadowOffset = new CGSize(0, 0);
                Layer.ShadowRadius = 2f;
                Layer.ShadowColor = UIColors.PositiveDark.CGColor;
            }
            else
            {
                Layer.BorderColor = UIColors.BorderBrush.CGColor;
                Layer.ShadowOpacity = 0;
                Layer.ShadowOffset = new CGSize(0, 0);
                Layer.ShadowRadius = 0;
                Layer.ShadowColor = UIColors.Transparent.CGColor;
            }
        }

        #region Events

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);

            if (theEvent.ClickCount == 1)
            {
                if (Clicked != null)
                    Clicked(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
