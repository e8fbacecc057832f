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

		public CGPoint (double x, double y) : this ((nfloat) x, (nfloat) y) { }

		public nfloat X { get; set; }
		public nfloat Y { get; set; }

		public static readonly CGPoint Empty;
	}

	public struct CGSize
	{
		public CGSize (nfloat width, nfloat height)
		{
			Width = width;
			Height = height;
		}

		public CGSize (double width, double height) : this ((nfloat) width, (nfloat) height) { }

		public nfloat Width { get; set; }
		public nfloat Height { get; set; }

		public static readonly CGSize Empty;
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

		public CGRect (double x, double y, double width, double height) : this ((nfloat) x, (nfloat) y, (nfloat) width, (nfloat) height) { }

		public CGRect (CGPoint location, CGSize size)
		{
			Location = location;
			Size = size;
		}

		public static bool operator == (CGRect left, CGRect right) => left.Location.X == right.Location.X && left.Location.Y == right.Location.Y && left.Size.Width == right.Size.Width && left.Size.Height == right.Size.Height;

		public static bool operator != (CGRect left, CGRect right) => !(left == right);

		public override bool Equals (object obj) => obj is CGRect other && this == other;

		public override int GetHashCode () => (X, Y, Width, Height).GetHashCode ();

		/// <summary>The smallest rectangle holding both.</summary>
		public CGRect UnionWith (CGRect rect)
		{
			nfloat x = X < rect.X ? X : rect.X, y = Y < rect.Y ? Y : rect.Y;
			nfloat right = Right > rect.Right ? Right : rect.Right, bottom = Bottom > rect.Bottom ? Bottom : rect.Bottom;
			return new CGRect (x, y, right - x, bottom - y);
		}

		public static readonly CGRect Empty;

		public nfloat X {
			get => Location.X;
			set => Location = new CGPoint (value, Location.Y);
		}

		public nfloat Y {
			get => Location.Y;
			set => Location = new CGPoint (Location.X, value);
		}

		public nfloat Width {
			get => Size.Width;
			set => Size = new CGSize (value, Size.Height);
		}

		public nfloat Height {
			get => Size.Height;
			set => Size = new CGSize (Size.Width, value);
		}

		public nfloat Left => Location.X;
		public nfloat Top => Location.Y;
		public nfloat Right => X + Width;
		public nfloat Bottom => Y + Height;

		public nfloat GetMidX () => X + Width / 2;
		public nfloat GetMidY () => Y + Height / 2;
		/// <summary>
		/// Uses the raw height. CoreGraphics standardizes first, so for (0, 10, 5, -4) this gives 6
		/// where CGRectGetMaxY gives 10.
		/// </summary>
		public nfloat GetMaxY () => Y + Height;

		public bool Contains (CGPoint point) => point.X >= X && point.X < Right && point.Y >= Y && point.Y < Bottom;

		public bool IntersectsWith (CGRect rect) => rect.X < Right && X < rect.Right && rect.Y < Bottom && Y < rect.Bottom;

		/// <summary>Becomes the overlap with <paramref name="rect"/>, or empty if there is none.</summary>
		public void Intersect (CGRect rect)
		{
			if (!IntersectsWith (rect)) {
				this = Empty;
				return;
			}
			nfloat x = X > rect.X ? X : rect.X, y = Y > rect.Y ? Y : rect.Y;
			nfloat right = Right < rect.Right ? Right : rect.Right, bottom = Bottom < rect.Bottom ? Bottom : rect.Bottom;
			this = new CGRect (x, y, right - x, bottom - y);
		}

		/// <summary>
		/// Width or height may go negative here. For example, insetting a 4-wide rect by 3 gives
		/// width -2, where CGRectInset returns the null rectangle.
		/// </summary>
		public CGRect Inset (nfloat dx, nfloat dy) => new CGRect (X + dx, Y + dy, Width - 2 * dx, Height - 2 * dy);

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

		public static CGAffineTransform MakeScale (nfloat sx, nfloat sy) => new CGAffineTransform (sx, 0, 0, sy, 0, 0);

		public CGPoint TransformPoint (CGPoint point)
		{
			return new CGPoint (xx * point.X + xy * point.Y + x0, yx * point.X + yy * point.Y + y0);
		}

		/// <summary>The bounding rectangle of the transformed corners.</summary>
		public CGRect TransformRect (CGRect rect)
		{
			var a = TransformPoint (rect.Location);
			var b = TransformPoint (new CGPoint (rect.Right, rect.Bottom));
			var c = TransformPoint (new CGPoint (rect.X, rect.Bottom));
			var d = TransformPoint (new CGPoint (rect.Right, rect.Y));
			return new CGRect (a, CGSize.Empty).UnionWith (new CGRect (b, CGSize.Empty)).UnionWith (new CGRect (c, CGSize.Empty)).UnionWith (new CGRect (d, CGSize.Empty));
		}
	}
}
