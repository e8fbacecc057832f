// Stand-in for the Apple platform's views and their controllers (see stubs/README.md): they
// keep what is set; nothing draws.
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSResponder : NSObject
	{
		public NSResponder () { }

		public NSResponder (NativeHandle handle) : base (handle) { }

		/// <summary>Sends the action to this responder, else up its views, as the responder chain does.</summary>
		public bool TryToPerformwith (Selector anAction, NSObject anObject)
		{
			// Only superviews are walked, so the chain ends at the top view. In AppKit, the next
			// responder of a controller's view is its controller, and a content view's next
			// responder is its window.
			for (NSResponder responder = this; responder != null; responder = (responder as NSView)?.Superview)
				if (NSApplication.SharedApplication.SendAction (anAction, responder, anObject))
					return true;
			return false;
		}

		public virtual bool AcceptsFirstResponder () => false;
		public virtual bool BecomeFirstResponder () => true;
		public virtual bool ResignFirstResponder () => true;

		/// <summary>
		/// Each of these ignores the event. In AppKit, most of the default handlers pass the event
		/// on to the next responder, and a view's right mouse down shows its menu.
		/// </summary>
		public virtual void MouseDown (NSEvent theEvent) { }
		public virtual void MouseUp (NSEvent theEvent) { }
		public virtual void MouseDragged (NSEvent theEvent) { }
		public virtual void MouseMoved (NSEvent theEvent) { }
		public virtual void MouseEntered (NSEvent theEvent) { }
		public virtual void MouseExited (NSEvent theEvent) { }
		public virtual void RightMouseDown (NSEvent theEvent) { }
		public virtual void KeyDown (NSEvent theEvent) { }
		public virtual void KeyUp (NSEvent theEvent) { }
		public virtual void CursorUpdate (NSEvent theEvent) { }
	}

	public class NSView : NSResponder
	{
		readonly List<NSView> _subviews = new List<NSView> ();
		readonly List<NSGestureRecognizer> _gestureRecognizers = new List<NSGestureRecognizer> ();
		bool _wantsLayer;
		CGRect _frame;
		NSWindow _window;

		public NSView () { }

		public NSView (NativeHandle handle) : base (handle) { }

		/// <summary>
		/// The coder is ignored, so nothing is decoded, unlike AppKit, which reads the view's state
		/// from the archive.
		/// </summary>
		public NSView (NSCoder coder) { }

		public virtual bool Hidden { get; set; }

		/// <summary>Setting the frame sizes the bounds to it, as in AppKit.</summary>
		public virtual CGRect Frame {
			get => _frame;
			set {
				_frame = value;
				Bounds = new CGRect (Bounds.X, Bounds.Y, value.Width, value.Height);
				if (PostsFrameChangedNotifications)
					NSNotificationCenter.DefaultCenter.PostNotificationName (FrameChangedNotification.ToString (), this);
			}
		}

		public virtual CGRect Bounds { get; set; }

		public NSView Superview { get; private set; }

		public NSView [] Subviews {
			get => _subviews.ToArray ();
			set {
				foreach (var view in Subviews)
					view.RemoveFromSuperview ();
				foreach (var view in value)
					AddSubview (view);
			}
		}

		/// <summary>Adds the view just above or below <paramref name="otherView"/> (or at the top or bottom without one).</summary>
		public void AddSubview (NSView aView, NSWindowOrderingMode place, NSView otherView)
		{
			aView.RemoveFromSuperview ();
			int at = otherView == null || !_subviews.Contains (otherView) ? (place == NSWindowOrderingMode.Below ? 0 : _subviews.Count)
				: _subviews.IndexOf (otherView) + (place == NSWindowOrderingMode.Below ? 0 : 1);
			_subviews.Insert (at, aView);
			aView.Moved (this);
		}

		/// <summary>
		/// The view joins or leaves <paramref name="superview"/>: as AppKit does, it is told that it
		/// moved, its tree that it moved to another window if it did, and the controllers of its
		/// tree that their views appear or disappear if that window is shown.
		/// </summary>
		void Moved (NSView superview)
		{
			var window = Window;
			var shown = (superview ?? Superview)?.Window?.IsVisible == true;
			Superview = superview;
			ViewDidMoveToSuperview ();
			if (Window != window)
				TellMovedToWindow ();
			if (shown)
				TellControllers (superview != null);
		}

		/// <summary>Tells the view and its subviews that they moved to another window.</summary>
		internal void TellMovedToWindow ()
		{
			ViewDidMoveToWindow ();
			foreach (var subview in _subviews.ToArray ())
				subview.TellMovedToWindow ();
		}

		/// <summary>The controller whose view this is.</summary>
		internal NSViewController ViewController { get; set; }

		/// <summary>
		/// Tells the controllers of this view's tree, outer ones first, that their views appear in a
		/// shown window or disappear from it, as AppKit tells child controllers too.
		/// </summary>
		internal void TellControllers (bool appear)
		{
			var controllers = new List<NSViewController> ();
			void Collect (NSView view)
			{
				if (view.ViewController != null)
					controllers.Add (view.ViewController);
				foreach (var subview in view._subviews.ToArray ())
					Collect (subview);
			}
			Collect (this);
			foreach (var controller in controllers) {
				if (appear)
					controller.ViewWillAppear ();
				else
					controller.ViewWillDisappear ();
			}
			foreach (var controller in controllers) {
				if (appear)
					controller.ViewDidAppear ();
				else
					controller.ViewDidDisappear ();
			}
		}

		public bool AutoresizesSubviews { get; set; } = true;

		public bool PostsBoundsChangedNotifications { get; set; }

		public bool ClipsToBounds { get; set; }

		public bool NeedsUpdateConstraints { get; set; }

		public NSMenu Menu { get; set; }

		public void InvalidateIntrinsicContentSize () { }

		public NSWindow Window {
			get => _window ?? Superview?.Window;
			internal set => _window = value;
		}

		public bool WantsLayer {
			get => _wantsLayer;
			set {
				_wantsLayer = value;
				if (value && Layer == null)
					Layer = new CALayer ();
			}
		}

		public CALayer Layer { get; set; }

		public void AddSubview (NSView aView)
		{
			aView.RemoveFromSuperview ();
			_subviews.Add (aView);
			aView.Moved (this);
		}

		public void AddGestureRecognizer (NSGestureRecognizer gestureRecognizer)
		{
			_gestureRecognizers.Add (gestureRecognizer);
		}

		public void RemoveGestureRecognizer (NSGestureRecognizer gestureRecognizer)
		{
			_gestureRecognizers.Remove (gestureRecognizer);
		}

		public void RemoveFromSuperview ()
		{
			if (Superview == null)
				return;
			Superview._subviews.Remove (this);
			Moved (null);
		}

		readonly List<NSTrackingArea> _trackingAreas = new List<NSTrackingArea> ();
		readonly List<NSLayoutConstraint> _constraints = new List<NSLayoutConstraint> ();

		public NSView (CGRect frameRect)
		{
			Frame = frameRect;
		}

		public NSTrackingArea [] TrackingAreas () => _trackingAreas.ToArray ();

		public void AddTrackingArea (NSTrackingArea trackingArea) => _trackingAreas.Add (trackingArea);

		public void RemoveTrackingArea (NSTrackingArea trackingArea) => _trackingAreas.Remove (trackingArea);

		public virtual void UpdateTrackingAreas () { }

		public NSLayoutConstraint [] Constraints => _constraints.ToArray ();

		public void AddConstraint (NSLayoutConstraint constraint) => _constraints.Add (constraint);

		public void AddConstraints (NSLayoutConstraint [] constraints) => _constraints.AddRange (constraints);

		public void RemoveConstraint (NSLayoutConstraint constraint) => _constraints.Remove (constraint);

		public void RemoveConstraints (NSLayoutConstraint [] constraints) => _constraints.RemoveAll (c => System.Array.IndexOf (constraints, c) >= 0);

		public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;

		public NSViewResizingMask AutoresizingMask { get; set; }

		public bool PostsFrameChangedNotifications { get; set; }

		public NSViewLayerContentsRedrawPolicy LayerContentsRedrawPolicy { get; set; }

		public virtual NSShadow Shadow { get; set; }

		public string ToolTip { get; set; }

		public string Identifier { get; set; }

		public NSObject AccessibilityValue { get; set; }

		public static NSString BoundsChangedNotification { get; } = new NSString ("NSViewBoundsDidChangeNotification");

		public static NSString FrameChangedNotification { get; } = new NSString ("NSViewFrameDidChangeNotification");

		public virtual NSDraggingSession BeginDraggingSession (NSDraggingItem [] items, NSEvent evnt, INSDraggingSource source) => new NSDraggingSession ();

		public void SetNeedsDisplay () => NeedsDisplay = true;

		public NSLayoutAnchor LeadingAnchor => new NSLayoutAnchor (this, NSLayoutAttribute.Leading);
		public NSLayoutAnchor TrailingAnchor => new NSLayoutAnchor (this, NSLayoutAttribute.Trailing);
		public NSLayoutAnchor TopAnchor => new NSLayoutAnchor (this, NSLayoutAttribute.Top);
		public NSLayoutAnchor BottomAnchor => new NSLayoutAnchor (this, NSLayoutAttribute.Bottom);
		public NSLayoutAnchor WidthAnchor => new NSLayoutAnchor (this, NSLayoutAttribute.Width);
		public NSLayoutAnchor HeightAnchor => new NSLayoutAnchor (this, NSLayoutAttribute.Height);

		public nfloat AlphaValue { get; set; } = 1;

		public bool NeedsDisplay { get; set; }

		public bool NeedsLayout { get; set; }

		public NSAppearance Appearance { get; set; }

		public NSFocusRingType FocusRingType { get; set; }

		public NSUserInterfaceLayoutOrientation UserInterfaceLayoutDirection { get; set; }

		public virtual bool IsFlipped => false;

		public virtual bool MouseDownCanMoveWindow => false;

		public virtual CGSize IntrinsicContentSize => new CGSize (-1, -1);

		public virtual void SetFrameSize (CGSize newSize)
		{
			Frame = new CGRect (Frame.X, Frame.Y, newSize.Width, newSize.Height);
		}

		public virtual void SetFrameOrigin (CGPoint newOrigin)
		{
			Frame = new CGRect (newOrigin.X, newOrigin.Y, Frame.Width, Frame.Height);
		}

		/// <summary>Nothing draws here.</summary>
		public virtual void DrawRect (CGRect dirtyRect) { }

		public void Display () { }

		/// <summary>
		/// Lays out nothing, and added constraints are only stored; AppKit's default layout places
		/// the subviews by their constraints.
		/// </summary>
		public void Layout () { }

		public virtual void UpdateConstraints () { }

		public virtual void ResetCursorRects () { }

		public void AddCursorRect (CGRect aRect, NSCursor cursor) { }

		public virtual void ViewDidMoveToWindow () { }

		public virtual void ViewDidMoveToSuperview () { }

		public virtual bool AcceptsFirstMouse (NSEvent theEvent) => false;

		public bool IsMouseInRect (CGPoint aPoint, CGRect aRect) => aRect.Contains (aPoint);

		/// <summary>The deepest subview under the point (in the superview's coordinates), else this view if the point is inside it.</summary>
		public virtual NSView HitTest (CGPoint aPoint)
		{
			if (Hidden || !Frame.Contains (aPoint))
				return null;
			var local = new CGPoint (aPoint.X - Frame.X, aPoint.Y - Frame.Y);
			for (int i = _subviews.Count - 1; i >= 0; i--) {
				var hit = _subviews [i].HitTest (local);
				if (hit != null)
					return hit;
			}
			return this;
		}

		/// <summary>Converts between views by their frames' origins; no view is flipped or scaled here.</summary>
		public CGPoint ConvertPointFromView (CGPoint aPoint, NSView aView)
		{
			var from = aView?.OriginInWindow () ?? new CGPoint (0, 0);
			var to = OriginInWindow ();
			return new CGPoint (aPoint.X + from.X - to.X, aPoint.Y + from.Y - to.Y);
		}

		public CGPoint ConvertPointToView (CGPoint aPoint, NSView aView)
		{
			if (aView != null)
				return aView.ConvertPointFromView (aPoint, this);
			var origin = OriginInWindow ();
			return new CGPoint (aPoint.X + origin.X, aPoint.Y + origin.Y);
		}

		public CGRect ConvertRectFromView (CGRect aRect, NSView aView)
		{
			var origin = ConvertPointFromView (aRect.Location, aView);
			return new CGRect (origin.X, origin.Y, aRect.Width, aRect.Height);
		}

		public CGRect ConvertRectToView (CGRect aRect, NSView aView)
		{
			var origin = ConvertPointToView (aRect.Location, aView);
			return new CGRect (origin.X, origin.Y, aRect.Width, aRect.Height);
		}

		CGPoint OriginInWindow ()
		{
			nfloat x = 0, y = 0;
			for (var v = this; v != null; v = v.Superview) {
				x += v.Frame.X;
				y += v.Frame.Y;
			}
			return new CGPoint (x, y);
		}
	}

	public class NSViewController : NSResponder
	{
		NSView _view;

		public NSViewController () { }

		public NSViewController (NativeHandle handle) : base (handle) { }

		public NSViewController (NSCoder coder) { }

		readonly string _nibName;

		/// <summary>The view is made and its outlets filled when it is first asked for, from the nib if the app ships it in plain form.</summary>
		public NSViewController (string nibNameOrNull, NSBundle nibBundleOrNull)
		{
			_nibName = nibNameOrNull;
		}

		public virtual string Title { get; set; }

		/// <summary>
		/// Loading the view fills the outlets, as the storyboard scene would (without one, the nib of
		/// the controller's nib name, else of its class name), then calls ViewDidLoad.
		/// </summary>
		public virtual NSView View {
			get {
				if (_view == null) {
					_view = new NSView { ViewController = this };
					Outlets.Fill (this, _view, Scene ?? NSBundle.MainBundle.Nib (_nibName ?? NSApplication.RegisteredName (GetType ())));
					if (Scene != null)
						Storyboard.PerformEmbedSegues (this);
					AwakeFromNib ();
					ViewDidLoad ();
				}
				return _view;
			}
			set {
				_view = value;
				if (value != null)
					value.ViewController = this;
			}
		}

		public bool ViewLoaded => _view != null;

		public NSStoryboard Storyboard { get; internal set; }

		/// <summary>The storyboard scene the controller was made from, if its storyboard ships.</summary>
		internal System.Xml.Linq.XElement Scene { get; set; }

		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear () { }
		public virtual void ViewDidAppear () { }
		public virtual void ViewWillDisappear () { }
		public virtual void ViewDidDisappear () { }

		readonly List<NSViewController> _childViewControllers = new List<NSViewController> ();

		public NSViewController ParentViewController { get; private set; }

		public NSViewController [] ChildViewControllers => _childViewControllers.ToArray ();

		public virtual void AddChildViewController (NSViewController childViewController)
		{
			childViewController.ParentViewController = this;
			_childViewControllers.Add (childViewController);
		}

		public void RemoveFromParentViewController ()
		{
			ParentViewController?._childViewControllers.Remove (this);
			ParentViewController = null;
		}

		public NSObject RepresentedObject { get; set; }

		public string Identifier { get; set; }

		public CGSize PreferredContentSize { get; set; }

		public virtual void PrepareForSegue (NSStoryboardSegue segue, NSObject sender) { }

		public virtual bool ShouldPerformSegue (string identifier, NSObject sender) => true;

		/// <summary>
		/// Closes the window that holds the view, whereas AppKit's dismissController: dismisses a
		/// controller that was presented as a sheet, modally or in a popover.
		/// </summary>
		public void DismissController (NSObject sender) => View.Window?.Close ();
	}
}
