/*
 * Z-order moves: one step or all the way, forward or back.
 */
namespace DYMO.DCDesktop.Mac.ViewModels
{
    public enum EObjectArrange
    {
        BringForward,
        BringToFront,
        SendBackward,
        SendToBack
    }
}
