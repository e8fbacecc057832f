using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("MLStatusController")]
    partial class MLStatusController
    {
        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _alwaysDiscRadBtn { get; set; }

        [Outlet]
        AppKit.NSLayoutConstraint _btDiscHeightConst { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ExpanderControl _btDiscoveryExp { get; set; }

        [Outlet]
        AppKit.NSView _btDiscoveryView { get; set; }

        [Outlet]
        AppKit.NSLayoutConstraint _cutterCleanHeightConst { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.ExpanderControl _cutterCleaningExp { get; set; }

        [Outlet]
        AppKit.NSView _cutterCleaningView { get; set; }

        [Outlet]
        AppKit.NSTextField _cutterMessageLabel { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _exposeCutterRadBtn { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _hideCutterRadBtn { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _limitedDiscRadBtn { get; set; }

        [Outlet]
        DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _noDiscRadBtn { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_alwaysDiscRadBtn != null)
            {
                _alwaysDiscRadBtn.Dispose();
                _alwaysDiscRadBtn = null;
            }

            if (_btDiscHeightConst != null)
            {
                _btDiscHeightConst.Dispose();
                _btDiscHeightConst = null;
            }

            if (_btDiscoveryExp != null)
            {
                _btDiscoveryExp.Dispose();
                _btDiscoveryExp = null;
            }

            if (_btDiscoveryView != null)
            {
                _btDiscoveryView.Dispose();
                _btDiscoveryView = null;
            }

            if (_cutterCleanHeightConst != null)
            {
                _cutterCleanHeightConst.Dispose();
                _cutterCleanHeightConst = null;
            }

            if (_cutterCleaningExp != null)
            {
                _cutterCleaningExp.Dispose();
                _cutterCleaningExp = null;
            }

            if (_cutterCleaningView != null)
            {
                _cutterCleaningView.Dispose();
                _cutterCleaningView = null;
            }

            if (_cutterMessageLabel != null)
            {
                _cutterMessageLabel.Dispose();
                _cutterMessageLabel = null;
            }

            if (_exposeCutterRadBtn != null)
            {
                _exposeCutterRadBtn.Dispose();
                _exposeCutterRadBtn = null;
            }

            if (_hideCutterRadBtn != null)
            {
                _hideCutterRadBtn.Dispose();
                _hideCutterRadBtn = null;
            }

            if (_limitedDiscRadBtn != null)
            {
                _limitedDiscRadBtn.Dispose();
                _limitedDiscRadBtn = null;
            }

            if (_noDiscRadBtn != null)
            {
                _noDiscRadBtn.Dispose();
                _noDiscRadBtn = null;
            }
        }
    }
}
