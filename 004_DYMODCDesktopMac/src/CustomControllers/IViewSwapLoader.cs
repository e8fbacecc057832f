/*
 * Supplies a counted, index-addressed set of view controllers for view swapping.
 */
using AppKit;
using System;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
    public interface IViewSwapLoader
    {
        nint ItemCount { get; }
        NSViewController ObjectValueForItem(nint index);
    }
}
