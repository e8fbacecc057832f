/*
 * Lists clip art images found on disk, groups them by translated folder name, and tracks selection
 * and favorite state for a picker view. The flat list is built on the first read of AllClipArt,
 * and Groups is derived from it and cached too, so neither picks up files added later. Selection
 * and add requests are passed outward through events rather than acted on here. A favorite-changed
 * event refreshes the matching wrappers before FavoritesChanged is raised.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.Wrappers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    public class ClipArtDisplayViewModel : BaseViewModelWithServices
    {
        #region Properties

        /// <summary>
        /// Protected, so subclasses can reach the same cache; null until AllClipArt is first read.
        /// </summary>
        protected IEnumerable<BaseFavoriteWrapper>? _allClipArt;

        private IEnumerable<ClipArtGroup>? _groups;
        private BaseFavoriteWrapper? _selectedImage;
        private DelegateCommand<BaseFavoriteWrapper>? _addClipArtCommand;

        #endregion
        #region Events

        public event EventHandler<BaseFavoriteWrapper>? SelectedClipArtChanged;
        public event EventHandler<BaseFavoriteWrapper>? ClipArtAddRequested;
        public event EventHandler? FavoritesChanged;

        #endregion
        #region Observables

        public IEnumerable<BaseFavoriteWrapper> AllClipArt
        {
            get
            {
                if (_allClipArt == null)
                    _allClipArt = GetAllClipArt();

                return _allClipArt;
            }
        }

        public IEnumerable<ClipArtGroup> Groups
        {
            get
            {
                // Only FavoriteClipArtWrapper items are grouped, so other wrapper types in
                // AllClipArt never appear here; groups keep the order in which each CategoryName
                // is first seen.
                return _groups ?? (_groups = AllClipArt.OfType<FavoriteClipArtWrapper>()
                                                       .GroupBy(x => x.CategoryName)
                                                       .Select(x => new ClipArtGroup() { Header = x.Key, Items = x.ToList() }).ToList());
            }
        }

        public BaseFavoriteWrapper? SelectedImage
        {
            get { return _selectedImage; }
            set
            {
                // Null or invalid values are dropped silently: the previous selection stays, and
                // neither the notice nor SelectedClipArtChanged fires.
                if (value != null &&
                    value.IsValid())
                {
                    _selectedImage = value;
                    OnPropertyChanged(nameof(SelectedImage));

                    SelectedClipArtChanged?.Invoke(this, value);
                }
            }
        }

        public ICommand AddClipArtCommand => _addClipArtCommand ?? (_addClipArtCommand = new DelegateCommand<BaseFavoriteWrapper>(OnAddClipArt, CanAddClipArt));

        private void OnAddClipArt(BaseFavoriteWrapper? wrapper)
        {
            ClipArtAddRequested?.Invoke(this, wrapper);
        }

        private bool CanAddClipArt(BaseFavoriteWrapper? wrapper)
        {
            // The wrapper is not checked; adding is allowed for any item whenever the label layout
            // is not locked.
            return !LabelService.LockedLayout;
        }

        #endregion

        public ClipArtDisplayViewModel() : base()
        {
            EventService.GetEvent<FavoriteChangedEvent>().Subscribe(OnFavoriteChanged);
        }

        #region General Methods

        protected virtual List<BaseFavoriteWrapper> GetAllClipArt()
        {
            List<BaseFavoriteWrapper> outWrappers = new List<BaseFavoriteWrapper>();
            var dirs = ClipArtManager.GetAllClipArtDirectories();


            foreach (string directory in dirs)
            {
                IEnumerable<string> imageFiles = ClipArtManager.GetAllClipArtInDirectory(directory);
                // Path.GetFileName takes the last path segment, so a folder ending in "Animals"
                // gives the key "Animals" before translation; two folders whose names translate
                // alike end up in one group.
                TranslatedStringWrapper translatedDirectoryName = new TranslatedStringWrapper(Path.GetFileName(directory));
                string dirName = translatedDirectoryName.TranslatedValue;

                foreach (string file in imageFiles)
                {
                    var wrapper = new FavoriteClipArtWrapper(file);
                    wrapper.CategoryName = dirName;
                    outWrappers.Add(wrapper);
                }
            }
            return outWrappers;
        }

        protected virtual void OnFavoriteChanged(FavoriteChangedArgs args)
        {
            // Reading AllClipArt here builds the list if it was not built yet; wrappers are
            // matched by == on Item.
            foreach (BaseFavoriteWrapper wrapper in AllClipArt.Where(p => p.Item == args.Item))
            {
                wrapper.RefreshFavorite();
            }

            FavoritesChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }

    public struct ClipArtGroup
    {
        #region Properties

        public string? Header { get; set; }
        public IEnumerable<BaseFavoriteWrapper>? Items { get; set; }

        #endregion
    }
}
