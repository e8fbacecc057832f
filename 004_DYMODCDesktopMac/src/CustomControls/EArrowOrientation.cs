/*
 * Arrow directions along vertical or horizontal axes, with None for no arrow.
 */
namespace DYMO.DCDesktop.Mac.CustomControls
{
    public enum EArrowOrientation
    {
        None,
        VerticalUp,
        VerticalDown,
        HorizontalRight,
        HorizontalLeft
    }
}
