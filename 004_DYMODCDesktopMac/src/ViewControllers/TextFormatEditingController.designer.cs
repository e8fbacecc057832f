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
	[Register ("TextFormatEditingController")]
	partial class TextFormatEditingController
	{
		[Outlet]
        DCDesktop.Mac.CustomControls.ColorSelectionControl _fillColorSelCtrl { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.FontComboBox _fontComboBox { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.StringComboBox _fontSizeComboBox { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.HorizontalAlignmentSegmentControl _horizontalAlignSegmCtrl { get; set; }

        [Outlet]
        AppKit.NSTextField _labelAutoFit { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.ColorSelectionControl _textColorSelCtrl { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.TextPositionSegmentedControl _textPositionSegmCtrl { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.TextStyleSegmentedControl _textStyleSegmCtrl { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.ToggleSwitch _toggleAutoFit { get; set; }

        [Outlet]
        DCDesktop.Mac.CustomControls.VerticalAlignmentSegmentControl _verticalAlignSegmCtrl { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (_fillColorSelCtrl != null)
            {
                _fillColorSelCtrl.Dispose();
                _fillColorSelCtrl = null;
            }

            if (_fontComboBox != null)
            {
                _fontComboBox.Dispose();
                _fontComboBox = null;
            }

            if (_fontSizeComboBox != null)
            {
                _fontSizeComboBox.Dispose();
                _fontSizeComboBox = null;
            }

            if (_horizontalAlignSegmCtrl != null)
            {
                _horizontalAlignSegmCtrl.Dispose();
                _horizontalAlignSegmCtrl = null;
            }

            if (_labelAutoFit != null)
            {
                _labelAutoFit.Dispose();
                _labelAutoFit = null;
            }

            if (_textColorSelCtrl != null)
            {
                _textColorSelCtrl.Dispose();
                _textColorSelCtrl = null;
            }

            if (_textPositionSegmCtrl != null)
            {
                _textPositionSegmCtrl.Dispose();
                _textPositionSegmCtrl = null;
            }

            if (_textStyleSegmCtrl != null)
            {
                _textStyleSegmCtrl.Dispose();
                _textStyleSegmCtrl = null;
            }

            if (_toggleAutoFit != null)
            {
                _toggleAutoFit.Dispose();
                _toggleAutoFit = null;
            }

            if (_verticalAlignSegmCtrl != null)
            {
                _verticalAlignSegmCtrl.Dispose();
                _verticalAlignSegmCtrl = null;
            }
        }
	}
}
