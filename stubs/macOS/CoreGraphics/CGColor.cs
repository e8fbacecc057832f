// Stand-in for the Apple platform's CoreGraphics colour (see stubs/README.md): it keeps its
// components; nothing draws.
namespace CoreGraphics
{
	public class CGColor
	{
		public CGColor (nfloat red, nfloat green, nfloat blue, nfloat alpha)
		{
			Components = new [] { red, green, blue, alpha };
		}

		public nfloat [] Components { get; }
		public nfloat Alpha => Components [3];
	}
}
