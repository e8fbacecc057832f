using CoreGraphics;

namespace DYMO.DCDesktop.Mac.Helpers
{
	/// <summary>
	/// This describes one page to render; PageNumber is zero-based and must be below PageCount.
	/// </summary>
	public struct PdfPageInfo
	{
		public string Path
		{
			get;
			set;
		}

		public int PageNumber
		{
			get;
			set;
		}

		public CGSize TargetSize
		{
			get;
			set;
		}

		public CGSize OriginalSize
		{
			get;
			set;
		}

		public int PageCount
		{
			get;
			set;
		}
	}
}
