/*
 * Extension helpers for AppKit windows and views. MakeTransparent clears a window's background and
 * title, then calls RemoveTitlebar, which hides the standard buttons, fixes the window in place
 * and makes it borderless. GetViewController builds the storyboard controller named by an object's
 * StoryboardAttribute and hands the object to the controller's ViewModel property through
 * reflection. SetAnchorPoint changes a layer's anchor point and moves the layer's position by the
 * same amount, so the view stays where it appears.
 */
using AppKit;
using CoreAnimation;
using CoreGraphics;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.Application.Mac.Styles;
using Foundation;
using System;
using System.Linq;
using DYMO.LabelAPI;

namespace DYMO.Application.Mac.Helpers
{
	public static class ExtensionMethods
	{
		public static void MakeTransparent(this NSWindow window)
		{
			window.IsOpaque = false;
			window.BackgroundColor = UIColors.Transparent;
			window.Title = "";
			window.RemoveTitlebar();
		}

		public static void RemoveTitlebar(this NSWindow window)
		{
			window.TitlebarAppearsTransparent = true;
			// Each button is checked first because StandardWindowButton returns null when the
			// window has no such button.
			if (window.StandardWindowButton(NSWindowButton.CloseButton) != null)
				window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
			if (window.StandardWindowButton(NSWindowButton.MiniaturizeButton) != null)
				window.StandardWindowButton(NSWindowButton.MiniaturizeButton).Hidden = true;
			if (window.StandardWindowButton(NSWindowButton.ZoomButton) != null)
				window.StandardWindowButton(NSWindowButton.ZoomButton).Hidden = true;
			window.IsMovable = false;
			window.StyleMask = NSWindowStyle.Borderless;
		}

		public static NSViewController GetViewController(this object obj)
		{
			var storyboardAttribute = obj.GetType().GetCustomAttributes(typeof(StoryboardAttribute), false).FirstOrDefault() as StoryboardAttribute;
			if (storyboardAttribute == null)
				throw new InvalidOperationException("StoryboardAttribute must be specified on the view model");
			// The cast throws if the storyboard entry with that identifier is not an
			// NSViewController.
			var controller = (NSViewController)NSStoryboard.FromName(storyboardAttribute.StoryboardName, null).InstantiateControllerWithIdentifier(storyboardAttribute.StoryboardID);
			// The controller needs a ViewModel property with a public setter. Otherwise
			// GetProperty or SetMethod yields null and this line throws.
			controller.GetType().GetProperty("ViewModel").SetMethod.Invoke(controller, new[] { obj });
			return controller;
		}

		public static NSColor TONSColor(this DYMOColor color)
		{
			return NSColor.FromCalibratedRgba(color.R, color.G, color.B, color.A);
		}

		/// <summary>
		/// Adjust the anchor point for a NSView robustly by re-adjusting the layer's position
		/// http://stackoverflow.com/questions/2287248/cocoa-changing-nsviews-anchor-point-without-moving-it
		/// </summary>
		public static void SetAnchorPoint(this NSView view, CGPoint anchorPoint)
		{
			// always guard against nil values as it makes testing very hard otherwise
			if (view.Layer != null)
			{
				// Make an alias of the actual layer el.layer for readability.
				CALayer layer = view.Layer;

				// Anchor points are fractions of the bounds. For example, a 100×50 view with
				// anchor (0.5, 0.5) gives (50, 25).
				CGPoint newPoint = new CGPoint(view.Bounds.Size.Width * anchorPoint.X, view.Bounds.Size.Height * anchorPoint.Y);
				CGPoint oldPoint = new CGPoint(view.Bounds.Size.Width * layer.AnchorPoint.X, view.Bounds.Size.Height * layer.AnchorPoint.Y);

				// Both points go through the layer's transform so a scaled or rotated layer is
				// corrected in its own space.
				newPoint = layer.AffineTransform.TransformPoint(newPoint);
				oldPoint = layer.AffineTransform.TransformPoint(oldPoint);

				CGPoint position = layer.Position;

				// Shifting the position by the difference keeps the frame in place. Moving the
				// anchor from (0.5, 0.5) to (0, 0) on an untransformed 100×50 view moves the
				// position by (-50, -25).
				position.X -= oldPoint.X;
				position.X += newPoint.X;

				position.Y -= oldPoint.Y;
				position.Y += newPoint.Y;

				// anchor point is the new center ratio
				layer.AnchorPoint = anchorPoint;
				layer.Position = position;
			}
		}
	}
}
