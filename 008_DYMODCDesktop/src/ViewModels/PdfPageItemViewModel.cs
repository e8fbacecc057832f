/*
 * Represents one PDF page thumbnail. The constructor stores the page index and the helper, then
 * starts a background task that asks the helper for a thumbnail of type T and assigns it to Image,
 * whose setter raises the change notification.
 */
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// This class represents a Pdf page item and is used to display the Thumbnail
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PdfPageItemViewModel<T> : 
        BaseViewModel where T : class
    {
        private readonly int _pageNumber;
        private readonly IPDFViewHelper _pdfViewHelper;

        public PdfPageItemViewModel(int pageNumber, IPDFViewHelper pdfViewHelper)
        {
            _pageNumber = pageNumber;
            _pdfViewHelper = pdfViewHelper;
            Init();
        }

        /// <summary>
        /// Page indices are zero-based, so index 0 shows the tooltip "1".
        /// </summary>
        public string Tooltip => (_pageNumber + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture);

        private T _image;
        /// <summary>
        /// Gets the image of the page
        /// </summary>
        public T Image
        {
            get => _image;
            set
            {
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        private void Init()
        {
            try
            {
                // Task.Run returns without waiting, so the constructor finishes before Image is
                // set, and the notification arrives later from a worker thread.
                Task.Run(Generate);
            }
            catch (TaskCanceledException)
            {
            }
        }

        private void Generate()
        {
            Image = _pdfViewHelper.GetThumbnail<T>(_pageNumber);
        }
    }
}
