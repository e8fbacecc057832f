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
    partial class RollInfoView
    {
        [Outlet]
        AppKit.NSTextField _customLabelDetectedTextField { get; set; }


        [Outlet]
        AppKit.NSStackView _customRollInfoContainer { get; set; }


        [Outlet]
        DYMOTextButton _downloadTemplateButton { get; set; }


        [Outlet]
        AppKit.NSTextField _isEmptyLabel { get; set; }


        [Outlet]
        AppKit.NSTextField _labelTextField { get; set; }


        [Outlet]
        AppKit.NSStackView _rollInfoContainer { get; set; }


        [Outlet]
        RollStatusView _rollStatusView { get; set; }


        [Outlet]
        AppKit.NSTextField _skuTextField { get; set; }

        private void ReleaseDesignerOutlets ()
        {
            if (_isEmptyLabel != null) {
                _isEmptyLabel.Dispose ();
                _isEmptyLabel = null;
            }

            if (_customLabelDetectedTextField != null) {
                _customLabelDetectedTextField.Dispose ();
                _customLabelDetectedTextField = null;
            }

            if (_customRollInfoContainer != null) {
                _customRollInfoContainer.Dispose ();
                _customRollInfoContainer = null;
            }

            if (_downloadTemplateButton != null) {
                _downloadTemplateButton.Dispose ();
                _downloadTemplateButton = null;
            }

            if (_labelTextField != null) {
                _labelTextField.Dispose ();
                _labelTextField = null;
            }

            if (_rollInfoContainer != null) {
                _rollInfoContainer.Dispose ();
                _rollInfoContainer = null;
            }

            if (_rollStatusView != null) {
                _rollStatusView.Dispose ();
                _rollStatusView = null;
            }

            if (_skuTextField != null) {
                _skuTextField.Dispose ();
                _skuTextField = null;
            }
        }
    }
}
