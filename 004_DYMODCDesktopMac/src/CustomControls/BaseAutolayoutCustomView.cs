/*
 * Base view that loads its content from a nib on every construction path, passing itself as the
 * owner. The first top-level NSView becomes RootView, which is pinned to all four edges with
 * zero-offset Auto Layout constraints so it always fills this view.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	public abstract class BaseAutolayoutCustomView : NSView
	{
		public BaseAutolayoutCustomView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public BaseAutolayoutCustomView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		[Export("initWithFrame:")]
		public BaseAutolayoutCustomView(CGRect frameRect) : base (frameRect)
		{
			Initialize();
		}

		/// <summary>
		/// This is read from the base constructor before a subclass constructor body runs, so
		/// overrides must not depend on fields set there.
		/// </summary>
		protected abstract string NameOfNib { get; }

		public NSView RootView
		{
			get;
			private set;
		}

		private void Initialize()
		{
			NSBundle.MainBundle.LoadNibNamed(NameOfNib, this, out var topLevelObjects);
			RootView = topLevelObjects.OfType<NSView>().FirstOrDefault();
			// A nib with no top-level NSView throws NotSupportedException, and construction fails.
			if (RootView == null)
			{
				throw new NotSupportedException("this class require one root NSView.");
			}
			// This lets the container itself be placed by constraints from its superview instead
			// of its autoresizing mask.
			TranslatesAutoresizingMaskIntoConstraints = false;
			AddSubview(RootView);

			NSLayoutConstraint.ActivateConstraints(new NSLayoutConstraint[] {
				RootView.LeadingAnchor.ConstraintEqualTo(LeadingAnchor, 0),
				RootView.TrailingAnchor.ConstraintEqualTo(TrailingAnchor, 0),
				RootView.TopAnchor.ConstraintEqualTo(TopAnchor, 0),
				RootView.BottomAnchor.ConstraintEqualTo(BottomAnchor, 0),
			});
		}
	}
}
