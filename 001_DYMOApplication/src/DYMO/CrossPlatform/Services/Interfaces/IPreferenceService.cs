using System.Collections.Generic;
using System.Collections.ObjectModel;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The user's preferences: default label objects, favorites and recently used files, images
    /// and label infos.
    /// </summary>
    public interface IPreferenceService
    {
        bool IsFirstRun { get; set; }

        /// <summary>
        /// A new object of that kind with the properties last saved as default.
        /// </summary>
        T GetDefaultLabelObject<T>() where T : ILabelObject;

        /// <summary>
        /// Keeps the object's properties as the default for new objects of its kind.
        /// </summary>
        void SaveDefaultLabelObject<T>(T labelObject, ILabelInfo<IPaperInfo> labelInfo) where T : ILabelObject;

        IEnumerable<FavoriteLabelWrapper> FavoriteFiles { get; }

        IEnumerable<FavoriteClipArtWrapper> FavoriteClipArt { get; }

        IEnumerable<FavoriteImageWrapper> FavoriteImages { get; }

        /// <summary>
        /// Recently used images and clip art, latest first.
        /// </summary>
        IEnumerable<RecentImageWrapper> RecentClipArtAndImages { get; }

        /// <param name="maxCount">The number of entries kept.</param>
        void AddClipArtOrImageToRecent(RecentImageWrapper image, int maxCount);

        /// <summary>
        /// Recently saved or opened label files, latest first.
        /// </summary>
        IEnumerable<FavoriteLabelWrapper> RecentlySavedFiles { get; }

        void AddLabelToRecent(FavoriteLabelWrapper label);

        IEnumerable<DataFileWrapper> RecentlyOpenedDataFiles { get; }

        void AddDataFileToRecent(DataFileWrapper dataFile);

        /// <summary>
        /// Recently used label infos, latest first.
        /// </summary>
        Collection<ILabelInfo<IPaperInfo>> RecentlySavedLabelInfos { get; }

        /// <param name="isSaved">True when a label of that label info was saved; false when it
        /// was printed.</param>
        void AddLabelInfoToRecent(ILabelInfo<IPaperInfo> labelInfo, bool isSaved);

        /// <summary>
        /// The continuous label info last used, by size.
        /// </summary>
        ILabelInfo<IPaperInfo> LastUsedCartridgeBySize { get; }

        void ClearPreferences();
    }
}
