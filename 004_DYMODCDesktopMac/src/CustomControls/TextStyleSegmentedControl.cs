/*
 * Provides a multi-select segmented control for bold, underline and italic, mirrored into three
 * bool properties. When the base class raises OnValueChanged, FontItemStyleChanged copies each
 * item's IsSelected into the matching property. Each property setter acts only on a change: it
 * writes the value back to its item and raises CurrentFontStyleChanged. Setting a property from
 * code updates its item in the same way. One event is raised for each style that actually changed.
 */
using System;
using System.Collections.Generic;
using Foundation;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Segmented control for selecting text style (bold, italic or, underline)
    /// </summary>
    [Register("TextStyleSegmentedControl")]
    public class TextStyleSegmentedControl : SegmentedControl<EFontStyle> 
	{
        /// <summary>
        /// Direct references to the three items, so each property setter can update its own item
        /// without searching Items.
        /// </summary>
        private SegmentedControlItem<EFontStyle> segmBoldItem;
        private SegmentedControlItem<EFontStyle> segmItalicItem;
        private SegmentedControlItem<EFontStyle> segmUnderlineItem;

        private bool _isBoldSelected;
        public bool IsBoldSelected
        {
            get
            {
                return _isBoldSelected;
            }
            set
            {
                // The equality check stops redundant work. When FontItemStyleChanged passes the
                // item's own state, an unchanged style writes nothing and raises nothing. Example:
                // turning bold on gives one event; italic and underline stay silent.
                if (!value.Equals(_isBoldSelected))
                {
                    _isBoldSelected = value;
                    segmBoldItem.IsSelected = _isBoldSelected;
                    CurrentFontStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private bool _isUnderlineSelected;
        public bool IsUnderlineSelected
        {
            get
            {
                return _isUnderlineSelected;
            }
            set
            {
                if (!value.Equals(_isUnderlineSelected))
                {
                    _isUnderlineSelected = value;
                    segmUnderlineItem.IsSelected = _isUnderlineSelected;
                    CurrentFontStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private bool _isItalicSelected;
        public bool IsItalicSelected
        {
            get
            {
                return _isItalicSelected;
            }
            set
            {
                if (!value.Equals(_isItalicSelected))
                {
                    _isItalicSelected = value;
                    segmItalicItem.IsSelected = _isItalicSelected;
                    CurrentFontStyleChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Raised once for each style flag that changes, whether the change came from a click or
        /// from code.
        /// </summary>
        public event EventHandler CurrentFontStyleChanged;

        public TextStyleSegmentedControl(CoreGraphics.CGRect rect) : base(rect)
        {
            Initialize();
        }

        public TextStyleSegmentedControl(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public TextStyleSegmentedControl(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Lets the three styles be on at the same time, unlike a single-choice segmented
            // control.
            AllowMultipleSelection = true;

            // An item starts with true in its second argument only when SelectedValueItem equals
            // its style at construction time.
            segmBoldItem = new SegmentedControlItem<EFontStyle>("Bold", SelectedValueItem == EFontStyle.Bold, "bold-20", "bold-20", EFontStyle.Bold);
            segmUnderlineItem = new SegmentedControlItem<EFontStyle>("Underline", SelectedValueItem == EFontStyle.Underline, "underline-20", "underline-20", EFontStyle.Underline);
            segmItalicItem = new SegmentedControlItem<EFontStyle>("Italic", SelectedValueItem == EFontStyle.Italic, "italic-20", "italic-20", EFontStyle.Italic);

            Items = new List<SegmentedControlItem<EFontStyle>>()
            {
                segmBoldItem, segmUnderlineItem, segmItalicItem
            };

            // Subscribed once per instance, since each constructor calls Initialize exactly once.
            OnValueChanged += FontItemStyleChanged;
        }

        private void FontItemStyleChanged(object sender, EventArgs e)
        {
            // Each item matches at most one of the three checks. Its state is routed through the
            // property setters, so the events and the write-back happen there.
            foreach(SegmentedControlItem<EFontStyle> item in Items)
            {
                if (item.Value == EFontStyle.Bold)
                {
                    IsBoldSelected = item.IsSelected;
                }
                if (item.Value == EFontStyle.Italic)
                {
                    IsItalicSelected = item.IsSelected;
                }
                if (item.Value == EFontStyle.Underline)
                {
                    IsUnderlineSelected = item.IsSelected;
                }
            }
        }
	}
}
