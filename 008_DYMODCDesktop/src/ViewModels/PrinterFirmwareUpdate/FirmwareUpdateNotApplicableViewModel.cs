/*
 * Marks the view model for the not-applicable firmware screen with its storyboard name, and
 * disposing it only suppresses finalization.
 */
using System;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;

namespace DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;

[Storyboard("FirmwareUpdateNotApplicable", "FirmwareUpdateNotApplicable")]
public class FirmwareUpdateNotApplicableViewModel : BaseViewModel, IDisposable
{
    public void Dispose()
    {
        GC.SuppressFinalize(this);
    }
}
