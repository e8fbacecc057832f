// Stand-in for the Apple platform's drawing objects (see stubs/README.md): a path keeps its
// elements, colours and shadows keep what is set; nothing draws.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public enum NSBezierPathElement : ulong
	{
		MoveTo = 0,
		LineTo = 1,
		CurveTo = 2,
		ClosePath = 3,
	}

	public class NSBezierPath : NSObject
	{
		readonly List<(NSBezierPathElement Type, CGPoint [] Points)> _elements = new List<(NSBezierPathElement, CGPoint [])> ();

		public nfloat LineWidth { get; set; } = 1;

		public nint ElementCount => _elements.Count;

		public NSBezierPathElement ElementAt (nint index, out CGPoint [] points)
		{
			var element = _elements [(int) index];
			points = element.Points.ToArray ();
			return element.Type;
		}

		public void MoveTo (CGPoint point) => _elements.Add ((NSBezierPathElement.MoveTo, new [] { point }));

		public void LineTo (CGPoint point) => _elements.Add ((NSBezierPathElement.LineTo, new [] { point }));

		public void CurveTo (CGPoint endPoint, CGPoint controlPoint1, CGPoint controlPoint2) => _elements.Add ((NSBezierPathElement.CurveTo, new [] { controlPoint1, controlPoint2, endPoint }));

		public void ClosePath () => _elements.Add ((NSBezierPathElement.ClosePath, new CGPoint [0]));

		public void AppendPathWithRect (CGRect rect)
		{
			MoveTo (new CGPoint (rect.X, rect.Y));
			LineTo (new CGPoint (rect.X + rect.Width, rect.Y));
			LineTo (new CGPoint (rect.X + rect.Width, rect.Y + rect.Height));
			LineTo (new CGPoint (rect.X, rect.Y + rect.Height));
			ClosePath ();
		}

		/// <summary>The arc as a line from its start to its end point.</summary>
		public void AppendPathWithArc (CGPoint center, nfloat radius, nfloat startAngle, nfloat endAngle, bool clockwise) => AppendPathWithArc (center, radius, startAngle, endAngle);

		/// <summary>
		/// No curve elements are added, unlike AppKit, which approximates the arc with curves; the
		/// angles are in degrees in both.
		/// </summary>
		public void AppendPathWithArc (CGPoint center, nfloat radius, nfloat startAngle, nfloat endAngle)
		{
			CGPoint At (nfloat degrees) => new CGPoint (center.X + radius * (nfloat) Math.Cos (degrees * Math.PI / 180), center.Y + radius * (nfloat) Math.Sin (degrees * Math.PI / 180));
			if (_elements.Count == 0)
				MoveTo (At (startAngle));
			else
				LineTo (At (startAngle));
			LineTo (At (endAngle));
		}

		public static NSBezierPath FromRect (CGRect rect)
		{
			var path = new NSBezierPath ();
			path.AppendPathWithRect (rect);
			return path;
		}

		/// <summary>
		/// An oval here is its bounding rectangle's four lines, unlike AppKit, which builds the
		/// oval from curves.
		/// </summary>
		public static NSBezierPath FromOvalInRect (CGRect rect) => FromRect (rect);

		/// <summary>
		/// The corner radii are ignored and the corners stay square, unlike AppKit, which rounds
		/// them with curves.
		/// </summary>
		public static NSBezierPath FromRoundedRect (CGRect rect, nfloat xRadius, nfloat yRadius) => FromRect (rect);

		public static void FillRect (CGRect rect) { }

		public void Fill () { }

		public void Stroke () { }
	}

	public class NSGraphicsContext : NSObject
	{
		/// <summary>Nothing draws here: the current context draws nowhere.</summary>
		public static NSGraphicsContext CurrentContext { get; } = new NSGraphicsContext ();

		public CGContext CGContext => new CGContext ();

		public void SaveGraphicsState () { }

		public void RestoreGraphicsState () { }
	}

	public static class NSGraphics
	{
		public static void RectFill (CGRect rect, NSCompositingOperation op) { }
	}

	public enum NSCompositingOperation : ulong
	{
		Clear = 0,
		Copy = 1,
		SourceOver = 2,
	}

	public class NSShadow : NSObject
	{
	}

	public class NSColorSpace : NSObject
	{
		public static NSColorSpace GenericRGBColorSpace { get; } = new NSColorSpace ();
	}

	public class NSGradient : NSObject
	{
		public NSGradient (NSColor [] colorArray, double [] locations, NSColorSpace colorSpace) { }

		public void DrawInRect (CGRect rect, nfloat angle) { }
	}
}
