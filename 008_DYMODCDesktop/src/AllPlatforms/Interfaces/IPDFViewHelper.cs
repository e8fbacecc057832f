using System.Collections.Generic;
using DYMO.LabelAPI;

namespace DYMO.Application.AllPlatforms.Interfaces
{
    /// <summary>
    /// Renders the pages of a PDF file chosen for an image object; the platform supplies it.
    /// </summary>
    public interface IPDFViewHelper
    {
        /// <summary>
        /// Scale applied to a page before it is shown.
        /// </summary>
        double PreScaleImage { get; set; }

        /// <summary>
        /// The PDF file; setting it copies the file to a temporary place.
        /// </summary>
        string OriginalFile { get; set; }

        List<string> PreviewImageFiles { get; }

        int PageCount { get; }

        void DeleteTempFiles();

        /// <summary>
        /// The part of the page image inside the rectangle, rotated, as a base64 image.
        /// </summary>
        string GetBase64StringFromSourceCropped(object source, DYMORect rect, ERotation rotation);

        T GetThumbnail<T>(int pageNumber) where T : class;

        T GetImage<T>(int pageNumber) where T : class;

        T GetHiQualityImage<T>(int pageNumber, ERotation rotation) where T : class;
    }
}
