/*
 * Placement choices for a popover: below, to the right, or above.
 */
namespace DYMO.DCDesktop.Mac.CustomControls
{
    public enum EPopOverPlacement
    {
        BottomCentered,
        BottomLeft,
        BottomRight,
        RightCentered,
        AboveCentered
    }
}
