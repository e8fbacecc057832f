/*
 * Draws a horizontal or vertical measuring scale in inches or centimeters: numbered full ticks,
 * half ticks, and quarter ticks in inch mode. Colored chip markers received through the
 * RulerChipsChanged event are drawn on top. Tick spacing comes from the screen DPI, or from
 * OverrideDPI when it is positive, converted to virtual points per inch and multiplied by
 * ScaleFactor. Offsets are computed lazily and cached in fields, and the Units, ScaleFactor and
 * OverrideDPI setters clear the caches they affect. Orientation should be set before OffsetPoint,
 * because OffsetPoint fixes the drawing start from the current orientation and frame.
 */
using System.Collections.Generic;
using DYMO.Application.Mac.Styles;
using AppKit;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using EFontStyle = DYMO.Application.Mac.Styles.EFontStyle;
using Foundation;
using CoreGraphics;
using System;
using DYMO.LabelAPI.Interfaces;
using DYMO.Application.Mac.Helpers;
using DYMO.DCDesktop.Mac.DYMOEvents;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register ("Ruler")]
    public class Ruler : NSControl
    {
        /// <summary>
        /// Inches per centimeter (1 / 2.54): scaling a one-inch step by it yields a one-centimeter
        /// step.
        /// </summary>
        private const float MetricOffset = 0.39370078f;

        private IDYMOEventService _eventService;
        private EMeasurementType _units;
        private EOrientation _orientation;
        private DYMOPoint _offsetPoint;
        private Resolution _resolution;
        private float _overrideDPI;
        /// <summary>
        /// Cached step for one whole unit in virtual points; null means UnitOffset recomputes it on
        /// the next read.
        /// </summary>
        private DYMOPoint _unitOffset;
        private DYMOPoint _textOffset;
        /// <summary>
        /// Cached vector spanning the full ruler thickness; recomputing it also refreshes
        /// HalfOffset and QuarterOffset.
        /// </summary>
        private DYMOPoint _fullOffset;
        private bool _isVisible = true;
        /// <summary>
        /// Read by DrawLine and DrawText; DrawChips swaps it temporarily for each chip.
        /// </summary>
        private NSColor _markingColor = UIColors.Disabled;
        private float _scaleFactor = 1f;

        public Ruler (NativeHandle handle) : base (handle)
        {
            Initialize ();
        }

        // Called when created from unmanaged code
        [Export ("initWithCoder:")]
        public Ruler (NSCoder coder) : base (coder)
        {
            Initialize ();
        }

        void Initialize ()
        {
            // Layer backing makes Layer non-null for the background assignment that follows.
            WantsLayer = true;
            Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

            // The token is kept so that Dispose can unsubscribe; each published chip list replaces
            // Chips and requests a redraw.
            ChipToken = EventService.GetEvent<RulerChipsChanged>().Subscribe((chips) => OnChipsChanged(chips));
        }

        protected IDYMOEventService EventService => _eventService ?? (_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);

        public EMeasurementType Units
        {
            get { return _units; }
            set
            {
                // Tick spacing depends on the unit, so the step cache is cleared. FullOffset is
                // cleared too, which rebuilds it and its half and quarter vectors from the current
                // frame on the next draw.
                _units = value;
                // recalculate the units
                FullOffset = null;
                UnitOffset = null;
                Refresh ();
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Only a real change does work; NeedsUpdateConstraints makes AppKit call
                // UpdateConstraints, which collapses or restores the thickness.
                if (value != _isVisible)
                {
                    _isVisible = value;
                    NeedsUpdateConstraints = true;
                    Refresh ();
                }
            }
        }

        public EOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                _orientation = value;
                Refresh ();
            }
        }

        public NSColor MarkingColor
        {
            get { return _markingColor; }
            set
            {
                _markingColor = value;
                Refresh ();
            }
        }

        public DYMOPoint OffsetPoint
        {
            get { return _offsetPoint; }
            set
            {
                _offsetPoint = value;
                // StartOffset is fixed here from the current Orientation and Frame width, and it
                // keeps that value until OffsetPoint is assigned again.
                StartOffset = CreateStartPoint(OffsetPoint);
            }
        }

        private DYMOPoint CreateStartPoint(DYMOPoint pt)
        {
            // Horizontal rulers start on the bottom edge at the given x; vertical ones start on
            // the right edge at the given y, with tick vectors pointing left. Example: frame width
            // 20 and point (0, 300) give (20, 300).
            if (Orientation == EOrientation.Horizontal)
                return new DYMOPoint(pt.X, 0);
            return new DYMOPoint((float)Frame.Width, pt.Y);
        }

        // how much to scale the ruler
        public float ScaleFactor
        {
            get
            {
                return _scaleFactor;
            }

            set
            {
                // Only the unit step depends on scale, so FullOffset stays cached; Resolution
                // applies the new value on its next read.
                _scaleFactor = value;
                _unitOffset = null;
                Refresh ();
            }
        }

        void Refresh ()
        {
            NeedsDisplay = true;
        }

        List<RulerChip> Chips { get; set; }
      
        void OnChipsChanged (List<RulerChip> chips)
        {
            Chips = chips;
            Refresh ();
        }

        object ChipToken { get; set; }

        public override void UpdateConstraints ()
        {
            // Thickness is 20 points when visible and 0 when hidden. Only the first of the view's
            // own constraints on height (horizontal) or width (vertical) is changed; with no such
            // constraint, the size stays as it is.
            nfloat height = 20;
            if (!IsVisible)
                height = 0;

            NSLayoutAttribute attribute = NSLayoutAttribute.Height;
            if (Orientation == EOrientation.Vertical)
                attribute = NSLayoutAttribute.Width;

            foreach (NSLayoutConstraint constraint in Constraints)
            {
                if (constraint.FirstAttribute.Equals(attribute))
                {
                    constraint.Constant = height;
                    break;
                }
            }
            base.UpdateConstraints ();
        }

        public override void DrawRect (CGRect dirtyRect)
        {
            // Hidden rulers draw neither the filled rectangle, the ticks nor the chips.
            if (!IsVisible)
                return;

            base.DrawRect (dirtyRect);

            // set the rectangle for the ruller
            DrawRectangle (NonRulerRect);

            float currentOffset = 0f;
            int counter = 0;
            // Loops once per whole unit until the covered distance reaches RulerLengthVP. Example:
            // a 72-point step and a length of 200 draw units 0, 1 and 2 at 0, 72 and 144, then
            // stop at 216. UnitOffset must be non-zero for the loop to end.
            while (currentOffset < RulerLengthVP)
            {
                DYMOPoint nextOffset = UnitOffset * counter;

                // Draw the total length line
                DYMOPoint pt1 = StartOffset + nextOffset;
                // FullOffset is read here before HalfOffset or QuarterOffset, and only its getter
                // fills those two.
                DYMOPoint pt2 = pt1 + FullOffset;

                DrawLine (pt1, pt2);

                // Draw the number
                pt1 = pt1 + TextOffset;
                DrawText (pt1, counter);

                // Inch rulers add quarter ticks at 0.25 and 0.75 of a unit; metric rulers get only
                // the half tick at 0.5.
                if (Units == EMeasurementType.English)
                {
                    // Draw 1/4 line
                    pt1 = StartOffset + nextOffset + (UnitOffset * 0.25);
                    pt2 = pt1 + QuarterOffset;
                    DrawLine (pt1, pt2);
                }

                // Draw 1/2 line
                pt1 = StartOffset + nextOffset + (UnitOffset * 0.5);
                pt2 = pt1 + HalfOffset;
                DrawLine (pt1, pt2);

                if (Units == EMeasurementType.English)
                {
                    // Draw another 1/4 line
                    pt1 = StartOffset + nextOffset + (UnitOffset * 0.75);
                    pt2 = pt1 + QuarterOffset;
                    DrawLine (pt1, pt2);
                }
                // The step is the larger absolute component, so the downward vertical vector still
                // advances the distance positively.
                currentOffset += Math.Max (Math.Abs (UnitOffset.X), Math.Abs (UnitOffset.Y));
                counter++;
            }

            // now draw the chips
            DrawChips ();
        }

        protected override void Dispose (bool disposing)
        {
            base.Dispose (disposing);
            // Drops the chip subscription so that the event service stops calling OnChipsChanged
            // for this ruler.
            EventService.GetEvent<RulerChipsChanged>().Unsubscribe(ChipToken);
            ChipToken = null;
        }

        private void DrawChips ()
        {
            if (Chips != null)
            {
                // DrawLine reads MarkingColor, so each chip's color is assigned before its line
                // and the original color is restored afterwards; each assignment also calls
                // Refresh.
                NSColor originalColor = MarkingColor;

                // draw each chip
                foreach (RulerChip chip in Chips)
                {

                    // Chip lines use the same start rule as the ruler origin and span the full
                    // thickness, with no number.
                    DYMOPoint pt1 = CreateStartPoint(chip.Location);
                    DYMOPoint pt2 = pt1 + FullOffset;
                    MarkingColor = chip.Color;

                    DrawLine (pt1, pt2);
                }

                // reset the marking color
                MarkingColor = originalColor;
            }
        }

        private void DrawText (DYMOPoint pt1, int number)
        {
            var stringAttributes = new NSStringAttributes ();
            stringAttributes.ForegroundColor = MarkingColor;
            stringAttributes.Font = UIFonts.UIFont (EFontStyle.SmallBodyStyle);;

            new NSAttributedString (number.ToString (),
				stringAttributes).DrawAtPoint (PointConverter.CGPoint (pt1));
        }

        private void DrawLine (DYMOPoint pt1, DYMOPoint pt2)
        {
            // Each line gets a new one-point path, stroked in the current MarkingColor.
            var path = new NSBezierPath () { LineWidth = 1f };
            MarkingColor.SetStroke ();
            path.MoveTo (PointConverter.CGPoint (pt1));
            path.LineTo (PointConverter.CGPoint (pt2));
            path.Stroke ();
            path.ClosePath ();
        }

        private void DrawRectangle (DYMORect rect)
        {
            // Fills the NonRulerRect area with BorderBrush by tracing its four corners.
            UIColors.BorderBrush.SetFill ();
            var vertPath = new NSBezierPath ();
            vertPath.MoveTo (new CGPoint (rect.Left, rect.Bottom));
            vertPath.LineTo (new CGPoint (rect.Right, rect.Bottom));
            vertPath.LineTo (new CGPoint (rect.Right, rect.Top));
            vertPath.LineTo (new CGPoint (rect.Left, rect.Top));
            vertPath.LineTo (new CGPoint (rect.Left, rect.Bottom));
            vertPath.ClosePath ();

            vertPath.Fill ();
        }

        protected Resolution Resolution
        {
            get
            {
                // Created once from the screen DPI; Scale is reassigned on every read so that
                // ScaleFactor changes reach the cached instance.
                if (_resolution == null)
                {
                    float dpi = ServiceLocator.Instance.CreateTypeFromInterface<IScreenResolutionFactory> ().ScreenResolution.DPI;
                    _resolution = new Resolution(dpi, ScaleFactor);
                }

                _resolution.Scale = ScaleFactor;
                
                return _resolution;
            }
        }

        public float OverrideDPI
        {
            get { return _overrideDPI; }
            set
            {
                _overrideDPI = value;
                _unitOffset = null;

                NeedsDisplay = true;
            }
        }

        protected DYMORect NonRulerRect
        {
            get
            {
                // Horizontal: a rectangle sized by OffsetPoint. Vertical: full width, from y =
                // OffsetPoint.Y up to the frame height.
                if (Orientation == EOrientation.Horizontal)
                    return new DYMORect (new DYMOSize (OffsetPoint.X, OffsetPoint.Y));
                
                DYMOPoint pt = new DYMOPoint (0, OffsetPoint.Y);
                DYMOSize size = new DYMOSize ((float)Frame.Size.Width, (float)(Frame.Size.Height - OffsetPoint.Y));
                return new DYMORect (pt, size);
            }
        }

        DYMOPoint StartOffset { get; set; }

        protected DYMOPoint UnitOffset
        {
            get
            {
                if (_unitOffset == null)
                {
                    // The base direction is rightward for horizontal rulers and toward negative y
                    // for vertical ones.
                    if (Orientation == EOrientation.Horizontal)
                        _unitOffset = new DYMOPoint (1, 0);
                    else
                        _unitOffset = new DYMOPoint (0, -1);

                    // A positive OverrideDPI replaces the screen resolution with one built from
                    // that DPI alone.
                    IResolution resToUse = OverrideDPI > 0f ?
                        new Resolution(OverrideDPI) : Resolution;

                    _unitOffset = MacResolutionHelper.ToVirtualPointFromInch (_unitOffset, resToUse);

                    // Metric turns one inch into one centimeter; for example, a 96-point inch
                    // becomes about 37.8 points.
                    if (Units == EMeasurementType.Metric)
                        _unitOffset *= MetricOffset;
                    
                    _unitOffset *= ScaleFactor;
                }
                return _unitOffset;
            }
            set { _unitOffset = value; }
        }

        protected float RulerLengthVP
        {
            get
            {
                float length = 0f;
                // Horizontal rulers measure from OffsetPoint.X to the right edge; vertical ones
                // measure from OffsetPoint.Y down to zero.
                if (Orientation == EOrientation.Horizontal)
                    length = (float)Frame.Width - OffsetPoint.X;
                else
                    length = OffsetPoint.Y;
                
                return length;
            }
        }

        // the text offset for the start point
        protected DYMOPoint TextOffset
        {
            get
            {
                // Fixed label offsets from each tick, never cleared: right and up for horizontal
                // rulers, left and down for vertical ones.
                if (_textOffset == null)
                {
                    if (Orientation == EOrientation.Horizontal)
                        _textOffset = new DYMOPoint (5, 7);
                    else
                        _textOffset = new DYMOPoint (-18, -15);
                }
                
                return _textOffset;
            }
        }
        
        protected DYMOPoint FullOffset
        {
            get
            {
                if (_fullOffset == null)
                {
                    if (Orientation == EOrientation.Horizontal)
                        _fullOffset = new DYMOPoint (0, (float)Frame.Height);
                    else
                        _fullOffset = new DYMOPoint (-(float)Frame.Width, 0);
                    
                    // The half and quarter vectors are derived only here, so they hold values only
                    // after FullOffset has been read once.
                    HalfOffset = FullOffset * 0.5f;
                    QuarterOffset = FullOffset * 0.25f;
                }
                return _fullOffset;
            }
            set { _fullOffset = value; }
        }

        private DYMOPoint HalfOffset {get; set;}

        private DYMOPoint QuarterOffset {get; set;}

    }
}
