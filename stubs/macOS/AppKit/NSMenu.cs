// Stand-in for the Apple platform's menus and menu items (see stubs/README.md): they keep what is
// set; a menu that opens asks its delegate to update it and shows its items' views in its window,
// and performing an item raises Activated and sends its action.
using System;
using System.Collections.Generic;
using CoreGraphics;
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

		public NSMenu () { }

		public NSMenu (NativeHandle handle) : base (handle) { }

		public NSMenu (NSCoder coder) { }

		public NSMenu (string aTitle)
		{
			Title = aTitle;
		}

		public string Title { get; set; } = string.Empty;

		public NSMenuItem [] Items {
			get => _items.ToArray ();
			set {
				RemoveAllItems ();
				foreach (var item in value)
					AddItem (item);
			}
		}

		public void RemoveAllItems ()
		{
			foreach (var item in _items)
				item.Menu = null;
			_items.Clear ();
		}

		public bool AutoEnablesItems { get; set; } = true;

		public nfloat MinimumWidth { get; set; }

		/// <summary>Nothing is laid out here: a menu has no size.</summary>
		public CGSize Size => CGSize.Empty;

		/// <summary>
		/// Opens the menu, which asks its delegate to update it and shows its items' views in its
		/// window; with no one to choose an item it closes at once.
		/// </summary>
		public bool PopUpMenu (NSMenuItem item, CGPoint location, NSView view)
		{
			Open ();
			ShowViews (new NSWindow ());
			ShowViews (null);
			return false;
		}

		/// <summary>The items' views move into the menu's window (null: out of it), as when it shows and closes.</summary>
		void ShowViews (NSWindow window)
		{
			foreach (var item in _items) {
				if (item.View == null)
					continue;
				item.View.Window = window;
				item.View.TellMovedToWindow ();
			}
		}

		public void CancelTracking () { }

		public INSMenuDelegate Delegate { get; set; }

		public nint Count => _items.Count;

		public void AddItem (NSMenuItem newItem)
		{
			_items.Add (newItem);
			newItem.Menu = this;
		}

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

		public NSMenuItem (NativeHandle handle) : base (handle) { }

		public NSMenuItem (NSCoder coder) { }

		/// <summary>No keys reach menus here: the key equivalent is not kept.</summary>
		public NSMenuItem (string title, string charCode) : this (title) { }

		public NSMenu Menu { get; internal set; }

		public NSView View { get; set; }

		public NSImage Image { get; set; }

		public NSObject Target { get; set; }

		public Selector Action { get; set; }

		public string ToolTip { get; set; }

		public bool Hidden { get; set; }

		public Func<NSMenuItem, bool> ValidateMenuItem { get; set; }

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

		/// <summary>Choosing the item raises Activated and sends its action to its target (none: up the responder chain).</summary>
		internal void OnActivated ()
		{
			Activated?.Invoke (this, EventArgs.Empty);
			if (Action != null)
				NSApplication.SharedApplication.SendAction (Action, Target, this);
		}

		public bool Enabled { get; set; } = true;

		public NSCellStateValue State { get; set; }
	}
}
