/*
 * Alignment targets: three horizontal (Left, Center, Right) and three vertical (Top, Middle,
 * Bottom).
 */
using DYMO.CrossPlatform.Common.MVVM;

namespace DYMO.DCDesktop.Mac.ViewModels
{
    public enum EAlignToLabel
    {
        Left,
        Center,
        Right,
        Top,
        Middle,
        Bottom
    }
}
