/*
 * Two small dialog contracts: one raises Completed, the other exposes a settable bool
 * TaskCompletionSource.
 */
using System;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.Interfaces
{
    public interface ICloseableDialog
    {
        event EventHandler Completed;
    }

    public interface IDialogContent
    {
        TaskCompletionSource<bool> CompletionSource { get; set; }
    }
}
