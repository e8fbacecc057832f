using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    partial class TwinTurboStatusController
    {
        [Outlet]
        AppKit.NSTextField _bothRollsTextField { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ToggleSwitch _bothRollsToggleSwitch { get; set; }

        [Outlet]
        AppKit.NSTextField _messageTextField { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.TwinRollInfoView _twinRollInfoView { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_twinRollInfoView != null)
            {
                _twinRollInfoView.Dispose();
                _twinRollInfoView = null;
            }

            if (_bothRollsTextField != null)
            {
                _bothRollsTextField.Dispose();
                _bothRollsTextField = null;
            }

            if (_bothRollsToggleSwitch != null)
            {
                _bothRollsToggleSwitch.Dispose();
                _bothRollsToggleSwitch = null;
            }

            if (_messageTextField != null)
            {
                _messageTextField.Dispose();
                _messageTextField = null;
            }
        }
    }
}
