/*
 * Drives a dialog that shows a PDF page bitmap and lets the user zoom, rotate and crop it before
 * adding it. Every zoom change goes through ZoomLevel, which rounds to two decimals, clamps to 0.1
 * to 4 and copies the result into ScaleFactor; ListCurrentZoom shows the level only when it equals
 * a preset. The view supplies BitmapImageSource and CroppedRect. Add asks the PDF helper for a
 * base64 image cropped and rotated from them, stores it in Base64CroppedImage and closes the
 * window with true, while Cancel closes it with false.
 */
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.LabelAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("PdfEditImage", "PdfEditImage")]
    public class PDFEditImageViewModel : BaseViewModelWithServices
    {
        #region Members

        private const double MAX_ZOOM = 4;
        private const double MIN_ZOOM = 0.1;
        private const double ZOOM_DELTA = 0.1;
        private const float INITIAL_ZOOM = 0.45f;

        private double _zoomToFitScaleFactor = 1;
        private double _zoomLevel = 1;
        /// <summary>
        /// These are the presets offered in the zoom list; the largest, 4, is also handed to the
        /// helper as PreScaleImage by the constructor.
        /// </summary>
        private List<double> _zoomValues = new List<double>() { 0.1, 0.25, 0.5, 1, 1.50, 2, 3, 4 };

        private ERotation _rotationDegree;
        private IPDFViewHelper _pdfHelper;

        private DelegateCommand _zoomOutCommand;
        private DelegateCommand _zoomInCommand;
        private DelegateCommand _zoomToFitCommand;
        private float _scaleFactor;
        private DelegateCommand _addCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _rotateCommand;

        #endregion  
        #region Properties 

        public int PageNumber { get; }

        /// <summary>
        /// Starts as a zero-size rectangle at the origin until the view sets it.
        /// </summary>
        public DYMORect CroppedRect { get; set; } = new DYMORect(new DYMOPoint(0, 0), new DYMOSize(0, 0));

        public ERotation RotationDegree
        {
            get { return _rotationDegree; }
            private set
            {
                _rotationDegree = value;
                OnPropertyChanged(nameof(RotationDegree));
            }
        }

        /// <summary>
        /// The service locator is used only while the field is null; the constructor assigns the
        /// helper directly.
        /// </summary>
        public IPDFViewHelper PDFHelper => _pdfHelper ?? (_pdfHelper = ServiceLocator.Instance.CreateTypeFromInterface<IPDFViewHelper>());

        public object BitmapImageSource { get; set; }

        public string Base64CroppedImage { get; set; }

        public double ZoomLevel
        { 
            get => _zoomLevel;
            set
            {
                if (_zoomLevel != value)
                {
                    // Rounding removes floating error from 0.1 steps: the float 0.45f arrives as
                    // about 0.44999999 and is stored as 0.45, and 0.45 + 0.1 is stored as 0.55, so
                    // presets can be matched exactly.
                    _zoomLevel = Math.Round(value, 2);

                    // Example: zooming out from 0.15 gives 0.05, which is clamped up to 0.1;
                    // zooming in from 3.95 gives 4.05, which is clamped down to 4.
                    if (_zoomLevel < MIN_ZOOM)
                    {
                        _zoomLevel = MIN_ZOOM;
                    }

                    if (_zoomLevel > MAX_ZOOM)
                    {
                        _zoomLevel = MAX_ZOOM;
                    }

                    ScaleFactor = (float)_zoomLevel;
                }
                // These are raised even when the value is unchanged, so both bindings refresh on
                // every assignment.
                OnPropertyChanged(nameof(ZoomLevel));
                OnPropertyChanged(nameof(ListCurrentZoom));
            }
        }

        public ICommand ZoomOutCommand => _zoomOutCommand ?? (_zoomOutCommand = new DelegateCommand(OnZoomOut));

        private void OnZoomOut()
        {
            ZoomLevel = ZoomLevel - ZOOM_DELTA;
        }

        public ICommand ZoomInCommand => _zoomInCommand ?? (_zoomInCommand = new DelegateCommand(OnZoomIn));

        private void OnZoomIn()
        {
            ZoomLevel = ZoomLevel + ZOOM_DELTA;
        }

        public ICommand ZoomToFitCommand => _zoomToFitCommand ?? (_zoomToFitCommand = new DelegateCommand(OnZoomToFit));

        private void OnZoomToFit()
        {
            ZoomLevel = _zoomToFitScaleFactor;
        }

        public double? ListCurrentZoom
        {
            // Example: the initial 0.45 is not a preset, so this is null and the list shows no
            // selection; after 0.5 is picked it matches and is returned.
            get => ZoomValues.Contains(ZoomLevel) ? ZoomLevel : (double?)null;
            set
            {
                if (value.HasValue)
                {
                    ZoomLevel = value.Value;
                }
                OnPropertyChanged(nameof(ListCurrentZoom));
            }
        }

        public List<double> ZoomValues => _zoomValues;

        public float ScaleFactor
        {
            get => _scaleFactor;
            set
            {
                _scaleFactor = value;
                OnPropertyChanged(nameof(ScaleFactor));
            }
        }

        /// <summary>
        /// Sets the target of ZoomToFit, which is 1 until this is called; the value is clamped only
        /// when ZoomToFit assigns it to ZoomLevel.
        /// </summary>
        public void SetZoomToFitScaleFactor(double scaleFactor)
        {
            _zoomToFitScaleFactor = scaleFactor;
        }

        #endregion  
        #region Constructor

        public PDFEditImageViewModel(int pageNumber, IPDFViewHelper pdfHelper)
        {
            RotationDegree = ERotation.ROTATION_NONE;
            ZoomLevel = INITIAL_ZOOM;
            ScaleFactor = INITIAL_ZOOM;
            PageNumber = pageNumber;
            _pdfHelper = pdfHelper;
            _pdfHelper.PreScaleImage = _zoomValues.Max();

        }

        #endregion  
        #region Commands

        public ICommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(OnAdd));

        private void OnAdd()
        {
            CropImageAndInsert();
            UserInteractionService.CloseActiveWindow(true);
        }

        private void CropImageAndInsert()
        {
            Base64CroppedImage = PDFHelper.GetBase64StringFromSourceCropped(BitmapImageSource, CroppedRect, RotationDegree);
        }

        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(OnCancel));

        private void OnCancel()
        {
            UserInteractionService.CloseActiveWindow(false);
        }

        public ICommand RotateCommand => _rotateCommand ?? (_rotateCommand = new DelegateCommand(OnRotate));

        private void OnRotate()
        {
            // Each press steps through none, 90, 180 and 270 and back to none; any other value
            // stays as it is.
            switch (RotationDegree)
            {
                case ERotation.ROTATION_NONE:
                    RotationDegree = ERotation.ROTATION_90;
                    break;
                case ERotation.ROTATION_90:
                    RotationDegree = ERotation.ROTATION_180;
                    break;
                case ERotation.ROTATION_180:
                    RotationDegree = ERotation.ROTATION_270;
                    break;
                case ERotation.ROTATION_270:
                    RotationDegree = ERotation.ROTATION_NONE;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
