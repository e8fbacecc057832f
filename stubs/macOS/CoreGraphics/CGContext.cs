// Stand-in for the Apple platform's Core Graphics drawing (see stubs/README.md): a path keeps
// nothing that is read back; nothing draws.
using System;

namespace CoreGraphics
{
	public class CGContext : IDisposable
	{
		public void SaveState () { }
		public void RestoreState () { }
		public void SetFillColor (CGColor color) { }
		public void SetStrokeColor (CGColor color) { }
		public void SetLineWidth (nfloat w) { }
		public void FillRect (CGRect rect) { }
		public void StrokeRectWithWidth (CGRect rect, nfloat width) { }
		public void MoveTo (nfloat x, nfloat y) { }
		public void AddLineToPoint (nfloat x, nfloat y) { }
		public void ClosePath () { }
		public void FillPath () { }
		public void AddPath (CGPath path) { }
		public void Clip () { }
		public void ReplacePathWithStrokedPath () { }
		public void TranslateCTM (nfloat tx, nfloat ty) { }
		public void DrawLinearGradient (CGGradient gradient, CGPoint startPoint, CGPoint endPoint, CGGradientDrawingOptions options) { }
		public void Dispose () { }
	}

	/// <summary>
	/// Added points and segments are dropped. Unlike the platform's path, this one has no
	/// CurrentPoint or BoundingBox to read back.
	/// </summary>
	public class CGPath
	{
		public void MoveToPoint (CGPoint point) { }
		public void AddLineToPoint (CGPoint point) { }
		public void AddCurveToPoint (CGPoint cp1, CGPoint cp2, CGPoint point) { }
		public void CloseSubpath () { }
	}

	public class CGGradient
	{
		public CGGradient (CGColorSpace colorspace, CGColor [] colors) { }
	}

	public class CGColorSpace
	{
	}

	[Flags]
	public enum CGGradientDrawingOptions : uint
	{
		None = 0,
		DrawsBeforeStartLocation = 1,
		DrawsAfterEndLocation = 2,
	}
}
