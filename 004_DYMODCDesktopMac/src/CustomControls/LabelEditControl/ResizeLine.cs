/*
 * Draws a 1-point bordered box that joins two resize handles and keeps it aligned with them. It
 * observes frame-change notifications from both handles and recomputes its own frame in
 * CreateFrame whenever either one changes. Dispose removes both observers.
 */
using System;
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using AppKit;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	public class ResizeLine : NSBox, IDisposable
	{

		#region Constructors

		public ResizeLine (ResizeHandle handle1, ResizeHandle handle2) : base ()
		{
			Handle1 = handle1;
			Handle2 = handle2;
			Initialize ();
		}

		#endregion

		#region Methods

		void Initialize ()
		{
			BoxType = NSBoxType.NSBoxCustom;
			TitlePosition = NSTitlePosition.NoTitle;

			BorderType = NSBorderType.LineBorder;
			BorderColor = UIColors.DYMOBlue;

			ContentViewMargins = new CGSize (0, 0);
			BorderWidth = 1;


			var notification = new NSString ("NSViewFrameDidChangeNotification");
			Token1 = NSNotificationCenter.DefaultCenter.AddObserver (notification, OnHandleChanged, Handle1);
			Token2 = NSNotificationCenter.DefaultCenter.AddObserver (notification, OnHandleChanged, Handle2);
			CreateFrame ();
		}

		void OnHandleChanged (NSNotification notification)
		{
			CreateFrame ();
		}

		void CreateFrame ()
		{
			NFloat x;
			NFloat y;
			NFloat width;
			NFloat height;

			CoreGraphics.CGRect h1Frame;
			CoreGraphics.CGRect h2Frame;

			// Handles that share an X give a 2-wide vertical bar; otherwise a 2-high horizontal
			// bar is drawn. Either bar spans the gap between the handles' nearer edges. For
			// example, handles at y 0–10 and 50–60 give y = 10 and height = 40, and handles at x
			// 0–10 and 50–60 give x = 10 and width = 40.
			if (Handle1.Frame.X == Handle2.Frame.X) {
				width = 2;

				h1Frame = Handle1.Frame;
				h2Frame = Handle2.Frame;
				// This centres the bar on handle 1, so Left 0 and Right 10 give x = (0 + 10 − 2) /
				// 2 = 4.
				x = (h1Frame.Left + h1Frame.Right - width) / 2;
				y = (NFloat)Math.Min (h1Frame.Bottom, h2Frame.Bottom);
				height = (NFloat)Math.Max (h1Frame.Top, h2Frame.Top) - y;
			} else {
				height = 2;

				h1Frame = Handle1.Frame;
				h2Frame = Handle2.Frame;
				y = (h1Frame.Top + h1Frame.Bottom - height) / 2;
				x = (NFloat)Math.Min (h1Frame.Right, h2Frame.Right);
				width = (NFloat)Math.Max (h1Frame.Left, h2Frame.Left) - x;
			}

			Frame = new CGRect (new CGPoint (x, y), new CGSize (width, height));
		}

		#endregion

		#region Properties

		ResizeHandle Handle1 { get; set; }
		ResizeHandle Handle2 { get; set; }

		NSObject Token1 { get; set; }
		NSObject Token2 { get; set; }

		#endregion

		#region IDisposable Methods

		/// <summary>
		/// Removing both tokens stops the notification center from invoking OnHandleChanged once
		/// the line is discarded.
		/// </summary>
		public void Dispose ()
		{
			NSNotificationCenter.DefaultCenter.RemoveObserver (Token1);
			NSNotificationCenter.DefaultCenter.RemoveObserver (Token2);
		}

		#endregion
	}
}
