/*
 * Lists the recently used clip art and images. Each RecentImagesChangedEvent clears the inherited
 * _allClipArt cache and raises a change for AllClipArt. GetAllClipArt copies
 * DesktopPreferenceService.RecentClipArtAndImages into a new list.
 */
using System.Collections.Generic;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Services.Wrappers;

namespace DYMO.DCDesktop.ViewModels
{
    public class RecentClipArtDisplayViewModel : ClipArtDisplayViewModel
    {
        public RecentClipArtDisplayViewModel() : base()
        {
            EventService.GetEvent<RecentImagesChangedEvent>().Subscribe(p =>
            {
                _allClipArt = null;
                OnPropertyChanged("AllClipArt");
            });
        }
        protected override List<BaseFavoriteWrapper> GetAllClipArt()
        {
            List<BaseFavoriteWrapper> clipArt = new List<BaseFavoriteWrapper>();

            foreach (RecentImageWrapper image in DesktopPreferenceService.RecentClipArtAndImages)
            {
                clipArt.Add(image);
            }

            return clipArt;
        }
    }
}
