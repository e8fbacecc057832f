/*
 * Declares resize work that is carried out for a given CGRect frame.
 */
using CoreGraphics;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public interface ISupportsResize
    {
        void DoResizeWork(CGRect frameRect);
    }
}
