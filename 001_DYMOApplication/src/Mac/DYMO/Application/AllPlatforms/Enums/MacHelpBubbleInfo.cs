using AppKit;

namespace DYMO.Application.AllPlatforms.Enums
{
    /// <summary>
    /// A help tip to show in a bubble beside a view of the Mac window.
    /// </summary>
    public class MacHelpBubbleInfo
    {
        public MacHelpBubbleInfo(HelpTipBundle bundle, NSView associatedView, EBubblePlacement bubblePlacement)
        {
            Bundle = bundle;
            AssociatedView = associatedView;
            BubblePlacement = bubblePlacement;
        }

        /// <summary>
        /// The tip; null closes the bubble.
        /// </summary>
        public HelpTipBundle Bundle { get; }

        /// <summary>
        /// The view the bubble points at.
        /// </summary>
        public NSView AssociatedView { get; }

        public EBubblePlacement BubblePlacement { get; }
    }
}
