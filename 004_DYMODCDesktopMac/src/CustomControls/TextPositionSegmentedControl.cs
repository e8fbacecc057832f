/*
 * Offers a two-way segmented choice between horizontal and vertical text position, using false for
 * horizontal and true for vertical. Every constructor calls Initialize, which builds the two
 * items.
 */
using System.Collections.Generic;
using Foundation;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Segmented control for selecting text position (horizontal or vertical)
    /// </summary>
    [Register("TextPositionSegmentedControl")]
    public class TextPositionSegmentedControl : SegmentedControl<bool> 
	{ 
		public TextPositionSegmentedControl (CoreGraphics.CGRect rect) : base(rect)
		{
            Initialize();
		}

        public TextPositionSegmentedControl(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public TextPositionSegmentedControl(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {            
            // Horizontal receives !SelectedValueItem and Vertical receives SelectedValueItem in
            // the same argument, so exactly one of the two gets true, whatever SelectedValueItem
            // holds when Initialize runs.
            Items = new List<SegmentedControlItem<bool>>()
            {
                new SegmentedControlItem<bool>("Horizontal", !SelectedValueItem, "horizontal-text", "horizontal-text", false),
                new SegmentedControlItem<bool>("Vertical", SelectedValueItem, "vertical-text", "vertical-text", true)
            };
        }
	}
}
