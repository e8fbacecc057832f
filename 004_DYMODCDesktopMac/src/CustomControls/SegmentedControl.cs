/*
 * A generic segmented picker over a value type. Each SegmentedControlItem becomes a
 * SegmentItemView in equal-width columns, and a click flows back through SegmentItemClicked into
 * SelectedValueItem. Assigning Items, assigning SelectedValueItem or resizing the frame rebuilds
 * every segment view from scratch. In single-selection mode the rebuild derives each item's
 * IsSelected from SelectedValueItem; in multiple-selection mode the items keep their own flags.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using Foundation;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class SegmentedControl<T> : NSControl, IPropertyChangedNotification where T : struct
    {
        #region Object-Model

        /// <summary>
        /// Raised on every SelectedValueItem assignment, even when the value is unchanged, before
        /// the segments are rebuilt.
        /// </summary>
        public event EventHandler OnValueChanged;

        private List<SegmentedControlItem<T>> _items;

        public List<SegmentedControlItem<T>> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RefreshSegments();
            }
        }

        private T _selectedValueItem;

        public T SelectedValueItem
        {
            get { return _selectedValueItem; }
            set
            {
                _selectedValueItem = value;
                if (OnValueChanged != null)
                    OnValueChanged(this, EventArgs.Empty);
                RefreshSegments();
            }
        }

        /// <summary>
        /// When true, segments toggle independently, and RefreshSegments leaves IsSelected as each
        /// item holds it.
        /// </summary>
        public bool AllowMultipleSelection { get; set; }

        /// <summary>
        /// Passed to each SegmentItemView as the label width and icon-shift threshold, not as the
        /// segment width.
        /// </summary>
        public float ItemWidth { get; set; }

        #endregion

        #region Constructors

        // Called when created by the view designer
        public SegmentedControl(CGRect frameRect)
            : base(frameRect)
        {
            LocalInitialize();
        }

        // Called when created from unmanaged code
        [Export("initWithCoder:")]
        public SegmentedControl(NSCoder coder)
            : base(coder)
        {
            LocalInitialize();
        }

        public SegmentedControl(NativeHandle handle)
            : base(handle)
        {
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            WantsLayer = true;
            Layer.BorderColor = UIColors.BorderBrush.CGColor;
            Layer.BorderWidth = 1;
            ItemWidth = 100;
        }

        /// <summary>
        /// A fresh view is created and added for every item on each call; earlier segment views
        /// are removed first. Nothing is built while Items is null; otherwise Items must be
        /// non-empty, because Count is the divisor.
        /// </summary>
        private void RefreshSegments()
        {
            foreach (NSView subview in Subviews)
            {
                SegmentItemView<T> oldView = subview as SegmentItemView<T>;
                if (oldView == null)
                    continue;
                // Detaching the handler before removal stops stale segments from raising clicks
                // into this control.
                oldView.Clicked -= SegmentItemClicked;
                oldView.RemoveFromSuperview();
            }
            if (Items == null)
                return;
            // Equal split; for example, a 300-point frame with three items gives 100-point columns
            // at x 0, 100 and 200.
            double width = Convert.ToDouble(Frame.Width / Items.Count);
            double x = 0;
            foreach (SegmentedControlItem<T> item in Items)
            {
                CGRect cgRect = new CGRect(x, 0, width, Frame.Height);
                SegmentItemView<T> contentView = new SegmentItemView<T>(item, cgRect, ItemWidth);
                contentView.Clicked += SegmentItemClicked;
                // Links the item to its current view, so that changing IsSelected repaints that
                // view.
                item.ContentView = contentView;
                if (!AllowMultipleSelection)
                    item.IsSelected = item.Value.Equals(SelectedValueItem);
                AddSubview(contentView);
                x += width;
            }
        }

        private void SegmentItemClicked(object sender, EventArgs e)
        {
            SegmentedControlItem<T> item = sender as SegmentedControlItem<T>;
            if (item == null || item.Disabled)
                return;
            if (AllowMultipleSelection)
            {
                // Records only the clicked value; the item keeps the toggle from SegmentItemView,
                // even when that toggle just turned it off.
                SelectedValueItem = item.Value;
            }
            else
            {
                foreach (var segmentedControlItem in Items)
                {
                    // Marks only items equal to the clicked value, which undoes the deselect that
                    // MouseDown applied to an already selected item.
                    segmentedControlItem.IsSelected = item.Value.Equals(segmentedControlItem.Value);
                }
                SelectedValueItem = item.Value;
            }
        }

        /// <summary>
        /// Changes item flags and their views only; SelectedValueItem, OnValueChanged and the
        /// layout are untouched, and the next single-selection rebuild resets the flags. Items must
        /// not be null.
        /// </summary>
        public void SetItemSelected(T value)
        {
            foreach (var segmentedControlItem in Items)
            {
                segmentedControlItem.IsSelected = segmentedControlItem.Value.Equals(value);
            }
        }

        #endregion

        #region Overridden Methods

        public override void SetFrameSize(CGSize newSize)
        {
            base.SetFrameSize(newSize);
            // Column widths depend on the frame, so a resize rebuilds all segments.
            RefreshSegments();
        }

        #endregion
    }
}
