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

		public virtual bool Hidden { get; set; }

		/// <summary>Setting the frame sizes the bounds to it, as in AppKit.</summary>
		public virtual CGRect Frame {
			get => _frame;
			set {
				_frame = value;
				Bounds = new CGRect (Bounds.X, Bounds.Y, value.Width, value.Height);
			}
		}

		public virtual CGRect Bounds { get; set; }

		public NSView Superview { get; private set; }

		public NSView [] Subviews => _subviews.ToArray ();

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
			aView.Superview = this;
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
			Superview?._subviews.Remove (this);
			Superview = null;
		}
	}

	public class NSViewController : NSResponder
	{
		NSView _view;

		public NSViewController () { }

		public NSViewController (NativeHandle handle) : base (handle) { }

		public NSViewController (NSCoder coder) { }

		/// <summary>No nib is shipped: the view is made and its outlets filled when it is first asked for.</summary>
		public NSViewController (string nibNameOrNull, NSBundle nibBundleOrNull) { }

		public virtual string Title { get; set; }

		/// <summary>Loading the view fills the outlets, as the storyboard scene would, then calls ViewDidLoad.</summary>
		public virtual NSView View {
			get {
				if (_view == null) {
					_view = new NSView ();
					Outlets.Fill (this, _view);
					ViewDidLoad ();
				}
				return _view;
			}
			set => _view = value;
		}

		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear () { }
		public virtual void ViewDidAppear () { }
		public virtual void ViewWillDisappear () { }
		public virtual void ViewDidDisappear () { }
	}
}
