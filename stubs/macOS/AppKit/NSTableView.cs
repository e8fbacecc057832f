// Stand-in for the Apple platform's table views (see stubs/README.md): a table keeps its columns
// and selection, asks its data source for the row count, and tells its delegate when the selection
// changes, as AppKit does; nothing draws.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public interface INSTableViewDelegate
	{
	}

	public interface INSTableViewDataSource
	{
	}

	public class NSTableViewDelegate : NSObject, INSTableViewDelegate
	{
	}

	public class NSTableViewDataSource : NSObject, INSTableViewDataSource
	{
		public NSTableViewDataSource () { }

		public NSTableViewDataSource (NativeHandle handle) : base (handle) { }

		[Export ("numberOfRowsInTableView:")]
		public virtual nint GetRowCount (NSTableView tableView) => 0;

		public virtual void SortDescriptorsChanged (NSTableView tableView, NSSortDescriptor [] oldDescriptors) { }
	}

	public class NSTableView : NSControl
	{
		readonly List<NSTableColumn> _columns = new List<NSTableColumn> ();
		NSSortDescriptor [] _sortDescriptors = new NSSortDescriptor [0];

		public NSTableView () { }

		public NSTableView (NativeHandle handle) : base (handle) { }

		public NSTableView (NSCoder coder) : base (coder) { }

		public NSTableView (CGRect frameRect) : base (frameRect) { }

		public INSTableViewDelegate Delegate { get; set; }

		public INSTableViewDataSource DataSource { get; set; }

		/// <summary>A table has a header view unless one sets none.</summary>
		public NSTableHeaderView HeaderView { get; set; } = new NSTableHeaderView ();

		public NSColor BackgroundColor { get; set; }

		public NSTableViewRowSizeStyle RowSizeStyle { get; set; }

		public NSTableColumn [] TableColumns () => _columns.ToArray ();

		public nint ColumnCount => _columns.Count;

		public void AddColumn (NSTableColumn tableColumn) => _columns.Add (tableColumn);

		public void RemoveColumn (NSTableColumn tableColumn) => _columns.Remove (tableColumn);

		/// <summary>Setting them tells the data source, as a click on a sortable header does.</summary>
		public NSSortDescriptor [] SortDescriptors {
			get => _sortDescriptors;
			set {
				var old = _sortDescriptors;
				_sortDescriptors = value ?? new NSSortDescriptor [0];
				(DataSource as NSTableViewDataSource)?.SortDescriptorsChanged (this, old);
			}
		}

		/// <summary>The data source's answer to numberOfRowsInTableView:.</summary>
		public nint RowCount => DataSource is NSObject source && NSApplication.ExportedMethod (source, "numberOfRowsInTableView:") is MethodInfo method
			? (nint) method.Invoke (source, new object [] { this }) : 0;

		public NSIndexSet SelectedRows { get; private set; } = new NSIndexSet ();

		public nint SelectedRowCount => (nint) SelectedRows.Count;

		public void SelectRow (nint row, bool byExtendingSelection) => SelectRows (new NSIndexSet (row), byExtendingSelection);

		public void SelectRows (NSIndexSet indexes, bool byExtendingSelection)
		{
			SetSelection (byExtendingSelection ? SelectedRows.Concat (indexes) : indexes);
		}

		/// <summary>A table allows one selected row unless told otherwise.</summary>
		public bool AllowsMultipleSelection { get; set; }

		/// <summary>Selects every row of a table that allows multiple selection; does nothing on one that does not.</summary>
		public void SelectAll (NSObject sender)
		{
			if (AllowsMultipleSelection)
				SetSelection (Enumerable.Range (0, (int) RowCount).Select (i => (nuint) i));
		}

		public void DeselectAll (NSObject sender) => SetSelection (Enumerable.Empty<nuint> ());

		public void DeselectRow (nint row) => SetSelection (SelectedRows.Where (r => r != (nuint) row));

		/// <summary>A changed selection sends tableViewSelectionDidChange: to the delegate.</summary>
		void SetSelection (IEnumerable<nuint> rows)
		{
			var selection = new NSIndexSet (rows);
			if (selection.SequenceEqual (SelectedRows))
				return;
			SelectedRows = selection;
			if (Delegate is NSObject target)
				NSApplication.SharedApplication.SendAction (new Selector ("tableViewSelectionDidChange:"), target, new NSNotification ("NSTableViewSelectionDidChangeNotification", this));
		}

		public void ReloadData () { }

		public void ReloadData (NSIndexSet rowIndexes, NSIndexSet columnIndexes) { }

		/// <summary>
		/// A cell view is made from the prototype that the owner's storyboard scene gives under the
		/// identifier (its customClass), else it is the class registered under the identifier, else
		/// a plain cell view with a text field.
		/// </summary>
		public NSView MakeView (string identifier, NSObject owner)
		{
			var prototype = (owner as NSViewController)?.Scene?.Descendants ("tableCellView").FirstOrDefault (p => (string) p.Attribute ("identifier") == identifier);
			var type = NSStoryboard.FindRegisteredType ((string) prototype?.Attribute ("customClass") ?? identifier, owner?.GetType ().Assembly);
			var view = type != null && typeof (NSView).IsAssignableFrom (type) ? (NSView) NSStoryboard.Create (type) : new NSTableCellView { TextField = new NSTextField () };
			view.Identifier = identifier;
			return view;
		}

		public NSScrollView EnclosingScrollView => Superview?.Superview as NSScrollView;
	}

	public enum NSTableViewRowSizeStyle : long
	{
		Default = -1,
		Custom = 0,
		Small = 1,
		Medium = 2,
		Large = 3,
	}

	public class NSTableColumn : NSObject
	{
		public NSTableColumn () { }

		public NSTableColumn (string identifier)
		{
			Identifier = identifier;
		}

		public string Identifier { get; set; }

		public NSTableHeaderCell HeaderCell { get; set; } = new NSTableHeaderCell ();

		public string Title {
			get => HeaderCell.StringValue;
			set => HeaderCell.StringValue = value;
		}

		public nfloat Width { get; set; } = 100;

		public NSSortDescriptor SortDescriptorPrototype { get; set; }
	}

	public class NSTableHeaderView : NSView
	{
		public NSTableHeaderView () { }

		public NSTableHeaderView (NativeHandle handle) : base (handle) { }

		public NSTableHeaderView (NSCoder coder) : base (coder) { }

		public NSTableHeaderView (CGRect frameRect) : base (frameRect) { }
	}

	public class NSTableCellView : NSView
	{
		public NSTableCellView () { }

		public NSTableCellView (NativeHandle handle) : base (handle) { }

		public NSTableCellView (NSCoder coder) : base (coder) { }

		public NSTableCellView (CGRect frameRect) : base (frameRect) { }

		public NSTextField TextField { get; set; }

		public NSImageView ImageView { get; set; }
	}

	public class NSSortDescriptor : NSObject
	{
		public NSSortDescriptor (string key, bool ascending)
		{
			Key = key;
			Ascending = ascending;
		}

		public string Key { get; }

		public bool Ascending { get; }
	}
}
