/*
 * Shows two roll panels side by side in bordered boxes and lets the user pick one by clicking its
 * box. InitializeBindings gives each RollInfoView its own child view model and maps
 * IsRightRollSelected to the border colours of both boxes. A mouse-up writes that same flag back,
 * so the bindings recolour the boxes. Tracking areas over the boxes give a hover colour to
 * whichever box is not currently selected.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("TwinRollInfoView")]
    public class TwinRollInfoView : BaseBindableView<TwinRollInfoViewModel>
    {
        /// <summary>
        /// One tracking area per roll box, left then right, rebuilt by UpdateTrackingAreas.
        /// </summary>
        private NSTrackingArea[] _trackingAreas;

        #region Properties

        /// <summary>
        /// Supplies the nib name, which matches the class name.
        /// </summary>
        protected override string NameOfNib {
            get => nameof(TwinRollInfoView);
        }

        #endregion

        #region Constructors

        public TwinRollInfoView (ObjCRuntime.NativeHandle handle) : base (handle)
        {
        }

        [Export ("initWithCoder:")]
        public TwinRollInfoView (NSCoder coder) : base (coder)
        {
        }

        [Export ("initWithFrame:")]
        public TwinRollInfoView (CGRect frameRect) : base (frameRect)
        {
        }

        public override void SetControlProperties()
        {
        }

        #endregion

        #region Base overrides

        public override void InitializeBindings(ICollection<IDisposable> bindings)
        {
            // Without a view model, nothing is bound.
            if (ViewModel == null)
                return;

            bindings.Add(Binding<RollInfoViewModel>.Create().FromSource(ViewModel, nameof(ViewModel.RollInfoLeftVM)).ToDestination(_rollInfoLeftView, nameof(_rollInfoLeftView.ViewModel)).OneWay().OnMainThread().Bind());
            bindings.Add(Binding<RollInfoViewModel>.Create().FromSource(ViewModel, nameof(ViewModel.RollInfoRightVM)).ToDestination(_rollInfoRightView, nameof(_rollInfoRightView.ViewModel)).OneWay().OnMainThread().Bind());

            // The two converters get the same pair of colours in opposite order, so for any value
            // of IsRightRollSelected the left and right boxes get opposite border colours.
            // HighlightBox treats the box with DYMOColor as the selected one.
            bindings.Add(Binding<NSColor>.Create().FromSource(ViewModel, nameof(ViewModel.IsRightRollSelected)).ToDestination(_rollLeftBox, nameof(_rollLeftBox.BorderColor)).WithConverter(new BoolToNSColorConverter(UIColors.BorderBrush, UIColors.DYMOColor)).OneWay().OnMainThread().Bind());
            bindings.Add(Binding<NSColor>.Create().FromSource(ViewModel, nameof(ViewModel.IsRightRollSelected)).ToDestination(_rollRightBox, nameof(_rollRightBox.BorderColor)).WithConverter(new BoolToNSColorConverter(UIColors.DYMOColor, UIColors.BorderBrush)).OneWay().OnMainThread().Bind());
        }

        public override void UpdateTrackingAreas()
        {
            if (_trackingAreas != null)
                foreach (var trackingArea in _trackingAreas)
                    RemoveTrackingArea(trackingArea);

            var trackingOptions = NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways;
            // Each box's bounds are converted into this view's coordinates. The box itself is
            // stored in the area's user info under "box", so the enter and exit handlers know
            // which box the pointer crossed.
            _trackingAreas = new[] {
                                       new NSTrackingArea(ConvertRectFromView(_rollLeftBox.Bounds, _rollLeftBox), trackingOptions, this, new NSDictionary("box", _rollLeftBox)),
                                       new NSTrackingArea(ConvertRectFromView(_rollRightBox.Bounds, _rollRightBox), trackingOptions, this, new NSDictionary("box", _rollRightBox))
                                   };

            foreach (var trackingArea in _trackingAreas)
                AddTrackingArea(trackingArea);
        }

        public override void MouseEntered(NSEvent e)
        {
            base.MouseEntered(e);

            // The owner check skips areas that other owners registered. For this view's areas, the
            // box comes from the user info.
            if (e.TrackingArea.Owner == this)
                HighlightBox(e.TrackingArea.UserInfo["box"] as NSBox, true);
        }

        public override void MouseExited(NSEvent e)
        {
            base.MouseExited(e);

            if (e.TrackingArea.Owner == this)
                HighlightBox(e.TrackingArea.UserInfo["box"] as NSBox, false);
        }

        public override void MouseUp(NSEvent e)
        {
            base.MouseUp(e);

            if (ViewModel == null)
                return;

            // The window location is converted into each box's own coordinates and the left box is
            // tested first. A click outside both boxes leaves the selection unchanged.
            if (IsPointInBox(this._rollLeftBox, e.LocationInWindow))
                ViewModel.IsRightRollSelected = false;
            else if (IsPointInBox(this._rollRightBox, e.LocationInWindow))
                ViewModel.IsRightRollSelected = true;
        }

        #endregion

        #region Private methods

        private bool IsPointInBox(NSBox box, CGPoint pt)
        {
            // Passing null converts from window coordinates, which matches
            // NSEvent.LocationInWindow.
            pt = box.ConvertPointFromView(pt, null);

            // IsMouseInRect takes the view's flipped state into account, so the test works whether
            // or not the box is flipped.
            return box.IsMouseInRect(pt, box.Bounds);
        }

        private void HighlightBox(NSBox box, bool highlight)
        {
            // The selected box keeps its DYMOColor border. Hover only switches the other box
            // between TextColor and BorderBrush.
            if (box.BorderColor.IsEqual(UIColors.DYMOColor))
                return;

            box.BorderColor = highlight ? UIColors.TextColor : UIColors.BorderBrush;
        }

        #endregion

        #region Outlets

        [Outlet]
        private RollInfoView _rollInfoLeftView { get; set; }

        [Outlet]
        private RollInfoView _rollInfoRightView { get; set; }

        [Outlet]
        private NSBox _rollLeftBox { get; set; }

        [Outlet]
        private NSTextField _rollLeftLabel { get; set; }

        [Outlet]
        private NSBox _rollRightBox { get; set; }

        [Outlet]
        private NSTextField _rollRightLabel { get; set; }

        /// <summary>
        /// Disposes every outlet and clears its reference, skipping any that are already null.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_rollInfoLeftView != null) {
                _rollInfoLeftView.Dispose();
                _rollInfoLeftView = null;
            }

            if (_rollInfoRightView != null) {
                _rollInfoRightView.Dispose();
                _rollInfoRightView = null;
            }

            if (_rollLeftBox != null) {
                _rollLeftBox.Dispose();
                _rollLeftBox = null;
            }

            if (_rollLeftLabel != null) {
                _rollLeftLabel.Dispose();
                _rollLeftLabel = null;
            }

            if (_rollRightBox != null) {
                _rollRightBox.Dispose();
                _rollRightBox = null;
            }

            if (_rollRightLabel != null) {
                _rollRightLabel.Dispose();
                _rollRightLabel = null;
            }
        }

        #endregion
    }
}
