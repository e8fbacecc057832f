// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using Foundation;
using System.CodeDom.Compiler;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
	[Register ("PrinterRegionController")]
	partial class PrinterRegionController
	{
		[Outlet]
        DYMO.DCDesktop.Mac.Views.PrinterSelectionButton _printerSelectionButton { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_printerSelectionButton != null)
            {
                _printerSelectionButton.Dispose();
                _printerSelectionButton = null;
            }
        }
	}
}
