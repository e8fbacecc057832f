/*
 * Two pop-up positions: Bottom, which is the default value, or Top.
 */
namespace DYMO.DCDesktop.Mac.Helpers
{
    public enum EPopUpLocation
    {
        Bottom,
        Top
    }
}
