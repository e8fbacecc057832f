/*
 * Write-only switch for whether a view's chevron popup is visible.
 */
namespace DYMO.DCDesktop.Mac.CustomControls
{
    public interface IViewSupportsChevron
    {
        bool PopupVisible { set; }
    }
}
