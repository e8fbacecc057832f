// Stand-in for the Apple platform's collection views (see stubs/README.md): once its data source is
// set or reloaded, the view asks it for every item when an item is next looked up or the view is next
// shown (AppKit makes them when it next lays out) and keeps them, with each section's header when a
// class is registered for headers (the headers and the items' views shown as the view's subviews); an
// item made from a registered nib is the class registered under that nib's name, with its outlets
// filled. Nothing lays out or draws.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
	public interface INSCollectionViewDataSource : IDisposable
	{
		nint GetNumberofItems (NSCollectionView collectionView, nint section);

		NSCollectionViewItem GetItem (NSCollectionView collectionView, NSIndexPath indexPath);
	}

	public abstract class NSCollectionViewDataSource : NSObject, INSCollectionViewDataSource
	{
		public abstract nint GetNumberofItems (NSCollectionView collectionView, nint section);

		public abstract NSCollectionViewItem GetItem (NSCollectionView collectionView, NSIndexPath indexPath);

		public virtual nint GetNumberOfSections (NSCollectionView collectionView) => 1;

		public virtual NSView GetView (NSCollectionView collectionView, NSString kind, NSIndexPath indexPath) => null;
	}

	public class NSCollectionViewDelegate : NSObject
	{
		public virtual void ItemsSelected (NSCollectionView collectionView, NSSet indexPaths) { }

		public virtual void ItemsDeselected (NSCollectionView collectionView, NSSet indexPaths) { }
	}

	public class NSCollectionViewDelegateFlowLayout : NSCollectionViewDelegate
	{
		public virtual CGSize SizeForItem (NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, NSIndexPath indexPath) => CGSize.Empty;

		public virtual NSEdgeInsets InsetForSection (NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, nint section) => new NSEdgeInsets ();

		public virtual nfloat MinimumLineSpacing (NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, nint section) => 0;
	}

	public class NSCollectionView : NSView
	{
		readonly Dictionary<string, Type> _registered = new Dictionary<string, Type> ();
		Dictionary<(nint, nint), NSCollectionViewItem> _items;
		INSCollectionViewDataSource _dataSource;
		NSCollectionViewLayout _layout;

		public NSCollectionView () { }

		public NSCollectionView (NativeHandle handle) : base (handle) { }

		public NSCollectionView (NSCoder coder) : base (coder) { }

		public NSCollectionView (CGRect frameRect) : base (frameRect) { }

		public INSCollectionViewDataSource DataSource {
			get => _dataSource;
			set {
				_dataSource = value;
				_items = null;
				DropGoneSelection ();
			}
		}

		/// <summary>A hidden collection view that is shown lays out, as in AppKit: it makes its items and headers.</summary>
		public override bool Hidden {
			get => base.Hidden;
			set {
				bool shown = base.Hidden && !value;
				base.Hidden = value;
				if (shown)
					_ = Items;
			}
		}

		public NSCollectionViewDelegate Delegate { get; set; }

		public NSCollectionViewLayout CollectionViewLayout {
			get => _layout;
			set {
				_layout = value;
				if (value != null)
					value.CollectionView = this;
			}
		}

		public nint MaxNumberOfColumns { get; set; }

		public CGSize MaxItemSize { get; set; }

		public NSSet SelectionIndexPaths { get; set; } = new NSSet ();

		/// <summary>The selected items of the first section.</summary>
		public NSIndexSet SelectionIndexes {
			get => new NSIndexSet (SelectionIndexPaths.OfType<NSIndexPath> ().Where (p => p.Section == 0).Select (p => (nuint) p.Item));
			set => SelectionIndexPaths = new NSSet (value.Select (i => (NSObject) NSIndexPath.Create (0, (nint) i)).ToArray ());
		}

		public void DeselectAll (NSObject sender) => SelectionIndexPaths = new NSSet ();

		public NSCollectionViewItem [] VisibleItems => Items.OrderBy (i => i.Key).Select (i => i.Value).ToArray ();

		public void RegisterNib (NSNib nib, string identifier) => _registered [identifier] = nib.ControllerType;

		/// <summary>A class registered for supplementary views is made as initWithFrame: makes it, not decoded.</summary>
		public void RegisterClassForSupplementaryView (Type viewClass, NSString kind, string identifier)
		{
			_registered [identifier] = viewClass;
			_byFrame.Add (identifier);
			_hasHeaders |= kind == NSCollectionElementKind.SectionHeader;
		}

		bool _hasHeaders;
		readonly List<NSView> _shown = new List<NSView> ();

		readonly HashSet<string> _byFrame = new HashSet<string> ();

		public NSCollectionViewItem MakeItem (string identifier, NSIndexPath indexPath)
		{
			var item = (NSCollectionViewItem) Make (identifier);
			item.CollectionView = this;
			return item;
		}

		public NSView MakeSupplementaryView (NSString elementKind, string identifier, NSIndexPath indexPath) => (NSView) Make (identifier);

		/// <summary>
		/// A registered class is made by its frame constructor (without one, initWithFrame: is
		/// inherited and the runtime makes the managed object by its handle constructor); an item
		/// of a nib is decoded, its view loaded. As in AppKit, an identifier with nothing
		/// registered names the nib.
		/// </summary>
		NSObject Make (string identifier)
		{
			if (!_registered.TryGetValue (identifier, out var type))
				type = new NSNib (identifier, null).ControllerType;
			if (type == null)
				throw new ArgumentException ($"No item is registered as {identifier}");
			if (_byFrame.Contains (identifier))
				return (NSObject) (type.GetConstructor (new [] { typeof (CGRect) }) != null ? Activator.CreateInstance (type, CGRect.Empty) : Activator.CreateInstance (type, NativeHandle.Zero));
			var made = NSStoryboard.Create (type);
			if (made is NSViewController controller)
				_ = controller.View;
			return made;
		}

		public nint NumberOfSections => DataSource == null ? 0 : (DataSource as NSCollectionViewDataSource)?.GetNumberOfSections (this) ?? 1;

		public nint GetNumberOfItems (nint section) => DataSource?.GetNumberofItems (this, section) ?? 0;

		/// <summary>The items are asked of the data source again when next looked up.</summary>
		public void ReloadData ()
		{
			_items = null;
			_layout?.InvalidateLayout ();
			DropGoneSelection ();
		}

		/// <summary>A selected item that the data source no longer holds is no longer selected, as in AppKit.</summary>
		void DropGoneSelection ()
		{
			if (SelectionIndexPaths.Count > 0)
				SelectionIndexPaths = new NSSet (SelectionIndexPaths.OfType<NSIndexPath> ().Where (p => p.Section < NumberOfSections && p.Item < GetNumberOfItems (p.Section)).ToArray ());
		}

		/// <summary>Every item of the data source, and each section's header, asked for once after each reload.</summary>
		Dictionary<(nint, nint), NSCollectionViewItem> Items {
			get {
				if (_items != null)
					return _items;
				_items = new Dictionary<(nint, nint), NSCollectionViewItem> ();
				_shown.ForEach (v => v.RemoveFromSuperview ());
				_shown.Clear ();
				for (nint section = 0; section < NumberOfSections; section++) {
					if (_hasHeaders && (DataSource as NSCollectionViewDataSource)?.GetView (this, NSCollectionElementKind.SectionHeader, NSIndexPath.Create (section, 0)) is NSView header) {
						_shown.Add (header);
						AddSubview (header);
					}
					for (nint item = 0; item < GetNumberOfItems (section); item++) {
						var made = DataSource.GetItem (this, NSIndexPath.Create (section, item));
						if (made != null) {
							_items [(section, item)] = made;
							_shown.Add (made.View);
							AddSubview (made.View);
						}
					}
				}
				return _items;
			}
		}

		public NSCollectionViewItem GetItem (NSIndexPath indexPath) => Items.TryGetValue ((indexPath.Section, indexPath.Item), out var item) ? item : null;

		public NSCollectionViewItem GetItem (nint index) => GetItem (NSIndexPath.Create (0, index));

		public void ScrollPoint (CGPoint point) { }

		public NSScrollView EnclosingScrollView => Superview?.Superview as NSScrollView;
	}

	public class NSCollectionViewItem : NSViewController
	{
		public NSCollectionViewItem () { }

		public NSCollectionViewItem (NativeHandle handle) : base (handle) { }

		public NSCollectionViewItem (NSCoder coder) : base (coder) { }

		public NSCollectionViewItem (string nibNameOrNull, NSBundle nibBundleOrNull) : base (nibNameOrNull, nibBundleOrNull) { }

		public NSCollectionView CollectionView { get; internal set; }

		public virtual bool Selected { get; set; }

		public virtual bool Highlighted { get; set; }

		public NSImageView ImageView { get; set; }

		public NSTextField TextField { get; set; }
	}

	public static class NSCollectionElementKind
	{
		public static NSString SectionHeader { get; } = new NSString ("UICollectionElementKindSectionHeader");
		public static NSString SectionFooter { get; } = new NSString ("UICollectionElementKindSectionFooter");
	}

	public class NSCollectionViewLayout : NSObject
	{
		public NSCollectionViewLayout () { }

		public NSCollectionViewLayout (NativeHandle handle) : base (handle) { }

		public NSCollectionView CollectionView { get; internal set; }

		public virtual CGSize CollectionViewContentSize => CollectionView?.Frame.Size ?? CGSize.Empty;

		public virtual void PrepareLayout () { }

		public void InvalidateLayout () => PrepareLayout ();

		public virtual NSCollectionViewLayoutAttributes [] GetLayoutAttributesForElements (CGRect rect) => new NSCollectionViewLayoutAttributes [0];

		public virtual NSCollectionViewLayoutAttributes GetLayoutAttributesForItem (NSIndexPath indexPath) => null;
	}

	public class NSCollectionViewLayoutAttributes : NSObject
	{
		public NSIndexPath IndexPath { get; set; }

		public CGRect Frame { get; set; }

		public CGSize Size {
			get => Frame.Size;
			set => Frame = new CGRect (Frame.X, Frame.Y, value.Width, value.Height);
		}

		public bool Hidden { get; set; }

		public nint ZIndex { get; set; }

		public static NSCollectionViewLayoutAttributes CreateForItem (NSIndexPath indexPath) => new NSCollectionViewLayoutAttributes { IndexPath = indexPath };
	}

	/// <summary>Items keep the sizes and spacings set; nothing is placed.</summary>
	public class NSCollectionViewFlowLayout : NSCollectionViewLayout
	{
		public NSCollectionViewFlowLayout () { }

		public NSCollectionViewFlowLayout (NativeHandle handle) : base (handle) { }

		public CGSize ItemSize { get; set; }

		public nfloat MinimumInteritemSpacing { get; set; }

		public nfloat MinimumLineSpacing { get; set; }

		public NSEdgeInsets SectionInset { get; set; }
	}

	/// <summary>Items keep the sizes and counts set; nothing is placed.</summary>
	public class NSCollectionViewGridLayout : NSCollectionViewLayout
	{
		public CGSize MinimumItemSize { get; set; }
	}

	/// <summary>A nib is not shipped: it names the controller class registered under that name.</summary>
	public class NSNib : NSObject
	{
		public NSNib (string nibName, NSBundle bundle)
		{
			Name = nibName;
			ControllerType = NSStoryboard.FindRegisteredType (nibName, (bundle ?? NSBundle.MainBundle).Assembly);
		}

		public string Name { get; }

		internal Type ControllerType { get; }
	}
}
