/*
 * Gives implementing types a read-only integer ZIndex value to report.
 */
using DYMO.DCDesktop.Mac.ViewModels;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
    public interface ISupportsZIndex
    {
        int ZIndex { get; }
    }
}
