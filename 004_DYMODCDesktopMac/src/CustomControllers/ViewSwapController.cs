/*
 * Shows one of a list of child view controllers at a time inside this controller's view. A
 * ViewSwapDelegate maps view-model getters to controllers, and assigning it reloads the list.
 * Setting CurrentViewController swaps the visible child, sizes a shared scroll height constraint
 * and asks DYMOCommandManager to requery commands. The delegate also converts in both directions
 * between a bound view model and its controller, and PropertyGetterSetter exposes that conversion
 * for binding CurrentViewController.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.PropertyGetterSetters;
using DYMO.CrossPlatform.Common.Helpers;
using System.Collections.Generic;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using System.Linq;
using System.Collections;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
	[Register ("ViewSwapController")]
	public class ViewSwapController : NSViewController
	{

		#region Member Variables
		IViewSwapDelegate _viewSwapDelegate;
		protected NSViewController _current;
		/// <summary>
		/// Height constraint of the enclosing scroll content; it is resized to the current child's
		/// ViewHeight.
		/// </summary>
		NSLayoutConstraint _scrollContentViewHeightConst;
		List<NSViewController> _viewControllers;
		#endregion

		#region Constructors

		// Called when created from unmanaged code
		public ViewSwapController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public ViewSwapController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		// Call to load from the XIB/NIB file
		public ViewSwapController () : base ("ViewSwapController", NSBundle.MainBundle)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{
		}

		#endregion

		#region Properties
		public IViewSwapDelegate ViewSwapDelegate {
			get { return _viewSwapDelegate; }
			set {
				_viewSwapDelegate = value;
				//clean the collection
				ViewControllers.Clear ();
				// Assigning null hides any child that is shown before the list is rebuilt.
				CurrentViewController = null;
				if (_viewSwapDelegate != null) {
					// Controllers are copied in the delegate's index order, so list positions
					// match ObjectValueForItem indexes.
					for (int i = 0; i < ViewSwapDelegate.ItemCount; i++) {
						AddViewController (ViewSwapDelegate.ObjectValueForItem (i));
					}
				}
			}
		}


		/// <summary>
		/// Returns the position where the controller has been added
		/// </summary>
		public int AddViewController(NSViewController controller)
		{
			ViewControllers.Add (controller);
			// The new controller is last, so its index is Count-1: adding to a list of two
			// controllers returns 2.
			return ViewControllers.Count-1;
		}

		public int AddViewController(string storyboardName, string storyboardID)
		{
			// Instantiates a controller from the named storyboard and registers it like any other.
			// The cast throws if the identifier yields something that is not an NSViewController.
			var viewController = (NSViewController)NSStoryboard.FromName (storyboardName, null).InstantiateControllerWithIdentifier (storyboardID);
			return AddViewController (viewController);
		}

		public NSViewController CurrentViewController {
			get { return _current; }
			set {
				// The old child is removed only when a different controller is assigned.
				if (CurrentViewController != null && value != CurrentViewController) {
					HideController (CurrentViewController);
				}
				_current = value;
				// The constraint is set from the new controller's ViewHeight before that
				// controller's view is added.
				SetScrollBarHeight ();

				ShowController ();
				// Runs after every assignment, including null, so command state is reevaluated for
				// the new child.
				DYMOCommandManager.Instance.InvalidateRequerySuggested ();
			}
		}

		public IPropertyGetterSetter<BasePropertyNotify> PropertyGetterSetter {
			get {
				// Builds a new binding object on each read. It targets CurrentViewController on
				// this controller and passes the current delegate as the third argument.
				return new ReflectionProperty<BasePropertyNotify> (this, "CurrentViewController", ViewSwapDelegate);
			}
		}

		public NSLayoutConstraint ScrollContentViewHeightConst {
			get {
				return _scrollContentViewHeightConst;
			}
			set {
				// The stored constraint is replaced only if none is stored yet or the new one's
				// Constant differs. A constraint with an equal Constant is ignored, and the old
				// object is kept.
				if (_scrollContentViewHeightConst == null || _scrollContentViewHeightConst.Constant != value.Constant) {
					_scrollContentViewHeightConst = value;
				}
			}
		}
		protected List<NSViewController> ViewControllers {
			get {
				if (_viewControllers == null) {
					_viewControllers = new List<NSViewController> ();
				}
				return _viewControllers;
			}
		}

		#endregion

		#region Private Methods
		void ShowController ()
		{
			ShowController (CurrentViewController);
		}

		void ShowController (NSViewController controller)
		{
			if (controller == null) {
				return;
			}
			AddChildViewController (controller);
			View.AddSubview (controller.View);
			// The child fills this view's bounds and follows its size through the autoresizing
			// mask.
			controller.View.Frame = View.Bounds;
			controller.View.AutoresizingMask = (NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable);
		}

		void HideController (NSViewController controller)
		{
			// Detaches the view first, then the controller, reversing the order used in
			// ShowController.
			controller.View.RemoveFromSuperview ();
			controller.RemoveFromParentViewController ();
		}

		/// <summary>
		/// Acts only when both a constraint and a BaseViewController child exist. The child
		/// receives the shared constraint if it has none, and the constraint's constant becomes the
		/// child's ViewHeight.
		/// </summary>
		void SetScrollBarHeight ()
		{
			var vc = CurrentViewController as BaseViewController;

			if (ScrollContentViewHeightConst != null && vc != null) {

				if (vc.ScrollHeightConst == null) {
					vc.ScrollHeightConst = ScrollContentViewHeightConst;
				}

				ScrollContentViewHeightConst.Constant = (nfloat)vc.ViewHeight;
			}

		}
		#endregion
	}

	/// <summary>
	/// Holds pairs of view-model getter and controller, converts between the two, and serves as the
	/// item source that ViewSwapController loads from.
	/// </summary>
	public class ViewSwapDelegate : IViewSwapDelegate, IValueConverter<BasePropertyNotify>, IViewSwapLoader
	{
		protected Dictionary<IPropertyGetterSetter<BasePropertyNotify>, NSViewController> _dictionary;
		private void AddPair (IPropertyGetterSetter<BasePropertyNotify> vmGetter, NSViewController controller)
		{
			Dictionary.Add (vmGetter, controller);
		}

		public void AddPair (BasePropertyNotify vm, string propName, NSViewController controller)
		{
			// Reads propName on vm through reflection; the getter becomes the dictionary key for
			// this controller.
			var vmGetter = new ReflectionProperty<BasePropertyNotify> (vm, propName, null);
			AddPair (vmGetter, controller);
		}

		public void AddPair<U> (IList<BasePropertyNotify> coll, NSViewController controller)
			where U : BasePropertyNotify
		{
			var vmGetter = new CollectionTypeProperty<BasePropertyNotify, U> (coll, null);
			AddPair (vmGetter, controller);
		}

		protected Dictionary<IPropertyGetterSetter<BasePropertyNotify>, NSViewController> Dictionary {
			get {
				if (_dictionary == null) {
					_dictionary = new Dictionary<IPropertyGetterSetter<BasePropertyNotify>, NSViewController> ();
				}
				return _dictionary;
			}
		}

		/// <summary>
		/// Scans the values in order and returns the Value of the key at the same index. A
		/// dictionary's Keys and Values enumerate in matching order, so index i names one pair. A
		/// null controller yields null, a non-NSViewController throws on the cast, and an unknown
		/// controller throws ArgumentException.
		/// </summary>
		private BasePropertyNotify GetVMForVC (object vc)
		{
			var nsViewController = (NSViewController)vc;

			if (nsViewController == null)
				return null;

			for (int i = 0; i < Dictionary.Count; i++) {
				var viewControl = Dictionary.Values.ElementAt (i);

				if (nsViewController == viewControl) {
					return Dictionary.Keys.ElementAt (i).Value;
				}
			}

			throw new ArgumentException ();
		}

		/// <summary>
		/// Tries each pair in order. A pair matches if its key's Value equals vm, or, when
		/// InnerPropertyName is set, if it equals the value reached through that path on vm. Both
		/// tests run on a pair before moving to the next. A null vm yields null, and no match
		/// throws ArgumentException.
		/// </summary>
		private object GetVCForVM (BasePropertyNotify vm)
		{
			if (vm == null)
				return null;

			for (int i = 0; i < Dictionary.Count; i++) {
				if (Dictionary.Keys.ElementAt (i).Value == vm) {

					return Dictionary.Values.ElementAt (i);
				}

				//check for the inner property 
				if (!string.IsNullOrEmpty (InnerPropertyName)) {
					var innerValue = GetPropertyValue (vm, InnerPropertyName);

					var dicVm = Dictionary.Keys.ElementAt (i).Value;
					if (innerValue == dicVm) {
						return Dictionary.Values.ElementAt (i);
					}
				}
			}

			throw new ArgumentException ();
		}

		//IValueConverter

		public Func<object, BasePropertyNotify> PropertyGetConverter {
			// Both converters are fixed to this object's lookup methods, and their setters throw
			// NotImplementedException.
			get {
				return GetVMForVC;
			}
			set {
				throw new NotImplementedException ("this property setter should not be called");
			}
		}

		public Func<BasePropertyNotify, object> PropertySetConverter {
			get {
				return GetVCForVM;
			}
			set {
				throw new NotImplementedException ("this property setter should not be called");
			}
		}

		//DataSourceDelegate
		public NSViewController ObjectValueForItem (nint index)
		{
			// Order follows the dictionary's enumeration, as ItemCount does; an index outside 0 to
			// ItemCount-1 throws.
			return Dictionary.Values.ElementAt ((int)index);
		}

		public nint ItemCount {
			get {
				return Dictionary.Values.Count;
			}
		}

		string _innerPropertyName;
		public string InnerPropertyName {
			get {
				return _innerPropertyName;
			}
			set {
				_innerPropertyName = value;
			}
		}

		/// <summary>
		/// Get the Property value from an Object.
		/// </summary>
		/// <param name="obj">Any object.</param>
		/// <param name="name">Property name.</param>
		/// <returns>Needed Property value from this object.</returns>
		private object GetPropertyValue (object obj, string name)
		{
			// Walks a dot-separated path one public property at a time: for "A.B" it reads A on
			// obj, then B on that result. A null step or a missing property returns null.
			foreach (string part in name.Split ('.')) {
				if (obj == null) {
					return null;
				}
				var type = obj.GetType ();
				var info = type.GetProperty (part);
				if (info == null) {
					return null;
				}
				obj = info.GetValue (obj, null);
			}
			return obj;
		}
	}
}
