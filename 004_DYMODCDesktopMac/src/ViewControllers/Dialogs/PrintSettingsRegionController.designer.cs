namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [global::Foundation.Register ("PrintSettingsRegionController")]
    public partial class PrintSettingsRegionController : DYMO.Application.Mac.ViewControllers.BaseVMNoNewViewController<DYMO.DCDesktop.ViewModels.PrintRegionViewModel>
    {
		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _allRangeRadio { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _autoCutBox { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _autoCutLabel { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.ToggleSwitch _autoCutToggle { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSImageView _autoCutTooltip { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _bottomBox { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelButton { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSButton _closeButton { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _collateBox { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _collateLabel { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.ToggleSwitch _collateToggle { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _copiesLabel { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.IntegerUpDown _copiesStepper { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _currentRangeRadio { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMORadioButton _customRangeRadio { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMOTextField _customRangeTextField { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSImageView _errorImage { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _errorString { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _headerLabel { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.LabelViewerControl _labelViewer { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _leftBox { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _mirrorLabel { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.ToggleSwitch _mirrorToggle { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _previewBox { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMOButton _printButton { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _printQualityBox { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.PrintQualityComboBox _printQualityCombo { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _printQualityLabel { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSImageView _printRangeErrorImage { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _printRangeHasErrors { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _rangeBox { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSTextField _rangeLabel { get; set; }

		[global::Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.ScrollContentView _scrollContentView { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSScrollView _scrollView { get; set; }

		[global::Foundation.Outlet]
		AppKit.NSBox _topBox { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (_allRangeRadio != null) {
                _allRangeRadio.Dispose ();
                _allRangeRadio = null;
            }

            if (_autoCutBox != null) {
                _autoCutBox.Dispose ();
                _autoCutBox = null;
            }

            if (_autoCutLabel != null) {
                _autoCutLabel.Dispose ();
                _autoCutLabel = null;
            }

            if (_autoCutToggle != null) {
                _autoCutToggle.Dispose ();
                _autoCutToggle = null;
            }

            if (_autoCutTooltip != null) {
                _autoCutTooltip.Dispose ();
                _autoCutTooltip = null;
            }

            if (_bottomBox != null) {
                _bottomBox.Dispose ();
                _bottomBox = null;
            }

            if (_cancelButton != null) {
                _cancelButton.Dispose ();
                _cancelButton = null;
            }

            if (_closeButton != null) {
                _closeButton.Dispose ();
                _closeButton = null;
            }

            if (_collateBox != null) {
                _collateBox.Dispose ();
                _collateBox = null;
            }

            if (_collateLabel != null) {
                _collateLabel.Dispose ();
                _collateLabel = null;
            }

            if (_collateToggle != null) {
                _collateToggle.Dispose ();
                _collateToggle = null;
            }

            if (_copiesLabel != null) {
                _copiesLabel.Dispose ();
                _copiesLabel = null;
            }

            if (_copiesStepper != null) {
                _copiesStepper.Dispose ();
                _copiesStepper = null;
            }

            if (_currentRangeRadio != null) {
                _currentRangeRadio.Dispose ();
                _currentRangeRadio = null;
            }

            if (_customRangeRadio != null) {
                _customRangeRadio.Dispose ();
                _customRangeRadio = null;
            }

            if (_customRangeTextField != null) {
                _customRangeTextField.Dispose ();
                _customRangeTextField = null;
            }

            if (_errorImage != null) {
                _errorImage.Dispose ();
                _errorImage = null;
            }

            if (_errorString != null) {
                _errorString.Dispose ();
                _errorString = null;
            }

            if (_headerLabel != null) {
                _headerLabel.Dispose ();
                _headerLabel = null;
            }

            if (_labelViewer != null) {
                _labelViewer.Dispose ();
                _labelViewer = null;
            }

            if (_leftBox != null) {
                _leftBox.Dispose ();
                _leftBox = null;
            }

            if (_mirrorLabel != null) {
                _mirrorLabel.Dispose ();
                _mirrorLabel = null;
            }

            if (_mirrorToggle != null) {
                _mirrorToggle.Dispose ();
                _mirrorToggle = null;
            }

            if (_previewBox != null) {
                _previewBox.Dispose ();
                _previewBox = null;
            }

            if (_printButton != null) {
                _printButton.Dispose ();
                _printButton = null;
            }

            if (_printRangeErrorImage != null) {
                _printRangeErrorImage.Dispose ();
                _printRangeErrorImage = null;
            }

            if (_printRangeHasErrors != null) {
                _printRangeHasErrors.Dispose ();
                _printRangeHasErrors = null;
            }

            if (_printQualityBox != null) {
                _printQualityBox.Dispose ();
                _printQualityBox = null;
            }

            if (_printQualityCombo != null) {
                _printQualityCombo.Dispose ();
                _printQualityCombo = null;
            }

            if (_rangeBox != null) {
                _rangeBox.Dispose ();
                _rangeBox = null;
            }

            if (_rangeLabel != null) {
                _rangeLabel.Dispose ();
                _rangeLabel = null;
            }

            if (_scrollContentView != null) {
                _scrollContentView.Dispose ();
                _scrollContentView = null;
            }

            if (_scrollView != null) {
                _scrollView.Dispose ();
                _scrollView = null;
            }

            if (_topBox != null) {
                _topBox.Dispose ();
                _topBox = null;
            }

            if (_printQualityLabel != null) {
                _printQualityLabel.Dispose ();
                _printQualityLabel = null;
            }
        }
    }
}
