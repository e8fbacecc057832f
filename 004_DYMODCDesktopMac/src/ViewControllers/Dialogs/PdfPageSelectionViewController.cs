/*
 * Presents the pages of a PDF as a grid of square thumbnails and records the page the user picks
 * in the view model. SetControlProperties styles the views, registers the thumbnail item nib, sets
 * the grid's layout and routes selection changes to ThumbnailSelectionChanged. InitializeBindings
 * builds the data source from the view model's PDF helper and page list, and binds the buttons to
 * commands. Both the cancel and the close buttons run the cancel command; the select button runs
 * the select command.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
	[Register("PdfPageSelectionViewController")]
    public partial class PdfPageSelectionViewController : BaseVMNoNewViewController<PDFPageSelectionViewModel>
	{
		/// <summary>
		/// Used for both the width and the height of each item, so every thumbnail cell is a 130 by
		/// 130 point square.
		/// </summary>
		private const float THUMBNAIL_SIZE = 130;

		public PdfPageSelectionViewController(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public PdfPageSelectionViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public PdfPageSelectionViewController() : base("PdfPageSelection", NSBundle.MainBundle)
		{
			Initialize();
		}

        private void Initialize()
		{
		}

		protected override void SetControlProperties()
		{
			_mainView.WantsLayer = true;
			_mainView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

			_titleView.WantsLayer = true;
			_titleView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

			_selectPageTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
			_selectPageTextField.StringValue = ImportPDFFile.SelectPage;

			_cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
			_cancelButton.Text = ImportPDFFile.Cancel;
			_selectButton.Text = ImportPDFFile.Select;

			// The registration uses the item's DefaultIdentifier, so the data source must create
			// items with that same identifier.
			_thumbnailCollectionView.RegisterNib(new NSNib(nameof(PdfThumbnailCollectionViewItem), NSBundle.MainBundle), PdfThumbnailCollectionViewItem.DefaultIdentifier);

			var collectionViewDelegate = new CollectionViewChangedDelegate();
			collectionViewDelegate.SelectionChanged += ThumbnailSelectionChanged;
			_thumbnailCollectionView.Delegate = collectionViewDelegate;
			NSCollectionViewFlowLayout collectionLayout = _thumbnailCollectionView.CollectionViewLayout as NSCollectionViewFlowLayout;
			// With both spacings at zero, cells touch edge to edge, and the number of cells per
			// row depends only on the view width divided by 130.
			collectionLayout.MinimumInteritemSpacing = 0;
			collectionLayout.MinimumLineSpacing = 0;
			collectionLayout.ItemSize = new CGSize(THUMBNAIL_SIZE, THUMBNAIL_SIZE);
		}

		protected override void InitializeBindings()
		{
			var dataSource = new PdfThumbnailsCollectionViewDataSource(ViewModel.PDFHelper);
			// The page list is set after the data source is built and before the collection view
			// is given it.
			dataSource.Pages = ViewModel.Pages;
			_thumbnailCollectionView.DataSource = dataSource;

			Bindings.Add(CommandBinding.Create().When(_cancelButton).Execute(ViewModel.CancelCommand).Bind());
			Bindings.Add(CommandBinding.Create().WhenButtonPressed(_closeButton).Execute(ViewModel.CancelCommand).Bind());
			Bindings.Add(CommandBinding.Create().When(_selectButton).Execute(ViewModel.SelectCommand).Bind());
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			// This reads View.Window, so it relies on the window already being set when the view
			// is about to appear.
			View.Window.RemoveTitlebar();
		}

		#region Event handlers

		private void ThumbnailSelectionChanged(object sender, EventArgs e)
		{
			// An empty selection changes nothing, so the view model keeps the page number it last
			// had.
			if (_thumbnailCollectionView.SelectionIndexPaths.Count == 0)
			{
				return;
			}
			// Only one selected index path is read, even if more are selected.
			NSIndexPath selectedIndexPath = _thumbnailCollectionView.SelectionIndexPaths.First() as NSIndexPath;
			PdfThumbnailCollectionViewItem selectedItem = _thumbnailCollectionView.GetItem(selectedIndexPath) as PdfThumbnailCollectionViewItem;
			ViewModel.SelectedPageNumber = selectedItem.PageNumber;
		}

		#endregion
	}
}
