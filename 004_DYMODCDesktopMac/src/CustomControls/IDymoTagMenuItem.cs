/*
 * Exposes a typed DymoTag value that a menu item carries.
 */
namespace DYMO.DCDesktop.Mac.CustomControls
{
    public interface IDymoTagMenuItem<T>
    {
        T DymoTag { get; }
    }
}
