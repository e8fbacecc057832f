// Stand-in for the Apple platform's menus and menu items (see stubs/README.md): they keep what is
// set; a menu that opens asks its delegate to update it, and performing an item raises Activated.
using System;
using System.Collections.Generic;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public interface INSMenuDelegate
	{
	}

	public class NSMenu : NSObject
	{
		readonly List<NSMenuItem> _items = new List<NSMenuItem> ();

		public INSMenuDelegate Delegate { get; set; }

		public nint Count => _items.Count;

		public void AddItem (NSMenuItem newItem) => _items.Add (newItem);

		public NSMenuItem ItemAt (nint index) => _items [(int) index];

		/// <summary>Sends menuNeedsUpdate: to the delegate, as the menu does before it shows.</summary>
		internal void Open ()
		{
			if (Delegate is NSObject target)
				NSApplication.SharedApplication.SendAction (new Selector ("menuNeedsUpdate:"), target, this);
		}

		public void PerformActionForItem (nint index)
		{
			ItemAt (index).OnActivated ();
		}
	}

	public class NSMenuItem : NSObject
	{
		public NSMenuItem () { }

		public NSMenuItem (string title)
		{
			Title = title;
		}

		public NSMenuItem (string title, EventHandler handler) : this (title)
		{
			Activated += handler;
		}

		public static NSMenuItem SeparatorItem => new NSMenuItem { IsSeparatorItem = true };

		public event EventHandler Activated;

		public string Title { get; set; } = string.Empty;

		public bool IsSeparatorItem { get; private set; }

		internal void OnActivated () => Activated?.Invoke (this, EventArgs.Empty);

		public bool Enabled { get; set; } = true;

		public NSCellStateValue State { get; set; }
	}
}
