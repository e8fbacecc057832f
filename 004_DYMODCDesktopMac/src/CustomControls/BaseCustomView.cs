using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	/// <summary>Basic implementation of XIB backed custom cocoa view.</summary>
	public abstract class BaseCustomView : NSView
	{
		/// <summary>Initializes a new instance of the <see cref="BaseCustomView"/> class.</summary>
		public BaseCustomView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		///<summary>Initializes a new instance of the <see cref="BaseCustomView"/> class.</summary>
		[Export("initWithCoder:")]
		public BaseCustomView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		[Export("initWithFrame:")]
		public BaseCustomView(CGRect frameRect) : base(frameRect)
		{
			Initialize();
		}

		/// <summary>Name of the NIB file.</summary>
		protected abstract string NameOfNib { get; }

		/// <summary>The root view defined in the xib file.</summary>
		public NSView RootView
		{
			get;
			private set;
		}

		/// <summary>Handle custom object initialization.</summary>
		private void Initialize()
		{
			// This view is the nib owner, so outlets connect to it.
			NSBundle.MainBundle.LoadNibNamed(NameOfNib, this, out var topLevelObjects);
			RootView = topLevelObjects.OfType<NSView>().FirstOrDefault();
			if (RootView == null)
			{
				// Construction fails when the nib has no top-level NSView.
				throw new NotSupportedException("this class require one root NSView.");
			}
			// The nib's root view takes this view's current size and then follows it through
			// autoresizing rather than constraints.
			RootView.Frame = new CGRect(new CGPoint(), new CGSize(Frame.Width, Frame.Height));
			RootView.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
			AddSubview(RootView);
		}
	}
}
