/*
 * Shows one PDF page thumbnail in a collection view. PageNumber is written into the image view's
 * tooltip. Setting Image hides the image view when no image is given. Selection shows a colored
 * border, and repeated assignments of the same selection state are skipped.
 */
using System.Globalization;
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Wrappers;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("PdfThumbnailCollectionViewItem")]
    public class PdfThumbnailCollectionViewItem : NSCollectionViewItem
    {
        /// <summary>
        /// A public constant for identifying this item kind.
        /// </summary>
        public const string DefaultIdentifier = "pdfThumbnailItem";
        private int _pageNumber;
        
        public override bool Selected
        {
            get => base.Selected;
            set
            {
                // Unchanged assignments return early, so the border is only touched on a real
                // change.
                if (base.Selected == value)
                    return;

                base.Selected = value;
                _mainBox.BorderColor = Selected ? UIColors.DYMOColor : UIColors.Transparent;
            }
        }

        /// <summary>
        /// Gets or sets the number of page to display in tooltip of the image view.
        /// </summary>
        public int PageNumber
        {
            get => _pageNumber;
            set
            {
                _pageNumber = value;
                // Formatted with the current UI culture, so page 3 gives the tooltip "3" under the
                // usual digit settings.
                _imageView.ToolTip = _pageNumber.ToString(CultureInfo.CurrentUICulture);
            }
        }

        public NSImage Image
        {
            // There is no backing field; the image lives only in the image view, so the image view
            // must be connected before reads or writes.
            get => _imageView.Image;
            set
            {
                _imageView.Image = value;
                // Assigning null clears and hides the image view, leaving the box visible.
                _imageView.Hidden = value == null;
            }
        }

        #region Constructors
        
        public PdfThumbnailCollectionViewItem (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public PdfThumbnailCollectionViewItem (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
        #endregion

        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();

            _mainBox.BorderColor = UIColors.Transparent;
        }

        #region Outlets
        [Outlet]
        private NSImageView _imageView { get; set; }

        [Outlet]
        private NSBox _mainBox { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_imageView != null)
            {
                _imageView.Dispose();
                _imageView = null;
            }

            if (_mainBox != null)
            {
                _mainBox.Dispose();
                _mainBox = null;
            }
        }
        #endregion
    }
}
