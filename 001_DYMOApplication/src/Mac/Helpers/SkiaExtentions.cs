/*
 * Converts a DYMOBitmap into an AppKit NSImage for use in macOS views.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using SkiaSharp.Views.Mac;

namespace DYMO.Application.Mac.Helpers;

public static class SkiaExtentions
{
    #region Public Methods

    public static NSImage ToNSImage(this DYMO.LabelAPI.DYMOBitmap dymoBitmap)
    {
        // Delegates to SkiaSharp.Views.Mac's ToNSImage on the wrapped SkiaBitmap.
        return dymoBitmap.SkiaBitmap.ToNSImage();
    }
    #endregion
}
