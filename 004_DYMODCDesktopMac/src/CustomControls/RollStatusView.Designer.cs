// WARNING
//
// This file has been generated automatically by Visual Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;
using System.CodeDom.Compiler;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    partial class RollStatusView
    {
        [Outlet]
        AppKit.NSBox _labelsRemainingBox { get; set; }


        [Outlet]
        AppKit.NSTextField _labelsRemainingCountLabel { get; set; }


        [Outlet]
        AppKit.NSLayoutConstraint _labelsRemainingHeight { get; set; }


        [Outlet]
        AppKit.NSTextField _labelsRemainingLabel { get; set; }


        [Outlet]
        AppKit.NSStackView _labelsRemainingView { get; set; }


        [Outlet]
        AppKit.NSLayoutConstraint _labelsRemainingWidth { get; set; }


        [Outlet]
        AppKit.NSTextField _notInPrinterLabel { get; set; }


        [Outlet]
        AppKit.NSStackView _notInPrinterView { get; set; }


        [Outlet]
        DYMOTextButton _switchLabelButton { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (_labelsRemainingBox != null) {
                _labelsRemainingBox.Dispose ();
                _labelsRemainingBox = null;
            }

            if (_labelsRemainingCountLabel != null) {
                _labelsRemainingCountLabel.Dispose ();
                _labelsRemainingCountLabel = null;
            }

            if (_labelsRemainingHeight != null) {
                _labelsRemainingHeight.Dispose ();
                _labelsRemainingHeight = null;
            }

            if (_labelsRemainingLabel != null) {
                _labelsRemainingLabel.Dispose ();
                _labelsRemainingLabel = null;
            }

            if (_labelsRemainingView != null) {
                _labelsRemainingView.Dispose ();
                _labelsRemainingView = null;
            }

            if (_labelsRemainingWidth != null) {
                _labelsRemainingWidth.Dispose ();
                _labelsRemainingWidth = null;
            }

            if (_notInPrinterLabel != null) {
                _notInPrinterLabel.Dispose ();
                _notInPrinterLabel = null;
            }

            if (_notInPrinterView != null) {
                _notInPrinterView.Dispose ();
                _notInPrinterView = null;
            }

            if (_switchLabelButton != null) {
                _switchLabelButton.Dispose ();
                _switchLabelButton = null;
            }
        }
    }
}
