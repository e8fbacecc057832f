/*
 * Lists and opens clip art stored as embedded manifest resources of the DYMO.DCDesktop assembly.
 * Resource names are read as the ClipArt prefix, then a category segment, then an optional region
 * segment, then the file name. Categories are the distinct segments right after the prefix.
 * Listing one category also filters out entries whose region segment names another region than the
 * current one. GetClipArt opens a resource stream by name through ResourceLoader.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Services
{
    public static class ClipArtManager
    {
        #region Fields

        /// <summary>
        /// Equals the prefix length, so the category segment starts just after the prefix's
        /// trailing dot.
        /// </summary>
        private static readonly int StartCategoryNameIndex = ResourcesImagesClipArtPrefix.Length;

        private const string ResourcesImagesClipArtPrefix = "DYMO.DCDesktop.Resources.Images.ClipArt.";
        private const string AccordionIcons = "Accordion_Icons";

        /// <summary>
        /// Filled on the first read of DYMODCDesktopAssembly and reused after that.
        /// </summary>
        private static Assembly _dymoDcDesktopAssembly;

        /// <summary>
        /// Contains the DYMO.DCDesktop <see cref="Assembly"/>.
        /// </summary>
        public static Assembly DYMODCDesktopAssembly => _dymoDcDesktopAssembly ?? 
            (_dymoDcDesktopAssembly = Assembly.Load(new AssemblyName("DYMO.DCDesktop")));

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets all clip art directories.
        /// </summary>
        /// <returns>All clip art directories. Like: Business</returns>
        public static EnumerableCollection<string> GetAllClipArtDirectories()
        {
            // Every clip art file repeats its category, so Distinct is needed to leave one name
            // per category. The Accordion_Icons folder shares the prefix but is not offered as a
            // category.
            return new EnumerableCollection<string>(
                DYMODCDesktopAssembly
                    .GetManifestResourceNames()
                    .Where(resourceName => resourceName.StartsWith(ResourcesImagesClipArtPrefix, StringComparison.Ordinal))
                    .Select(GetCategoryName)
                    .Where(category => !string.Equals(category, AccordionIcons))
                    .Distinct());
        }

        /// <summary>
        /// Returns all clip arts in specific directory.
        /// </summary>
        /// <param name="directory">Directory.</param>
        /// <returns>All clip arts in specific directory.</returns>
        public static EnumerableCollection<string> GetAllClipArtInDirectory(string directory)
        {
            // The trailing dot keeps "Business" from also matching resources of a category such as
            // "BusinessCards".
            var directoryPrefix = ResourcesImagesClipArtPrefix + directory + ".";
            // The current region is read once and used for every resource name in the query.
            var currentRegion = DYMORegionHelper.CurrentRegion;
            return new EnumerableCollection<string>(
                DYMODCDesktopAssembly
                    .GetManifestResourceNames()
                    .Where(resourceName => resourceName.StartsWith(directoryPrefix, StringComparison.Ordinal) && 
                                           IsRegionConform(currentRegion, resourceName, directoryPrefix)));
        }

        /// <summary>
        /// Returns specific Clip Art.
        /// </summary>
        /// <param name="fileName">File name. Should contain path to file like: Legal.Horse.png.</param>
        /// <returns>Stream of the Clip Art.</returns>
        public static Stream GetClipArt(string fileName)
        {
            return ResourceLoader.GetEmbeddedResourceStream(DYMODCDesktopAssembly, fileName);
        }

        #endregion

        #region Private Methods

        private static string GetCategoryName(string resourceName)
        {
            // For "DYMO.DCDesktop.Resources.Images.ClipArt.Business.Phone.png" this takes the text
            // between the prefix and the next dot, "Business". It relies on at least one dot
            // following the category.
            return resourceName.Substring(StartCategoryNameIndex,
                resourceName.IndexOf('.', StartCategoryNameIndex) - StartCategoryNameIndex);
        }

        private static bool IsRegionConform(EDYMO_Region currentRegion, string resourceName, string directoryPrefix)
        {
            // When the current region is All, every resource is shown whatever its tag.
            if (currentRegion == EDYMO_Region.All)
                return true;

            var resourceRegion = GetRegion(resourceName, directoryPrefix);

            // Resources tagged All, and resources with no region segment (which GetRegion reports
            // as All), are shown in every region.
            return resourceRegion == EDYMO_Region.All || currentRegion == resourceRegion;
        }

        private static EDYMO_Region GetRegion(string resourceName, string directoryPrefix)
        {
            var index = directoryPrefix.Length;

            // Tries to read the segment after the directory prefix, up to the next dot, as an
            // EDYMO_Region name. For an untagged file such as "...Business.Phone.png" that segment
            // is "Phone", the parse fails, and the code falls through.
            if (Enum.TryParse(resourceName.Substring(index, resourceName.IndexOf('.', index) - index),
                out EDYMO_Region region))
            {
                return region;
            }

            // A segment that is not a region name means the resource carries no region tag.
            return EDYMO_Region.All;
        }

        #endregion
    }
}
