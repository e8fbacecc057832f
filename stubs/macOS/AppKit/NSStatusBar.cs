// Stand-in for the Apple platform's status bar (see README.md): a status item keeps what is set,
// and a click on its button opens its menu.
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
	public class NSStatusBar : NSObject
	{
		readonly List<NSStatusItem> _items = new List<NSStatusItem> ();

		public static NSStatusBar SystemStatusBar { get; } = new NSStatusBar ();

		/// <summary>The items the bar shows, where a user finds them.</summary>
		public NSStatusItem [] Items {
			get {
				lock (_items)
					return _items.ToArray ();
			}
		}

		public NSStatusItem CreateStatusItem (nfloat length)
		{
			var item = new NSStatusItem { Length = length };
			lock (_items)
				_items.Add (item);
			return item;
		}
	}

	public class NSStatusItem : NSObject
	{
		public NSStatusItem ()
		{
			Button = new NSStatusBarButton ();
			Button.Activated += (sender, e) => Menu?.Open ();
		}

		public nfloat Length { get; set; }

		public NSImage Image { get; set; }

		public bool HighlightMode { get; set; }

		public NSMenu Menu { get; set; }

		public NSStatusBarButton Button { get; }
	}

	public class NSStatusBarButton : NSButton
	{
	}
}
