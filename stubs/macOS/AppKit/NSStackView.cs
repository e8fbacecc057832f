// Stand-in for the Apple platform's stack view (see stubs/README.md): it keeps its views in order;
// nothing lays out.
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public class NSStackView : NSView
	{
		readonly List<NSView> _views = new List<NSView> ();

		public NSStackView () { }

		public NSStackView (NativeHandle handle) : base (handle) { }

		public NSStackView (NSCoder coder) : base (coder) { }

		public NSStackView (CGRect frameRect) : base (frameRect) { }

		public NSView [] Views => _views.ToArray ();

		public nfloat Spacing { get; set; }

		public NSUserInterfaceLayoutOrientation Orientation { get; set; }

		public NSLayoutAttribute Alignment { get; set; }

		/// <summary>
		/// Gravity is ignored here; AppKit orders the views by gravity area.
		/// </summary>
		public void AddView (NSView view, NSStackViewGravity gravity)
		{
			_views.Add (view);
			AddSubview (view);
		}

		public void AddArrangedSubview (NSView view) => AddView (view, NSStackViewGravity.Center);

		public void RemoveView (NSView view)
		{
			_views.Remove (view);
			view.RemoveFromSuperview ();
		}
	}

	public enum NSStackViewGravity : long
	{
		Top = 1,
		Leading = 1,
		Center = 2,
		Bottom = 3,
		Trailing = 3,
	}

	public enum NSUserInterfaceLayoutOrientation : long
	{
		Horizontal = 0,
		Vertical = 1,
	}
}
