/*
 * Shows one rendered PDF page inside a bordered crop frame, letting the user rotate, zoom and crop
 * it before adding it or cancelling. InitializeBindings first renders the page into the view
 * model. It then binds the view model's scale to ScaleFactor and its rotation to the image view
 * through a converter. Each new scale or new rotated image runs UpdateCropArea. That method sizes
 * the crop frame and image view, recentres the scroll view through its margin constraints, and
 * reports a fit-to-window scale back to the view model. Image sizes are divided by
 * PDFHelper.PreScaleImage to get page units before any scaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.Storyboards.Dialogs
{
    [Register(nameof(PdfEditImageViewController))]
    public class PdfEditImageViewController : BaseVMNoNewViewController<PDFEditImageViewModel>  
    {
        /// <summary>
        /// Lower limits for the centring margins computed in ResizeScrollView. When the crop frame
        /// is larger than the visible area, the margins stop at these values and the scroll view
        /// scrolls instead.
        /// </summary>
        private const double MIN_VERTICAL_MARGIN = 10;
        private const double MIN_HORIZONTAL_MARGIN = 50;

        /// <summary>
        /// Destination of the one-way binding from the view model's ScaleFactor. A new value
        /// resizes the crop frame and image view, then passes the scale to the adorner so its
        /// handles match the displayed size.
        /// </summary>
        public float ScaleFactor
        {
            get => _scaleFactor;

            set
            {
                // Re-pushing the same value does nothing, so an unchanged scale causes no
                // relayout.
                if (_scaleFactor == value)
                {
                    return;
                }
                _scaleFactor = value;
                // False keeps the user's current crop rectangle; only a rotation resets it.
                UpdateCropArea(false);
                _imageAdorner.SetScaleFactor(_scaleFactor);
            }
        }

        float _backupScaleFactor = 1;
        /// <summary>
        /// Starts at 1, so the image is drawn at its page-unit size until a different scale is set.
        /// </summary>
        private float _scaleFactor = 1;

        #region Constructors

        public PdfEditImageViewController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public PdfEditImageViewController(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the dialog's views from the nib named "PdfImageEdit" in the main bundle.
        /// </summary>
        public PdfEditImageViewController() : base("PdfImageEdit", Foundation.NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Styles the dialog's views and, last, hands the adorner the image view and the view
        /// model's crop rectangle, so the view model must already be assigned when this runs.
        /// </summary>
        protected override void SetControlProperties()
        {
            _mainView.WantsLayer = true;
            _mainView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _titleView.WantsLayer = true;
            _titleView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

            _selectPageTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.UIMain, UIColors.TextColor);
            _selectPageTextField.StringValue = ImportPDFFile.EditImage;

            _cancelButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _cancelButton.Text = ImportPDFFile.Cancel;

            _rotateButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
            _rotateButton.Image = AppKit.NSImage.ImageNamed("rotate-icon");

            _addButton.Text = ImportPDFFile.AddImage;

            _workAreaBox.BorderColor = UIColors.BorderBrush;
            // Fills the work area with a tiled pattern made from the named image, shown wherever
            // the page image does not cover it.
            _workAreaBox.FillColor = NSColor.FromPatternImage(NSImage.ImageNamed("transparent-pattern"));

            _scrollView.AutohidesScrollers = true;
            _scrollView.DrawsBackground = false;
            _scrollView.AutohidesScrollers = true;
            _scrollView.AutomaticallyAdjustsContentInsets = false;
            // The scroll view is positioned only by the four margin constraints that
            // ResizeScrollView rewrites, not by an autoresizing mask.
            _scrollView.TranslatesAutoresizingMaskIntoConstraints = false;
            _cropArea.TranslatesAutoresizingMaskIntoConstraints = false;
            _cropArea.AutoresizesSubviews = false;
            _imageView.WantsLayer = true;
            _imageView.ImageAlignment = NSImageAlignment.Center;

            // zoom bar settings
            _zoomBarView.WantsLayer = true;
            _zoomBarView.Layer.BackgroundColor = UIColors.UIDetailColor.CGColor;

            _zoomInButton.ToolTip = ZoomBarLoc.ZoomIn;
            _zoomOutButton.ToolTip = ZoomBarLoc.ZoomOut;
            _zoomToFitButton.ToolTip = ZoomBarLoc.FitToScreen;
            _zoomSlider.ToolTip = ZoomBarLoc.ZoomLabel;

            _zoomSlider.TrackFillColor = UIColors.DYMOColor;

            _imageAdorner.SetTargetAndCroppedRect(_imageView, ViewModel.CroppedRect);
        }

        /// <summary>
        /// Renders the page into BitmapImageSource before any binding is added. The rotation
        /// converter below is built from the same PDFHelper and PageNumber.
        /// </summary>
        protected override void InitializeBindings()
        {
            ViewModel.BitmapImageSource = ViewModel.PDFHelper.GetImage<NSImage>(ViewModel.PageNumber);

            InitializeZoomBindings();

            // One-way: scale changes made in the view model (zoom commands, slider, fit) reach
            // ScaleFactor and so resize the crop area.
            Bindings.Add(Binding<float>.Create()
                        .FromSource(ViewModel, nameof(ViewModel.ScaleFactor))
                        .ToDestination(this, nameof(ScaleFactor))
                        .OneWay()
                        .Bind());

            // The converter turns RotationDegree into a rotated image of the page. Each new image
            // resets the crop to the whole rotated page, because the old crop coordinates belong
            // to the previous orientation.
            Bindings.Add(Binding<NSImage>.Create()
                        .FromSource(ViewModel, nameof(ViewModel.RotationDegree))
                        .ToDestination(_imageView, nameof(_imageView.Image))
                        .WithConverter(new RotatedPdfImageConvertor(ViewModel.PDFHelper, ViewModel.PageNumber))
                        .WithDestinationChangeTrigger((image) =>
                        {
                            UpdateCropArea(true);
                        })
                        .Bind());



            Bindings.Add(CommandBinding.Create()
                        .When(_rotateButton)
                        .Execute(ViewModel.RotateCommand)
                        .Bind());

            Bindings.Add(CommandBinding.Create()
                        .When(_cancelButton)
                        .Execute(ViewModel.CancelCommand)
                        .Bind());

            // The close button and the cancel button both run CancelCommand.
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_closeButton)
                        .Execute(ViewModel.CancelCommand)
                        .Bind());

            Bindings.Add(CommandBinding.Create()
                        .When(_addButton)
                        .Execute(ViewModel.AddCommand)
                        .Bind());
        }

        /// <summary>
        /// ZoomValues feeds the zoom button's list one-way. ZoomLevel is pushed to the zoom button
        /// and to the slider. The zoom button's ZoomLevelChanged event is the named path for user
        /// picks to flow back to the view model.
        /// </summary>
        private void InitializeZoomBindings()
        {
            this.Bindings.Add(Binding<List<double>>.Create()
                    .FromSource(this.ViewModel, nameof(this.ViewModel.ZoomValues))
                    .ToDestination(_zoomButton, nameof(_zoomButton.ZoomValues))
                    .OneWay()
                    .Bind());

            this.Bindings.Add(Binding<double>.Create()
                    .FromSource(this.ViewModel, nameof(this.ViewModel.ZoomLevel))
                    .ToDestination(_zoomButton, nameof(ZoomButton.CurrentZoom))
                    .OnDestinationEvent(_zoomButton, nameof(ZoomButton.ZoomLevelChanged))
                    .Bind());

            this.Bindings.Add(Binding<double>.Create()
                    .FromSource(this.ViewModel, nameof(this.ViewModel.ZoomLevel))
                    .ToDestination(_zoomSlider, nameof(NSSlider.DoubleValue))
                    .Bind());

            Bindings.Add(CommandBinding.Create()
                        .WhenButtonPressed(_zoomToFitButton)
                        .Execute(ViewModel.ZoomToFitCommand)
                        .Bind());

            Bindings.Add(CommandBinding.Create()
                        .WhenButtonPressed(_zoomInButton)
                        .Execute(ViewModel.ZoomInCommand)
                        .Bind());

            Bindings.Add(CommandBinding.Create()
                        .WhenButtonPressed(_zoomOutButton)
                        .Execute(ViewModel.ZoomOutCommand)
                        .Bind());
        }

        /// <summary>
        /// Centres the crop frame in the work area by setting equal opposite margins. Vertically it
        /// subtracts the zoom bar, the crop frame and the scroll view's own chrome (frame minus
        /// content size), halves the rest and subtracts 0.5. Example: height 600, zoom bar 40, crop
        /// 308, chrome 0 gives (600-40-308)/2-0.5 = 125.5 top and bottom. A negative result clamps
        /// to 10. Horizontally, width 800 and crop 508 give 145.5, with a floor of 50.
        /// </summary>
        private void ResizeScrollView()
        {
            double vertOffset = (double)((_workAreaView.Frame.Height - _zoomBarView.Frame.Height - _cropArea.Frame.Height - (_scrollView.Frame.Height - _scrollView.ContentSize.Height)) / 2) - 0.5;
            _scrollTopMargin.Constant = (NFloat)Math.Max(MIN_VERTICAL_MARGIN, vertOffset);
            _scrollBottomMargin.Constant = (NFloat)Math.Max(MIN_VERTICAL_MARGIN, vertOffset);

            double horOffset = (double)((_workAreaView.Frame.Width - _cropArea.Frame.Width - (_scrollView.Frame.Width - _scrollView.ContentSize.Width)) / 2) - 0.5;
            _scrollLeftMargin.Constant = (NFloat)Math.Max(MIN_HORIZONTAL_MARGIN, horOffset);
            _scrollRightMargin.Constant = (NFloat)Math.Max(MIN_HORIZONTAL_MARGIN, horOffset);

            // Recomputes the fit scale on every crop update, so the view model always holds the
            // value for the current view sizes and orientation.
            ViewModel.SetZoomToFitScaleFactor(GetZoomToFitScaleFactor());
        }

        /// <summary>
        /// Finds the largest scale at which the whole page fits. The usable area is the work area
        /// minus the zoom bar, the scroll chrome, fixed insets (100 horizontal, 20 vertical) and 8
        /// for a scrollbar. The smaller of the width and height ratios against the page-unit size
        /// is returned. Example: usable 692 by 532 with a 400 by 300 page gives min(1.73, 1.77) =
        /// 1.73. It reads the image without a null check, relying on UpdateCropArea having checked
        /// first.
        /// </summary>
        private NFloat GetZoomToFitScaleFactor()
        {
            const double horInsets = 100;
            const double vertInsets = 20;
            const double scrollbarSize = 8;
            double workingHeight = (double)(_workAreaView.Frame.Height - _zoomBarView.Frame.Height - (_scrollView.Frame.Height - _scrollView.ContentSize.Height)) - vertInsets - scrollbarSize;
            double workingWidth = (double)(_workAreaView.Frame.Width - (_scrollView.Frame.Width - _scrollView.ContentSize.Width)) - horInsets - scrollbarSize;

            CGSize originalSize = _imageView.Image.Size;

            double scaledWidth = (double)originalSize.Width / ViewModel.PDFHelper.PreScaleImage;
            double scaledHeight = (double)originalSize.Height / ViewModel.PDFHelper.PreScaleImage;
            double ratio = workingWidth / scaledWidth;
            ratio = Math.Min(ratio, workingHeight / scaledHeight);
            return (NFloat)ratio;
        }

        /// <summary>
        /// Sizes the crop frame to the scaled page plus 8 points, a 4-point border on each side,
        /// and places the image view inside that border. Example: a 1200 by 900 image with
        /// PreScaleImage 3 and scale 0.5 gives 400 by 300 page units, a 208 by 158 crop frame, and
        /// a 200 by 150 image view at (4,4). With byRotate set, it also resets the crop rectangle.
        /// </summary>
        private void UpdateCropArea(bool byRotate)
        {
            // Nothing is laid out until the converter has produced an image.
            if (_imageView.Image == null)
            {
                return;
            }

            CGSize originalSize = _imageView.Image.Size;
            CGRect rect = new CGRect(0, 0,
                                     originalSize.Width / ViewModel.PDFHelper.PreScaleImage * ScaleFactor + 8,
                                     originalSize.Height / ViewModel.PDFHelper.PreScaleImage * ScaleFactor + 8);
            _cropArea.Frame = rect;

            CGRect inset = rect.Inset(4, 4);
            _imageView.Frame = inset;

            // Runs after both frames are set, because ResizeScrollView reads the new crop frame
            // and the adorner follows the new image view frame.
            ResizeScrollView();
            _imageAdorner.UpdateFrame();

            if (byRotate)
            {
                // The crop rectangle is kept in unscaled page units. After a rotation it covers
                // the whole page, from the origin to the page-unit size, and the adorner then
                // reloads it from the view model.
                ViewModel.CroppedRect.Location = new DYMOPoint(0, 0);
                ViewModel.CroppedRect.Size = new DYMOSize((float)((double)originalSize.Width / ViewModel.PDFHelper.PreScaleImage), (float)((double)originalSize.Height / ViewModel.PDFHelper.PreScaleImage));
                _imageAdorner.UpdateCroppedRectFromViewModel();
            }
        }

        [Outlet]
        private DYMOButton _addButton { get; set; }

        [Outlet]
        private DYMOButton _cancelButton { get; set; }

        [Outlet]
        private NSButton _closeButton { get; set; }

        /// <summary>
        /// Bordered container sized in UpdateCropArea to enclose the image view.
        /// </summary>
        [Outlet]
        private NSView _cropArea { get; set; }

        /// <summary>
        /// Overlay on the image view that shows and edits the view model's crop rectangle.
        /// </summary>
        [Outlet]
        private CropImageAdorner _imageAdorner { get; set; }

        [Outlet]
        private NSImageView _imageView { get; set; }

        [Outlet]
        private NSView _mainView { get; set; }

        [Outlet]
        private DYMOButton _rotateButton { get; set; }

        /// <summary>
        /// The four scroll margin constraints are overwritten by ResizeScrollView on every crop
        /// update.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint _scrollBottomMargin { get; set; }

        [Outlet]
        private NSLayoutConstraint _scrollLeftMargin { get; set; }

        [Outlet]
        private NSLayoutConstraint _scrollRightMargin { get; set; }

        [Outlet]
        private NSLayoutConstraint _scrollTopMargin { get; set; }

        [Outlet]
        private NSScrollView _scrollView { get; set; }

        [Outlet]
        private NSTextField _selectPageTextField { get; set; }

        [Outlet]
        private NSView _titleView { get; set; }

        [Outlet]
        private NSBox _workAreaBox { get; set; }

        [Outlet]
        private NSView _workAreaView { get; set; }

        [Outlet]
        private NSView _zoomBarView { get; set; }

        [Outlet]
        private ZoomButton _zoomButton { get; set; }

        [Outlet]
        private NSButton _zoomInButton { get; set; }

        [Outlet]
        private NSButton _zoomOutButton { get; set; }

        [Outlet]
        private NSSlider _zoomSlider { get; set; }

        [Outlet]
        private NSButton _zoomToFitButton { get; set; }

        /// <summary>
        /// Disposes each outlet and clears its reference. The null checks make the method harmless
        /// for outlets that were never connected or were already released.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_addButton != null)
            {
                _addButton.Dispose();
                _addButton = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_closeButton != null)
            {
                _closeButton.Dispose();
                _closeButton = null;
            }

            if (_imageAdorner != null)
            {
                _imageAdorner.Dispose();
                _imageAdorner = null;
            }

            if (_imageView != null)
            {
                _imageView.Dispose();
                _imageView = null;
            }

            if (_mainView != null)
            {
                _mainView.Dispose();
                _mainView = null;
            }

            if (_rotateButton != null)
            {
                _rotateButton.Dispose();
                _rotateButton = null;
            }

            if (_scrollBottomMargin != null)
            {
                _scrollBottomMargin.Dispose();
                _scrollBottomMargin = null;
            }

            if (_scrollLeftMargin != null)
            {
                _scrollLeftMargin.Dispose();
                _scrollLeftMargin = null;
            }

            if (_scrollRightMargin != null)
            {
                _scrollRightMargin.Dispose();
                _scrollRightMargin = null;
            }

            if (_scrollTopMargin != null)
            {
                _scrollTopMargin.Dispose();
                _scrollTopMargin = null;
            }

            if (_scrollView != null)
            {
                _scrollView.Dispose();
                _scrollView = null;
            }

            if (_selectPageTextField != null)
            {
                _selectPageTextField.Dispose();
                _selectPageTextField = null;
            }

            if (_cropArea != null)
            {
                _cropArea.Dispose();
                _cropArea = null;
            }

            if (_titleView != null)
            {
                _titleView.Dispose();
                _titleView = null;
            }

            if (_workAreaBox != null)
            {
                _workAreaBox.Dispose();
                _workAreaBox = null;
            }

            if (_workAreaView != null)
            {
                _workAreaView.Dispose();
                _workAreaView = null;
            }

            if (_zoomBarView != null)
            {
                _zoomBarView.Dispose();
                _zoomBarView = null;
            }

            if (_zoomButton != null)
            {
                _zoomButton.Dispose();
                _zoomButton = null;
            }

            if (_zoomInButton != null)
            {
                _zoomInButton.Dispose();
                _zoomInButton = null;
            }

            if (_zoomOutButton != null)
            {
                _zoomOutButton.Dispose();
                _zoomOutButton = null;
            }

            if (_zoomSlider != null)
            {
                _zoomSlider.Dispose();
                _zoomSlider = null;
            }

            if (_zoomToFitButton != null)
            {
                _zoomToFitButton.Dispose();
                _zoomToFitButton = null;
            }
        }
    }
}
