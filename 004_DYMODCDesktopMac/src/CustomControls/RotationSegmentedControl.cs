/*
 * Defines four segmented pickers, one each for label rotation, text horizontal alignment, vertical
 * alignment and image horizontal alignment, each a SegmentedControl over a single enum. Every
 * constructor runs the base constructor and then Initialize, which assigns a fixed item list. The
 * base Items setter rebuilds the segment views at once, so each picker is populated as soon as it
 * exists. A click stores the segment's enum value in SelectedValueItem. Only icons appear, because
 * these items use the constructor that leaves ShowLabel false.
 */
using System.Collections.Generic;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.LabelAPI;
using Foundation;
using CoreGraphics;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Register exposes the class to the Objective-C runtime under this name, so an interface file
    /// can name it as a custom class; the three controls below do the same.
    /// </summary>
    [Register("RotationSegmentedControl")]
    public class RotationSegmentedControl : SegmentedControl<ERotation>
    {
        public RotationSegmentedControl (CGRect rect) : base(rect)
        {
            Initialize ();
        }

        public RotationSegmentedControl (NativeHandle handle) : base(handle)
        {
            Initialize ();
        }

        /// <summary>
        /// Export maps this constructor to initWithCoder:, used when the control is loaded from an
        /// interface archive; SetFrameSize in the base rebuilds the segments whenever the frame
        /// size changes later.
        /// </summary>
        [Export ("initWithCoder:")]
        public RotationSegmentedControl (NSCoder coder) : base(coder)
        {
            Initialize ();
        }

        /// <summary>
        /// Runs after the base constructor, so ItemWidth is already 100 and SelectedValueItem still
        /// holds the enum's default value. The selected flag passed to each item is recomputed the
        /// same way by RefreshSegments, since AllowMultipleSelection is still false.
        /// </summary>
        void Initialize()
        {
            // The None item passes null as its selected icon, so the five-argument item
            // constructor reuses text-small-0-20 for both states. With four items, each segment
            // gets a quarter of the frame width.
            Items = new List<SegmentedControlItem<ERotation>>()
            {
                new SegmentedControlItem<ERotation>("None", SelectedValueItem == ERotation.RotNone, 
                    "text-small-0-20", null, ERotation.RotNone),
                new SegmentedControlItem<ERotation>("90", SelectedValueItem == ERotation.Rot90CW, 
                    "text-small-90-20", "text-small-90-20", ERotation.Rot90CW),
                new SegmentedControlItem<ERotation>("180", SelectedValueItem == ERotation.Rot180, 
                    "text-small-180-20", "text-small-180-20", ERotation.Rot180),
                new SegmentedControlItem<ERotation>("270", SelectedValueItem == ERotation.Rot270CW, 
                    "text-small-270-20", "text-small-270-20", ERotation.Rot270CW),
            };           
        }
    }

    /// <summary>
    /// Text alignment picker with paragraph icons; it has the same structure as the rotation
    /// picker, but with three segments, so each takes a third of the width.
    /// </summary>
    [Register("HorizontalAlignmentSegmentControl")]
    public class HorizontalAlignmentSegmentControl : SegmentedControl<EHorizAlignment>
    {
        public HorizontalAlignmentSegmentControl(CGRect rect)
            : base(rect)
        {
            Initialize();
        }

        public HorizontalAlignmentSegmentControl(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public HorizontalAlignmentSegmentControl(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
            Items = new List<SegmentedControlItem<EHorizAlignment>>()
            {
                new SegmentedControlItem<EHorizAlignment>("Left", SelectedValueItem == EHorizAlignment.HorAlignLeft, 
                    "paragraph-left", "paragraph-left", EHorizAlignment.HorAlignLeft),
                new SegmentedControlItem<EHorizAlignment>("Center", SelectedValueItem == EHorizAlignment.HorAlignCenter, 
                    "paragraph-center", "paragraph-center", EHorizAlignment.HorAlignCenter),
                new SegmentedControlItem<EHorizAlignment>("Right", SelectedValueItem == EHorizAlignment.HorAlignRight, 
                    "paragraph-right", "paragraph-right", EHorizAlignment.HorAlignRight),
            };
        }
    }

    [Register("VerticalAlignmentSegmentControl")]
    public class VerticalAlignmentSegmentControl : SegmentedControl<EVertAlignment>
    {
        public VerticalAlignmentSegmentControl(CGRect rect)
            : base(rect)
        {
            Initialize();
        }

        public VerticalAlignmentSegmentControl(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public VerticalAlignmentSegmentControl(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
            Items = new List<SegmentedControlItem<EVertAlignment>>()
            {
                new SegmentedControlItem<EVertAlignment>("Top", SelectedValueItem == EVertAlignment.VertAlignTop, 
                    "vertical-align-top-20", "vertical-align-top-20", EVertAlignment.VertAlignTop),
                new SegmentedControlItem<EVertAlignment>("Middle", SelectedValueItem == EVertAlignment.VertAlignMiddle, 
                    "vertical-align-middle-20", "vertical-align-middle-20", EVertAlignment.VertAlignMiddle),
                new SegmentedControlItem<EVertAlignment>("Bottom", SelectedValueItem == EVertAlignment.VertAlignBottom, 
                    "vertical-align-bottom-20", "vertical-align-bottom-20", EVertAlignment.VertAlignBottom),
            };
        }
    }

    /// <summary>
    /// Same enum and values as HorizontalAlignmentSegmentControl but a separate icon set, so the
    /// two pickers differ only in appearance.
    /// </summary>
    [Register("HorizontalImageAlignmentSegmentControl")]
    public class HorizontalImageAlignmentSegmentControl : SegmentedControl<EHorizAlignment>
    {
        public HorizontalImageAlignmentSegmentControl(CGRect rect)
            : base(rect)
        {
            Initialize();
        }

        public HorizontalImageAlignmentSegmentControl(NativeHandle handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public HorizontalImageAlignmentSegmentControl(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
            Items = new List<SegmentedControlItem<EHorizAlignment>>()
            {
                new SegmentedControlItem<EHorizAlignment>("Left", SelectedValueItem == EHorizAlignment.HorAlignLeft, 
                    "horizontal-align-left-20", "horizontal-align-left-20", EHorizAlignment.HorAlignLeft),
                new SegmentedControlItem<EHorizAlignment>("Center", SelectedValueItem == EHorizAlignment.HorAlignCenter, 
                    "horizontal-align-middle-20", "horizontal-align-middle-20", EHorizAlignment.HorAlignCenter),
                new SegmentedControlItem<EHorizAlignment>("Right", SelectedValueItem == EHorizAlignment.HorAlignRight, 
                    "horizontal-align-right-20", "horizontal-align-right-20", EHorizAlignment.HorAlignRight),
            };
        }

    }
}
