/*
 * Shows arbitrary content in a borderless popup-level window placed against a control. The window
 * can show an optional triangle arrow and can wrap its lifetime in an undo transaction. The window
 * is padded on every side around a rounded background view. Callers add their views into that
 * background view, and the arrow is drawn in the padding. The required call order is the
 * constructor, then SetViewController, since that builds the views that AddSubView, SetWindowSize
 * and the arrow need, then ShowWindow. The window closes itself when it stops being key, which
 * raises OnResignPopOver and ends any transaction.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// The padding of 11 on every side holds the arrow. The arrow is 15 by 11, and a horizontal
    /// arrow swaps these to 11 by 15.
    /// </summary>
    public class DYMOPopOver
    {
        #region private fields

        PopOverWindow window;

        NSWindowController windowController;

        TriangleView arrowView;

        NSView backgroundSubView;

        NSView mainSubView;

        float viewWidth;
        float viewHeight;

        float arrowWidth = 15;
        float arrowHeight = 11;
        float padding = 11;
        /// <summary>
        /// Resolved lazily through the UndoService property and cached after the first lookup.
        /// </summary>
        private IUndoService _undoService = null;
        #endregion

        #region Public properties

        /// <summary>
        /// Set true by ShowWindow and false by CloseWindow; nothing else updates it.
        /// </summary>
        public bool Showing { get; set; }

        /// <summary>
        /// When true, the whole time the popover is shown runs inside one undo transaction, started
        /// on show and committed on close.
        /// </summary>
        public bool EnableServiceTransactions { get; set; }

        public bool IgnoreArrow { get; set; }
        #endregion

        #region Events

        public event EventHandler OnResignPopOver;

        #endregion

        #region constructor

        public DYMOPopOver(float width, float height, bool enableServiceTrans, bool ignoreArrow = false)
        {
            EnableServiceTransactions = enableServiceTrans;
            IgnoreArrow = ignoreArrow;
            InitializeWindow(width, height);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Initializes the window.
        /// </summary>
        private void InitializeWindow(float width, float height)
        {
            viewWidth = width;
            viewHeight = height;

            // Example: content of 200 by 100 gives a 222 by 122 window. The Titled style passed
            // here is replaced by Borderless just after.
            window = new PopOverWindow(new CGRect(0, 0, width + (padding * 2), height + (padding * 2)), NSWindowStyle.Titled, NSBackingStore.Buffered, false);
            window.BackgroundColor = UIColors.Transparent;
            window.StyleMask = NSWindowStyle.Borderless;
            // Popup level keeps the window above normal windows.
            window.Level = NSWindowLevel.Popup;
            windowController = new NSWindowController(window);

            // Clicking elsewhere takes key status away, so the popover closes itself, as in light
            // dismiss.
            window.DidResignKey += WindowDidResignKey;
        }

        private void WindowDidResignKey(object sender, EventArgs e)
        {
            // Raised before CloseWindow, so handlers still see Showing as true and an open
            // transaction.
            OnResignPopOver?.Invoke(this, EventArgs.Empty);
            CloseWindow();
        }

        #endregion //private methods

        #region public methods
        /// <summary>
        /// Sets the size of the window.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public void SetWindowSize(float width, float height)
        {
            // Requires SetViewController to have run, since both subviews are created there. The
            // stored size is updated for later arrow placement, but an arrow that already exists
            // is not moved.
            CGSize fullSize = new CGSize(width + (padding * 2), height + (padding * 2));

            mainSubView.SetFrameSize(new CGSize(fullSize.Width, fullSize.Height));
            backgroundSubView.SetFrameSize(new CGSize(width, height));

            window.SetContentSize(new CGSize(width + (padding * 2), height + (padding * 2)));
            viewWidth = width;
            viewHeight = height;
        }

        public void SetViewController(NSViewController vc)
        {
            CGSize fullSize = new CGSize(viewWidth + (padding * 2), viewHeight + (padding * 2));

            // The controller's view is replaced by a transparent full-size view, and the visible
            // background is inset by padding. The padding border stays clear except for the arrow.
            windowController.ContentViewController = vc;

            mainSubView = new NSView(new CGRect(0, 0, fullSize.Width, fullSize.Height));
            mainSubView.WantsLayer = true;
            mainSubView.Layer.BackgroundColor = UIColors.Transparent.CGColor;
            vc.View = mainSubView;

            // With the default padding and 200 by 100 content, the background occupies x 11 to 211
            // and y 11 to 111 inside the 222 by 122 window.
            backgroundSubView = new NSView(new CGRect(padding, padding, viewWidth, viewHeight));
            backgroundSubView.WantsLayer = true;
            backgroundSubView.Layer.BackgroundColor = UIColors.UIMain.CGColor;
            backgroundSubView.Layer.CornerRadius = 3;

            mainSubView.AddSubview(backgroundSubView);
        }

        public void AddSubView(NSView view)
        {
            // Added views are positioned relative to the background, not the padded window.
            backgroundSubView.AddSubview(view);
        }

        public void ShowWindow(NSView controlRelative, EPopOverPlacement placement, float offsetY = 0, float offsetX = 0)
        {
            // Key status is requested first so that a later loss of key status can close the
            // popover through DidResignKey. PopOverWindow allows this despite being borderless.
            window.MakeKeyWindow();

            SetWindowPosition(controlRelative, placement, offsetY, offsetX);

            Showing = true;

            if (EnableServiceTransactions)
            {
                // Started before the window appears, so edits made in the popover are captured in
                // the transaction.
                StartTransaction();
            }

            windowController.ShowWindow(window);
        }

        public void CloseWindow()
        {
            // Commits the transaction if one is open, so closing through loss of key status also
            // keeps the edits.
            Showing = false;

            if (EnableServiceTransactions)
            {
                EndTransaction();
            }

            windowController.Window.Close();
        }
        #endregion

        #region Private methods

        private void SetWindowPosition(NSView control, EPopOverPlacement placement, float offsetY, float offsetX)
        {
            // Converting to view null gives the control's position in its window's coordinates.
            // Adding the window's frame origin below turns it into screen coordinates for
            // SetFrameOrigin.
            CGPoint location = control.ConvertPointToView(control.Bounds.Location, null);
            CGPoint position = new CGPoint(location.X, location.Y);

            // Falls back to the main window when the control is not in a window.
            NSWindow relativeWin = control.Window != null ? control.Window : AppDelegate.MainWindow;

            switch (placement)
            {
                case EPopOverPlacement.BottomLeft:
                    {
                        position.X += (relativeWin.Frame.X - padding);
                        // AppKit's y axis points up, so subtracting the popover height places its
                        // top at the control's origin. X is moved left by padding so the
                        // background, rather than the transparent margin, lines up with the
                        // control.
                        position.Y += (relativeWin.Frame.Y - window.Frame.Height);
                    }
                    break;
                case EPopOverPlacement.BottomRight:
                    {
                        // Right-aligns the window with the control by moving it left by the width
                        // difference, then adjusts by padding.
                        float difWidth = (float)(window.Frame.Width - control.Frame.Width);

                        position.X += ((relativeWin.Frame.X + padding) - difWidth);
                        position.Y += (relativeWin.Frame.Y - window.Frame.Height);
                    }
                    break;
                case EPopOverPlacement.BottomCentered:
                    {
                        position.X += (relativeWin.Frame.X + (padding / 2));
                        position.Y += (relativeWin.Frame.Y - window.Frame.Height);
                    }
                    break;
                case EPopOverPlacement.AboveCentered:
                    {
                        position.X += (relativeWin.Frame.X + (padding / 2));
                        position.Y += (relativeWin.Frame.Y + control.Frame.Height);
                    }
                    break;
                case EPopOverPlacement.RightCentered:
                    {
                        position.X += (relativeWin.Frame.X + control.Frame.Width);
                        // Vertically centres the popover on the control and puts it to the
                        // control's right.
                        position.Y += (relativeWin.Frame.Y - (window.Frame.Height / 2) + (control.Frame.Height / 2));
                    }
                    break;
                default:
                    break;
            }

            if (!IgnoreArrow)
            {
                // Requires mainSubView, so SetViewController must have run unless IgnoreArrow is
                // set.
                SetArrowPosition(placement);
            }

            // Caller offsets are applied last, on top of the placement.
            position.Y += offsetY;
            position.X += offsetX;

            window.SetFrameOrigin(position);
        }

        /// <summary>
        /// Sets the arrow position.
        /// </summary>
        private void SetArrowPosition(EPopOverPlacement popOverPlacement)
        {
            EArrowOrientation arrowOrientation = EArrowOrientation.VerticalUp;
            float arrowPositionX = 0;
            float arrowPositionY = 0;
            // For the left and right bottom placements, the arrow is kept 40 points in from the
            // background edge.
            float marginFromTheEdge = 40;

            switch (popOverPlacement)
            {
                case EPopOverPlacement.BottomCentered:
                    {
                        // Example: with content 200 wide and 100 high, x = 100 - 7.5 + 11 = 103.5
                        // and y = 111. That puts the upward arrow in the top padding band, from
                        // 111 to 122.
                        arrowPositionX = (viewWidth / 2) - (arrowWidth / 2) + padding;
                        arrowPositionY = viewHeight + padding;
                        arrowOrientation = EArrowOrientation.VerticalUp;
                    }
                    break;
                case EPopOverPlacement.BottomLeft:
                    {
                        arrowPositionX = marginFromTheEdge + padding;
                        arrowPositionY = viewHeight + padding;
                        arrowOrientation = EArrowOrientation.VerticalUp;
                    }
                    break;
                case EPopOverPlacement.BottomRight:
                    {
                        arrowPositionX = viewWidth - arrowWidth - marginFromTheEdge - padding;
                        arrowPositionY = viewHeight + padding;
                        arrowOrientation = EArrowOrientation.VerticalUp;
                    }
                    break;
                case EPopOverPlacement.AboveCentered:
                    {
                        arrowPositionX = (viewWidth / 2) - (arrowWidth / 2) ;
                        // Downward arrow sits at the bottom of the window for a popover shown
                        // above the control.
                        arrowPositionY = 1;
                        arrowOrientation = EArrowOrientation.VerticalDown;
                    }
                    break;
                case EPopOverPlacement.RightCentered:
                    {
                        // Left-pointing arrow at the left edge for a popover shown to the right of
                        // the control.
                        arrowPositionX = 1;
                        arrowPositionY = (viewHeight / 2) + (arrowHeight / 2);
                        arrowOrientation = EArrowOrientation.HorizontalLeft;
                    }
                    break;
                default:
                    break;
            }

            // Only the first call creates the arrow. Later calls, even with another placement,
            // leave the existing arrow unchanged.
            if (arrowView == null)
            {
                arrowView = new TriangleView(new CGRect(arrowPositionX, arrowPositionY, arrowWidth, arrowHeight), arrowOrientation);
                mainSubView.AddSubview(arrowView);
            }
        }
        #endregion Private methods

        #region protected methods
        /// <summary>
        /// Starts the transaction.
        /// </summary>
        protected void StartTransaction()
        {
            // Any transaction still in progress is rolled back before a new one is created, so at
            // most one is open.
            if (Transaction != null && Transaction.State == ETransactionState.InProgress)
            {
                Transaction.Rollback();
            }
            // The meaning of the true argument is defined by the undo service.
            Transaction = UndoService.CreateTransaction(true);
        }

        /// <summary>
        /// Ends the transaction.
        /// </summary>
        protected void EndTransaction()
        {
            // A transaction that is missing or no longer in progress is left as it is.
            if (Transaction != null && Transaction.State == ETransactionState.InProgress)
            {
                Transaction.Commit();
                Transaction.Dispose();
                Transaction = null;
            }
        }
        #endregion

        #region Protected properties

        /// <summary>
        /// Gets or sets the MVVMtransaction used for undo
        /// </summary>
        /// <value>The MVVM transaction.</value>
        protected ITransaction Transaction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the undo service.
        /// </summary>
        /// <value>The undo service.</value>
        IUndoService UndoService => _undoService ?? (_undoService = ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value);
        #endregion
    }

    /// <summary>
    /// Borderless windows cannot become key in AppKit by default. This override lets the popover
    /// take keyboard input and receive the DidResignKey event that closes it.
    /// </summary>
    public class PopOverWindow : NSWindow
    {
        public PopOverWindow(CGRect frame, NSWindowStyle style, NSBackingStore backStore, bool defer)
            : base(frame, style, backStore, defer)
        {

        }

        public override bool CanBecomeKeyWindow
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Filled triangle in the popover background colour, pointing in ArrowOrientation within its
    /// own frame.
    /// </summary>
    public class TriangleView : NSControl
    {
        public EArrowOrientation ArrowOrientation { get; set; }

        public TriangleView(CGRect rec, EArrowOrientation orientation) : base(rec)
        {
            ArrowOrientation = orientation;

            if (orientation == EArrowOrientation.HorizontalLeft || orientation == EArrowOrientation.HorizontalRight)
            {
                // Horizontal arrows swap width and height, so the 15-wide base runs vertically.
                // For example, 15 by 11 becomes 11 by 15.
                SetFrameSize(new CGSize(rec.Height, rec.Width));
            }
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // With None, GetPoints would return null, so drawing is skipped.
            if (ArrowOrientation != EArrowOrientation.None)
            {
                List<CGPoint> points = GetPoints();
                NSBezierPath path = new NSBezierPath();

                // Exactly three points, one for each corner of the triangle, in view coordinates
                // whose origin is at the bottom left.
                path.MoveTo(points[0]);
                path.LineTo(points[1]);
                path.LineTo(points[2]);
                path.ClosePath();

                UIColors.UIMain.Set();
                path.Fill();
            }
            base.DrawRect(dirtyRect);
        }

        List<CGPoint> GetPoints()
        {
            List<CGPoint> points = null;

            switch (ArrowOrientation)
            {
                case EArrowOrientation.VerticalUp:
                    // Base along the bottom edge, tip at the top centre.
                    points = new List<CGPoint> { new CGPoint(0, 0), new CGPoint(Frame.Width / 2, Frame.Height), new CGPoint(Frame.Width, 0) };
                    break;
                case EArrowOrientation.VerticalDown:
                    points = new List<CGPoint>();
                    points.Add(new CGPoint(0, Frame.Height));
                    points.Add(new CGPoint(Frame.Width / 2, 0));
                    points.Add(new CGPoint(Frame.Width, Frame.Height));
                    break;
                case EArrowOrientation.HorizontalLeft:
                    points = new List<CGPoint>();
                    // Base along the right edge, tip at the left middle.
                    points.Add(new CGPoint(Frame.Width, 0));
                    points.Add(new CGPoint(0, Frame.Height / 2));
                    points.Add(new CGPoint(Frame.Width, Frame.Height));
                    break;
                case EArrowOrientation.HorizontalRight:
                    points = new List<CGPoint> { new CGPoint(0, 0), new CGPoint(Frame.Width, Frame.Height / 2), new CGPoint(0, Frame.Height) };
                    break;
            }

            // Null for None or an unlisted orientation; DrawRect does not call this method for
            // None.
            return points;
        }
    }
}
