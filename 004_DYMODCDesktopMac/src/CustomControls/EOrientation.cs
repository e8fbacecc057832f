/*
 * Two-value orientation choice, Horizontal or Vertical, with Horizontal as the default.
 */
namespace DYMO.DCDesktop.Mac.CustomControls
{
    public enum EOrientation
    {
        Horizontal,
        Vertical
    }
}
