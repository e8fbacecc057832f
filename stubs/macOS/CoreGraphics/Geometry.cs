// Stand-in for the Apple platform's CoreGraphics geometry (see stubs/README.md): plain values.
namespace CoreGraphics
{
	public struct CGPoint
	{
		public CGPoint (nfloat x, nfloat y)
		{
			X = x;
			Y = y;
		}

		public nfloat X { get; set; }
		public nfloat Y { get; set; }
	}

	public struct CGSize
	{
		public CGSize (nfloat width, nfloat height)
		{
			Width = width;
			Height = height;
		}

		public nfloat Width { get; set; }
		public nfloat Height { get; set; }
	}

	public struct CGRect
	{
		public CGRect (nfloat x, nfloat y, nfloat width, nfloat height)
		{
			Location = new CGPoint (x, y);
			Size = new CGSize (width, height);
		}

		public CGPoint Location { get; set; }
		public CGSize Size { get; set; }

		public nfloat X => Location.X;
		public nfloat Y => Location.Y;
		public nfloat Width => Size.Width;
		public nfloat Height => Size.Height;
		public nfloat Left => Location.X;
		public nfloat Top => Location.Y;

		public void Offset (nfloat dx, nfloat dy)
		{
			Location = new CGPoint (Location.X + dx, Location.Y + dy);
		}
	}

	public struct CGAffineTransform
	{
		public nfloat xx, yx, xy, yy, x0, y0;

		public CGAffineTransform (nfloat xx, nfloat yx, nfloat xy, nfloat yy, nfloat x0, nfloat y0)
		{
			this.xx = xx;
			this.yx = yx;
			this.xy = xy;
			this.yy = yy;
			this.x0 = x0;
			this.y0 = y0;
		}

		public static CGAffineTransform MakeIdentity () => new CGAffineTransform (1, 0, 0, 1, 0, 0);

		public CGPoint TransformPoint (CGPoint point)
		{
			return new CGPoint (xx * point.X + xy * point.Y + x0, yx * point.X + yy * point.Y + y0);
		}
	}
}
