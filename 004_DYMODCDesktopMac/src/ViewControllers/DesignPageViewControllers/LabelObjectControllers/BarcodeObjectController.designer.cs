using AppKit;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    [Register("BarcodeObjectController")]
    partial class BarcodeObjectController
    {
        [Outlet]
        private DYMORadioButton _aboveRadioButton { get; set; }

        [Outlet]
        private BarcodeComboBox _barcodeComboBox { get; set; }

        [Outlet]
        private ExpanderControl _barcodeExpanderControl { get; set; }

        [Outlet]
        private NSView _barcodeOptionsView { get; set; }

        [Outlet]
        private BarcodeSizeComboBox _barcodeSizeComboBox { get; set; }

        [Outlet]
        private TitleTextField _barcodeTitle { get; set; }

        [Outlet]
        private DYMORadioButton _belowRadioButton { get; set; }

        [Outlet]
        private ValidableInputControl _dataInputControl { get; set; }

        [Outlet]
        private HorizontalAlignmentSegmentControl _horizAlignmentSegmentController { get; set; }

        [Outlet]
        private ExpanderControl _layoutExpanderControl { get; set; }

        [Outlet]
        private NSView _layoutOptionsView { get; set; }

        [Outlet]
        private RotationSegmentedControl _rotationSegmentController { get; set; }

        [Outlet]
        private NSView _showTextContainer { get; set; }

        [Outlet]
        private NSTextField _showTextLabel { get; set; }

        [Outlet]
        private ToggleSwitch _showTextToggleSwitch { get; set; }

        [Outlet]
        private TextFormatEditingControl _textFormatEditCtrl { get; set; }

        [Outlet]
        private NSView _textSectionCustomView { get; set; }
        
        void ReleaseDesignerOutlets()
        {
            if (_showTextContainer != null) {
                _showTextContainer.Dispose ();
                _showTextContainer = null;
            }

            if (_dataInputControl != null) {
                _dataInputControl.Dispose ();
                _dataInputControl = null;
            }

            if (_aboveRadioButton != null) {
                _aboveRadioButton.Dispose ();
                _aboveRadioButton = null;
            }

            if (_barcodeComboBox != null) {
                _barcodeComboBox.Dispose ();
                _barcodeComboBox = null;
            }

            if (_barcodeExpanderControl != null) {
                _barcodeExpanderControl.Dispose ();
                _barcodeExpanderControl = null;
            }

            if (_barcodeOptionsView != null) {
                _barcodeOptionsView.Dispose ();
                _barcodeOptionsView = null;
            }

            if (_barcodeSizeComboBox != null) {
                _barcodeSizeComboBox.Dispose ();
                _barcodeSizeComboBox = null;
            }

            if (_barcodeTitle != null) {
                _barcodeTitle.Dispose ();
                _barcodeTitle = null;
            }

            if (_belowRadioButton != null) {
                _belowRadioButton.Dispose ();
                _belowRadioButton = null;
            }

            if (_horizAlignmentSegmentController != null) {
                _horizAlignmentSegmentController.Dispose ();
                _horizAlignmentSegmentController = null;
            }

            if (_layoutExpanderControl != null) {
                _layoutExpanderControl.Dispose ();
                _layoutExpanderControl = null;
            }

            if (_layoutOptionsView != null) {
                _layoutOptionsView.Dispose ();
                _layoutOptionsView = null;
            }

            if (_rotationSegmentController != null) {
                _rotationSegmentController.Dispose ();
                _rotationSegmentController = null;
            }

            if (_showTextLabel != null) {
                _showTextLabel.Dispose ();
                _showTextLabel = null;
            }

            if (_showTextToggleSwitch != null) {
                _showTextToggleSwitch.Dispose ();
                _showTextToggleSwitch = null;
            }

            if (_textFormatEditCtrl != null) {
                _textFormatEditCtrl.Dispose ();
                _textFormatEditCtrl = null;
            }

            if (_textSectionCustomView != null) {
                _textSectionCustomView.Dispose ();
                _textSectionCustomView = null;
            }
        }
    }
}
