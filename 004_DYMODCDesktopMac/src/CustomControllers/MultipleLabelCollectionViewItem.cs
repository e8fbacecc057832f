/*
 * Fills one collection view cell from a MultipleLabelInfoWrapper: two text lines, a label preview,
 * indicator images for "more than one label info" and "contains current", and a roll status view.
 * Assigning either Wrapper or RollStatusRootVM reruns UpdateViews, which rewrites every outlet.
 * The cell gets its own RollStatusViewModel from the root view model and hands it back when the
 * root is replaced.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControls;
using CoreGraphics;
using DYMO.DCDesktop.ViewModels.PrinterInfo;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
	[Register ("MultipleLabelCollectionViewItem")]
	public class MultipleLabelCollectionViewItem : NSCollectionViewItem
	{
		private MultipleLabelInfoWrapper _wrapper;
		public MultipleLabelInfoWrapper Wrapper {
			get { return _wrapper; }
			set {
				_wrapper = value;

				// Every assignment rewrites all outlets, so the outlets must already be connected
				// when this is set.
				UpdateViews();
			}
		}

		private RollStatusRootViewModel _rollStatusRootVM;
		public RollStatusRootViewModel RollStatusRootVM {
			get { return _rollStatusRootVM; }
			set {
				// The old child view model goes back to the root that issued it before the root is
				// replaced; once the field changes, that root is no longer reachable from here.
				if(RollStatusRootVM != null)
					RollStatusRootVM.ReleaseVM(RollStatusVM);

				_rollStatusRootVM = value;
				// A null root leaves RollStatusVM null, and UpdateViews passes that null on to the
				// roll status view.
				RollStatusVM = RollStatusRootVM?.NewVM();

				UpdateViews();
			}
		}

		private RollStatusViewModel RollStatusVM { get; set; }

		public MultipleLabelCollectionViewItem (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public MultipleLabelCollectionViewItem (NSCoder coder) : base(coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		/// <summary>
		/// Highlights the cell while the pointer is over it. The screen point is converted to
		/// window coordinates, then to the cell view's own coordinates, where a null view stands
		/// for the window. That point is tested against the view's bounds. The view must be a
		/// HooverableView and be in a window.
		/// </summary>
		public void CheckMousePosition()
		{
			var mouseLocation = NSEvent.CurrentMouseLocation;

			var windowMouseLocation = View.Window.ConvertPointFromScreen(mouseLocation);
			var localMouseLocation = View.ConvertPointFromView(windowMouseLocation, null);

			(View as HooverableView).SetHighlighted(View.Bounds.Contains(localMouseLocation));
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib ();
			// Styles are applied once, after the outlets load; UpdateViews changes only text,
			// images and visibility.
			_displayNameTextField.SetLabelStyle (NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
			_detailsTextField.SetLabelStyle (NSTextFieldExtension.EStyles.SmallBody, UIColors.UIMain, UIColors.TextColor);
		}

		void UpdateViews()
		{
			_displayNameTextField.StringValue = Wrapper.TopLineForListDisplay;
			_detailsTextField.StringValue = Wrapper.DetailsLineForListDisplay;
			_labelViewerControl.Label = Wrapper.Label;
			_hasMultipleImageView.Hidden = !Wrapper.ContainsMoreThanOneLabelInfo;
			_isSelectedImageView.Hidden = !Wrapper.ContainsCurrent;

			// Without a root there is no child view model, so the wrapper is not forwarded and the
			// not-in-printer message is left untouched.
			if(RollStatusVM != null)
			{
				RollStatusVM.ShowNotInPrinterMessage = false;
				RollStatusVM.LabelInfoWrapper = Wrapper;
			}

			_rollStatusView.ViewModel = RollStatusVM;
		}

		[Outlet]
		NSTextField _detailsTextField { get; set; }

		[Outlet]
		NSTextField _displayNameTextField { get; set; }

		[Outlet]
		NSImageView _hasMultipleImageView { get; set; }

		[Outlet]
		NSImageView _isSelectedImageView { get; set; }

		[Outlet]
		LabelViewerControl _labelViewerControl { get; set; }

		[Outlet]
		RollStatusView _rollStatusView { get; set; }

		/// <summary>
		/// Disposes each outlet that is still connected and clears its reference; outlets already
		/// null are skipped.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_detailsTextField != null) {
				_detailsTextField.Dispose ();
				_detailsTextField = null;
			}

			if (_displayNameTextField != null) {
				_displayNameTextField.Dispose ();
				_displayNameTextField = null;
			}

			if (_hasMultipleImageView != null) {
				_hasMultipleImageView.Dispose ();
				_hasMultipleImageView = null;
			}

			if (_isSelectedImageView != null) {
				_isSelectedImageView.Dispose ();
				_isSelectedImageView = null;
			}

			if (_labelViewerControl != null) {
				_labelViewerControl.Dispose ();
				_labelViewerControl = null;
			}

			if (_rollStatusView != null) {
				_rollStatusView.Dispose ();
				_rollStatusView = null;
			}
		}
	}
}
