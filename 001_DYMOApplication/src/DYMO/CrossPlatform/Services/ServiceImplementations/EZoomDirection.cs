/*
 * The two directions in which IncrementZoom steps the zoom.
 */
namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    public enum EZoomDirection
    {
        In,
        Out
    }
}
