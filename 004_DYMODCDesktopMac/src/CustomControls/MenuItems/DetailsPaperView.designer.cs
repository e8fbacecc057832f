using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	partial class DetailsPaperView
	{
		[Outlet]
		AppKit.NSLayoutConstraint _colorSchemeHeightConstraint { get; set; }

		[Outlet]
		AppKit.NSCollectionView _colorSchemesCollectionView { get; set; }

		[Outlet]
		AppKit.NSTextField _colorTitleTextField { get; set; }

		[Outlet]
		DYMOButton _detailsCancelButton { get; set; }

		[Outlet]
		AppKit.NSTextField _detailsLabelDetailsField { get; set; }

		[Outlet]
		AppKit.NSTextField _detailsLabelNameField { get; set; }

		[Outlet]
		LabelViewerControl _detailsLabelViewerControl { get; set; }

		[Outlet]
		DYMOButton _detailsOKButton { get; set; }

		[Outlet]
		DYMORadioButton _horizontalRadioButton { get; set; }

		[Outlet]
		AppKit.NSStackView _materialsStackView { get; set; }

		[Outlet]
		AppKit.NSTextField _materialTitleTextField { get; set; }

		[Outlet]
		AppKit.NSLayoutConstraint _orientationHeightConstraint { get; set; }

		[Outlet]
		AppKit.NSBox _orientationLine { get; set; }

		[Outlet]
		AppKit.NSTextField _orientationTextField { get; set; }

		[Outlet]
		RollStatusView _rollStatusView { get; set; }

		[Outlet]
		DYMORadioButton _verticalRadioButton { get; set; }

		[Action("detailsCancelActivated:")]
		partial void detailsCancelActivated(Foundation.NSObject sender);

		[Action("detailsOKActivated:")]
		partial void detailsOKActivated(Foundation.NSObject sender);

		void ReleaseDesignerOutlets()
		{
			if (_colorSchemeHeightConstraint != null)
			{
				_colorSchemeHeightConstraint.Dispose();
				_colorSchemeHeightConstraint = null;
			}

			if (_colorSchemesCollectionView != null)
			{
				_colorSchemesCollectionView.Dispose();
				_colorSchemesCollectionView = null;
			}

			if (_colorTitleTextField != null)
			{
				_colorTitleTextField.Dispose();
				_colorTitleTextField = null;
			}

			if (_detailsCancelButton != null)
			{
				_detailsCancelButton.Dispose();
				_detailsCancelButton = null;
			}

			if (_detailsLabelDetailsField != null)
			{
				_detailsLabelDetailsField.Dispose();
				_detailsLabelDetailsField = null;
			}

			if (_detailsLabelNameField != null)
			{
				_detailsLabelNameField.Dispose();
				_detailsLabelNameField = null;
			}

			if (_detailsLabelViewerControl != null)
			{
				_detailsLabelViewerControl.Dispose();
				_detailsLabelViewerControl = null;
			}

			if (_detailsOKButton != null)
			{
				_detailsOKButton.Dispose();
				_detailsOKButton = null;
			}

			if (_horizontalRadioButton != null)
			{
				_horizontalRadioButton.Dispose();
				_horizontalRadioButton = null;
			}

			if (_materialsStackView != null)
			{
				_materialsStackView.Dispose();
				_materialsStackView = null;
			}

			if (_materialTitleTextField != null)
			{
				_materialTitleTextField.Dispose();
				_materialTitleTextField = null;
			}

			if (_orientationHeightConstraint != null)
			{
				_orientationHeightConstraint.Dispose();
				_orientationHeightConstraint = null;
			}

			if (_orientationLine != null)
			{
				_orientationLine.Dispose();
				_orientationLine = null;
			}

			if (_orientationTextField != null)
			{
				_orientationTextField.Dispose();
				_orientationTextField = null;
			}

			if (_rollStatusView != null)
			{
				_rollStatusView.Dispose();
				_rollStatusView = null;
			}

			if (_verticalRadioButton != null)
			{
				_verticalRadioButton.Dispose();
				_verticalRadioButton = null;
			}
		}
	}
}
