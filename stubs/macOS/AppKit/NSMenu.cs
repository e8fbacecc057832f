// Stand-in for the Apple platform's menu items (see stubs/README.md): they keep what is set.
using System;
using Foundation;

namespace AppKit
{
	public class NSMenuItem : NSObject
	{
		public event EventHandler Activated;

		public bool Enabled { get; set; } = true;

		public NSCellStateValue State { get; set; }
	}
}
