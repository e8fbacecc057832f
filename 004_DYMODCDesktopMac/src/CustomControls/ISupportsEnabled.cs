/*
 * Lets code read and set any control's enabled state in the same way.
 */
namespace DYMO.DCDesktop.Mac.CustomControls
{
    public interface ISupportsEnabled
    {
        bool Enabled { get; set; }
    }
}
