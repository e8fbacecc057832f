/*
 * Shows the user's favorite clip art and favorite images together as one list of favorites.
 * GetAllClipArt builds that list from the preference service, and a change to either kind of
 * favorite clears the cached _allClipArt and raises AllClipArt so bindings read the list again.
 */
using System.Collections.Generic;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Wrappers;

namespace DYMO.DCDesktop.ViewModels
{
    public class FavoriteClipArtDisplayViewModel : ClipArtDisplayViewModel
    {
        public FavoriteClipArtDisplayViewModel()
        {
            // Both favorite events share one handler, so a change to images or to clip art
            // refreshes the same combined list.
            EventService.GetEvent<FavoriteImagesChangedEvent>().Subscribe(OnFavsChanged);
            EventService.GetEvent<FavoriteClipArtChangedEvent>().Subscribe(OnFavsChanged);
        }

        protected override List<BaseFavoriteWrapper> GetAllClipArt()
        {
            List<BaseFavoriteWrapper> favs = new List<BaseFavoriteWrapper>();

            // Clip art favorites come first, then image favorites, and the result keeps that
            // order.
            foreach (FavoriteClipArtWrapper fw in DesktopPreferenceService.FavoriteClipArt)
                favs.Add(fw);

            foreach (FavoriteImageWrapper fw in DesktopPreferenceService.FavoriteImages)
                favs.Add(fw);

            return favs;
        }

        protected override void OnFavoriteChanged(FavoriteChangedArgs args)
        {
            // Other favorite types are ignored, because this list holds only clip art and images.
            if (args.FavType == EFavoriteType.ClipArt || args.FavType == EFavoriteType.Image)
            {
                this._allClipArt = null;
                this.OnPropertyChanged("AllClipArt");
            }
        }

        private void OnFavsChanged(object obj)
        {
            this._allClipArt = null;
            this.OnPropertyChanged("AllClipArt");
        }
    }
}
