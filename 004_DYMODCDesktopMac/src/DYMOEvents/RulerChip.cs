using AppKit;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A mark on the rulers at a point of the label edit control, such as a corner of the selection.
    /// </summary>
    public class RulerChip
    {
        public DYMOPoint Location { get; set; }

        public NSColor Color { get; set; }
    }
}
