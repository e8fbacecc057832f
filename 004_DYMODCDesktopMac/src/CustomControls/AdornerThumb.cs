/*
 * Draws and drives one of eight resize handles around a crop rectangle that lies on a target
 * frame. The handle keeps the crop rectangle in its superview's coordinates, clipped to the target
 * frame, and centers its own 8-point square on the corner or edge midpoint named by its location.
 * Dragging turns mouse movement into per-edge deltas and rejects moves that would leave the target
 * frame or shrink the rectangle to 8 points or less. Accepted moves raise RequestCroppedRectChange
 * with the proposed rectangle relative to the target frame. The handle never moves itself; its
 * frame changes only through SetCroppedRect or SetTargetFrame.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.Controls.AllPlatforms.LabelEditing;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class AdornerThumb : NSBox
    {
        /// <summary>
        /// Carries the proposed crop rectangle with its origin relative to the target frame, the
        /// same convention SetCroppedRect accepts.
        /// </summary>
        public event EventHandler<CGRect> RequestCroppedRectChange = null;

        public const float THUMB_SIZE = 8;
        /// <summary>
        /// Which corner or edge this handle sits on; it selects the frame, the drag mapping and the
        /// drawn shape. The handle and coder constructors leave it at the enum's default value.
        /// </summary>
        private readonly EThumbLocation _location;
        /// <summary>
        /// Both rectangles are in superview coordinates and start empty, so a handle placed before
        /// SetCroppedRect is an 8 by 8 square centered on the origin.
        /// </summary>
        private CGRect _targetFrame = CGRect.Empty;
        private CGRect _croppedRect = CGRect.Empty;
        /// <summary>
        /// Superview position of the previous mouse event; each drag delta is measured from it.
        /// </summary>
        private CGPoint _lastDragLocation = CGPoint.Empty;

        public AdornerThumb(NativeHandle handle)
            : base(handle) 
        {
            Initialize();
        }
        //Coder
        [Export("initWithCoder:")]
        public AdornerThumb(NSCoder coder)
            : base(coder) 
        {
            Initialize();
        }

        /// <summary>
        /// The frame is computed before Initialize because Initialize sizes the drawn image from
        /// the current frame. With the crop rectangle still empty, the result is an 8 by 8 square
        /// at (-4, -4).
        /// </summary>
        public AdornerThumb(CGRect targetFrame, EThumbLocation location)
        {
            this._targetFrame = targetFrame;
            this._location = location;

            this.Frame = GetFrame();
            Initialize();
        }      
        
         public AdornerThumb(CGRect frame)
        {
             this.Frame = frame;
            Initialize();
        }

        /// <summary>
        /// Turns the box into a plain custom view with no title, border or margins. Its only
        /// content is an image that DrawCorner draws at the frame's current size.
        /// </summary>
        private void Initialize()
        {
            this.BoxType = NSBoxType.NSBoxCustom;
            this.TitlePosition = NSTitlePosition.NoTitle;
            this.BorderType = NSBorderType.NoBorder;
            this.BorderColor = UIColors.Disabled;
            this.ContentViewMargins = new CGSize(0, 0);
            this.BorderWidth = 2;
            this.PostsFrameChangedNotifications = true;
            
            var img = NSImage.ImageWithSize(this.Frame.Size, IsFlipped, new NSCustomImageRepDrawingHandler(DrawCorner)); 

            var imageView = new NSImageView(this.Frame);
            imageView.Image = img;
            this.ContentView = imageView;
        }
        
        /// <summary>
        /// Takes a rectangle relative to the target frame, shifts it into superview coordinates,
        /// clips it to the target frame and repositions the handle. For example, a target of (30,
        /// 40, 200, 100) and a value of (10, 20, 100, 50) give (40, 60, 100, 50), and a top-left
        /// handle frame of (36, 56, 8, 8).
        /// </summary>
        public void SetCroppedRect(CGRect value)
        {
            value.Location = new CGPoint(value.Left + _targetFrame.Left, value.Top + _targetFrame.Top);
            value.Intersect(_targetFrame);
            _croppedRect = value;
            this.Frame = GetFrame();
        }

        /// <summary>
        /// Returning true lets a click in an inactive window start a drag at once, instead of only
        /// activating the window.
        /// </summary>
        public override bool AcceptsFirstMouse(NSEvent theEvent)
        {
            return true;
        }

        public int ZIndex => int.MaxValue;

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            
            // Passing null converts from window coordinates; using the superview's space keeps the
            // deltas in the same coordinates as the crop rectangle.
            _lastDragLocation = this.Superview.ConvertPointFromView(theEvent.LocationInWindow, null);
        }

        /// <summary>
        /// Each event proposes a rectangle from the stored crop rectangle plus this event's delta
        /// alone. The crop rectangle is not changed here, so successive drags add up only if the
        /// listener feeds each result back through SetCroppedRect.
        /// </summary>
        public override void MouseDragged(NSEvent theEvent)
        {
            base.MouseDragged(theEvent);
            CGPoint location = this.Superview.ConvertPointFromView(theEvent.LocationInWindow, null);
            NFloat deltaX = location.X - _lastDragLocation.X;
            NFloat deltaY = location.Y - _lastDragLocation.Y;
            
            (NFloat deltaLeft, NFloat deltaTop, NFloat deltaRight, NFloat deltaBottom) = ConvertToRectangleDelta(deltaX, deltaY);

            if (CanApplyDelta(deltaLeft, deltaTop, deltaRight, deltaBottom))
            {
                CGRect newCroppedRect = ApplyDelta(deltaLeft, deltaTop, deltaRight, deltaBottom);

                // Convert location to be relative to the TargetFrame
                newCroppedRect.Location = new CGPoint(newCroppedRect.Left - _targetFrame.Left, newCroppedRect.Top - _targetFrame.Top);
                
                RequestCroppedRectChange?.Invoke(this, newCroppedRect);
            }

            // The last location advances even when a move is rejected, so motion that would cross
            // a limit is dropped rather than replayed on the next event.
            _lastDragLocation = location;
        }
        
        /// <summary>
        /// Replaces every tracking area with a single one covering the current bounds, so enter and
        /// exit follow the handle's size. The list copy is taken before removal starts.
        /// </summary>
        public override void UpdateTrackingAreas()
        {
            foreach (var existingArea in TrackingAreas().ToList())
            {
                RemoveTrackingArea(existingArea);
            }
            
            var area = new NSTrackingArea(this.Bounds,
                NSTrackingAreaOptions.MouseMoved | 
                NSTrackingAreaOptions.MouseEnteredAndExited | 
                NSTrackingAreaOptions.ActiveInKeyWindow | 
                NSTrackingAreaOptions.ActiveAlways, 
                owner: this,
                userInfo: null
                );

            AddTrackingArea(area);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            // The pointing-hand cursor shows while the mouse is over the handle, and MouseExited
            // restores the arrow.
            NSCursor.PointingHandCursor.Set();
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            NSCursor.ArrowCursor.Set();
        }

        /// <summary>
        /// Repositions the handle from the stored crop rectangle, which is not clipped again to the
        /// new target frame.
        /// </summary>
        public void SetTargetFrame(CGRect targetFrame)
        {
            _targetFrame = targetFrame;            
            this.Frame = GetFrame();
        }

        /// <summary>
        /// Centers the 8-point square on the chosen point: corners use two edges of the crop
        /// rectangle, and middle handles use its horizontal or vertical midpoint. For a crop of
        /// (40, 60, 100, 50), the Right handle sits at (136, 81, 8, 8).
        /// </summary>
        private CGRect GetFrame()
        {
            switch (_location)
            {
                case EThumbLocation.TopLeft:
                    return new CGRect(
                        _croppedRect.Left - THUMB_SIZE / 2,
                        _croppedRect.Top - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.Top:
                    return new CGRect(
                        _croppedRect.GetMidX() - THUMB_SIZE / 2,
                        _croppedRect.Top - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.TopRight:
                    return new CGRect(
                        _croppedRect.Right - THUMB_SIZE / 2,
                        _croppedRect.Top - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.BottomLeft:
                    return new CGRect(
                        _croppedRect.Left - THUMB_SIZE / 2,
                        _croppedRect.Bottom - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.Bottom:
                    return new CGRect(
                        _croppedRect.GetMidX() - THUMB_SIZE / 2,
                        _croppedRect.Bottom - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.BottomRight:
                    return new CGRect(
                        _croppedRect.Right - THUMB_SIZE / 2,
                        _croppedRect.Bottom - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.Left:
                    return new CGRect(
                        _croppedRect.Left - THUMB_SIZE / 2,
                        _croppedRect.GetMidY() - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                case EThumbLocation.Right:
                    return new CGRect(
                        _croppedRect.Right - THUMB_SIZE / 2,
                        _croppedRect.GetMidY() - THUMB_SIZE / 2,
                        THUMB_SIZE,
                        THUMB_SIZE);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Routes mouse movement to the edges this handle controls: horizontal movement goes to the
        /// left or right edge and vertical movement to the top or bottom, while middle handles
        /// ignore the other axis. A TopRight drag of (5, -3) yields (0, -3, 5, 0).
        /// </summary>
        private (NFloat deltaLeft, NFloat deltaTop, NFloat deltaRight, NFloat deltaBottom) ConvertToRectangleDelta(NFloat deltaX, NFloat deltaY)
        {
            switch (_location)
            {
                case EThumbLocation.TopLeft:
                    return (deltaX, deltaY, 0, 0);

                case EThumbLocation.Top:
                    return (0, deltaY, 0, 0);

                case EThumbLocation.TopRight:
                    return (0, deltaY, deltaX, 0);

                case EThumbLocation.BottomLeft:
                    return (deltaX, 0, 0, deltaY);

                case EThumbLocation.Bottom:
                    return (0, 0, 0, deltaY);

                case EThumbLocation.BottomRight:
                    return (0, 0, deltaX, deltaY);

                case EThumbLocation.Left:
                    return (deltaX, 0, 0, 0);

                case EThumbLocation.Right:
                    return (0, 0, deltaX, 0);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Rejects a move if any edge would pass outside the target frame, or if the resulting
        /// width or height would be 8 points or less. For example, a 12-point-wide rectangle
        /// dragged 5 points right by its Left handle would be 7 wide and is refused.
        /// </summary>
        private bool CanApplyDelta(NFloat deltaLeft, NFloat deltaTop, NFloat deltaRight, NFloat deltaBottom)
        {
            if (_croppedRect.Left + deltaLeft < _targetFrame.Left ||
                _croppedRect.Right + deltaRight > _targetFrame.Right ||
                _croppedRect.Top + deltaTop < _targetFrame.Top ||
                _croppedRect.Bottom + deltaBottom > _targetFrame.Bottom)
            {
                return false;
            }
            
            // Don't allow the user to create a tiny image cropped rect. It can also cause a divide by zero error in the container.
            bool wouldBeTooSmall = (_croppedRect.Right + deltaRight - (_croppedRect.Left + deltaLeft)) <= THUMB_SIZE ||
                                    _croppedRect.Bottom + deltaBottom - (_croppedRect.Top + deltaTop) <= THUMB_SIZE;
            if (wouldBeTooSmall)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Moves the left and top edges by their deltas and adjusts the size so the right and
        /// bottom edges move by theirs. A crop of (40, 60, 100, 50) with deltas (0, -3, 5, 0)
        /// becomes (40, 57, 105, 53).
        /// </summary>
        private CGRect ApplyDelta(NFloat deltaLeft, NFloat deltaTop, NFloat deltaRight, NFloat deltaBottom)
        {
            return new CGRect(_croppedRect.Left + deltaLeft,
                _croppedRect.Top + deltaTop,
                _croppedRect.Width - deltaLeft + deltaRight,
                _croppedRect.Height - deltaTop + deltaBottom);
        }

        /// <summary>
        /// Fills a polygon in the image's own coordinates that marks which side the handle belongs
        /// to: corners get an L along two sides, and edge handles get a bar along one side. The
        /// offsets of 1 around the midpoint make each bar 3 points thick on an 8-point handle, 4 -
        /// 1 on one side and 8 - (4 + 1) on the other. An unknown location draws nothing and
        /// returns false.
        /// </summary>
        private bool DrawCorner(CGRect size)
        {
            UIColors.Disabled.SetFill();
            UIColors.Disabled.SetStroke();

            NSBezierPath path = new NSBezierPath();
            switch (_location)
            {
               case EThumbLocation.TopLeft:
                    // For an 8-point handle this traces (0, 8), (0, 0), (8, 0), (8, 3), (3, 3),
                    // (3, 8), an L along the x = 0 and y = 0 sides.
                    path.MoveTo(new CGPoint(0, size.Height));
                    path.LineTo(new CGPoint(0, 0));
                    path.LineTo(new CGPoint(size.Width, 0));
                    NFloat topLeftMidY = size.GetMidY() - 1;
                    path.LineTo(new CGPoint(size.Width, topLeftMidY));
                    NFloat topLeftMidX = size.GetMidX() - 1;
                    path.LineTo(new CGPoint(topLeftMidX, topLeftMidY));
                    path.LineTo(new CGPoint(topLeftMidX, size.Height));
                    break;

                case EThumbLocation.Top:
                    NFloat topMidY = size.GetMidY() - 1;
                    path.MoveTo(new CGPoint(0, topMidY));
                    path.LineTo(new CGPoint(0, 0));
                    path.LineTo(new CGPoint(size.Width, 0));
                    path.LineTo(new CGPoint(size.Width, topMidY));
                    break;

                case EThumbLocation.TopRight:
                    NFloat topRightMidY = size.GetMidY() - 1;
                    path.MoveTo(new CGPoint(0, topRightMidY));
                    path.LineTo(new CGPoint(0, 0));
                    path.LineTo(new CGPoint(size.Width, 0));
                    path.LineTo(new CGPoint(size.Width, size.Height));
                    NFloat topRightMidX = size.GetMidX() + 1;
                    path.LineTo(new CGPoint(topRightMidX, size.Height));
                    path.LineTo(new CGPoint(topRightMidX, topRightMidY));
                    break;

                case EThumbLocation.BottomLeft:
                    path.MoveTo(new CGPoint(0, size.Height));
                    path.LineTo(new CGPoint(0, 0));
                    NFloat bottomLeftMidX = size.GetMidX() - 1;
                    path.LineTo(new CGPoint(bottomLeftMidX, 0));
                    NFloat bottomLeftMidY = size.GetMidY() + 1;
                    path.LineTo(new CGPoint(bottomLeftMidX, bottomLeftMidY));
                    path.LineTo(new CGPoint(size.Width, bottomLeftMidY));
                    path.LineTo(new CGPoint(size.Width, size.Height));
                    break;

                case EThumbLocation.Bottom:
                    path.MoveTo(new CGPoint(0, size.Height));
                    NFloat bottomMidY = size.GetMidY() + 1;
                    path.LineTo(new CGPoint(0, bottomMidY));
                    path.LineTo(new CGPoint(size.Width, bottomMidY));
                    path.LineTo(new CGPoint(size.Width, size.Height));
                    break;

                case EThumbLocation.BottomRight:
                    path.MoveTo(new CGPoint(0, size.Height));
                    NFloat bottomRightMidY = size.GetMidY() + 1;
                    path.LineTo(new CGPoint(0, bottomRightMidY));
                    NFloat bottomRightMidX = size.GetMidX() + 1;
                    path.LineTo(new CGPoint(bottomRightMidX, bottomRightMidY));
                    path.LineTo(new CGPoint(bottomRightMidX, 0));
                    path.LineTo(new CGPoint(size.Width, 0));
                    path.LineTo(new CGPoint(size.Width, size.Height));
                    break;

                case EThumbLocation.Left:
                    path.MoveTo(new CGPoint(0, size.Height));
                    path.LineTo(new CGPoint(0, 0));
                    NFloat leftMidX = size.GetMidX() - 1;
                    path.LineTo(new CGPoint(leftMidX, 0));
                    path.LineTo(new CGPoint(leftMidX, size.Height));
                    break;

                case EThumbLocation.Right:
                    NFloat rightMidX = size.GetMidX() + 1;
                    path.MoveTo(new CGPoint(rightMidX, size.Height));
                    path.LineTo(new CGPoint(rightMidX, 0));
                    path.LineTo(new CGPoint(size.Width, 0));
                    path.LineTo(new CGPoint(size.Width, size.Height));
                    break;

                default:
                    return false;
            }

            // Stroke and fill share one color, so the outline cannot be told apart from the filled
            // interior.
            path.ClosePath();
            path.Stroke();
            path.Fill();

            return true;
        }

    }
}
