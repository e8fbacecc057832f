/*
 * Shows one image tile with a favorite star inside a collection view. Setting Wrapper loads the
 * picture and then draws the star. Clip art comes from a resource embedded in the assembly that
 * defines ImageLabelObjectViewModel, and user images come from a file path. A recent-image wrapper
 * is first unwrapped to the wrapper it holds. Clicking the star flips IsFavorite on the wrapper.
 * Favorite-changed events from the event service redraw the star, so it stays in step with changes
 * made elsewhere. While the item is selected, the main box shows a colored border.
 */
using System;
using System.IO;
using System.Reflection;
using AppKit;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("ClipartCollectionViewItem")]
    public class ClipartCollectionViewItem : NSCollectionViewItem
    {
        private BaseFavoriteWrapper _wrapper;

        #region Constructors

        public ClipartCollectionViewItem(NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        [Export("initWithCoder:")]
        public ClipartCollectionViewItem(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Both favorite events go to the same handler, which only redraws the star from the
            // current Wrapper's IsFavorite.
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<FavoriteClipArtChangedEvent>()
                .Subscribe(OnFavoritesChanged);
            ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<FavoriteImagesChangedEvent>()
                .Subscribe(OnFavoritesChanged);
        }
        #endregion
        #region Properties
        public override bool Selected
        {
            get => base.Selected;
            set
            {
                base.Selected = value;
                _mainBox.BorderColor = Selected ? UIColors.DYMOColor : UIColors.Transparent;
            }
        }

        public BaseFavoriteWrapper Wrapper
        {
            get => _wrapper;
            set
            {
                _wrapper = value;
                // Every assignment reloads the image, including when a reused item receives a new
                // wrapper.
                UpdateViews();
            }
        }
        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            _mainBox.BorderColor = UIColors.Transparent;
            _favoriteImageView.AddGestureRecognizer(new NSClickGestureRecognizer(OnFavoriteClick));
        }

        private void UpdateViews()
        {
            Assembly assembly = typeof(ImageLabelObjectViewModel).Assembly;

            BaseFavoriteWrapper w = Wrapper;
            // Only the image source comes from the unwrapped wrapper; the star state at the end is
            // still read from the outer Wrapper.
            if (Wrapper is RecentImageWrapper recentImageWrapper)
                w = recentImageWrapper.UnderlyingWrapper;

            if (w is FavoriteClipArtWrapper clipArtWrapper)
            {
                // The wrapper's Item string is used as the manifest resource name inside that
                // assembly.
                using (Stream imageStream = assembly.GetManifestResourceStream(clipArtWrapper.Item))
                {
                    _imageView.Image = NSImage.FromStream(imageStream);
                }
            }
            else if (w is FavoriteImageWrapper imageWrapper)
            {
                // A missing file or a load exception leaves the image view unchanged, and the
                // exception is swallowed. If neither branch matches, the image view also keeps
                // whatever it showed before.
                if (File.Exists(imageWrapper.Item))
                {
                    try
                    {
                        _imageView.Image = new NSImage(imageWrapper.Item);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            UpdateFavoriteIconImage(Wrapper.IsFavorite);
        }

        private void OnFavoriteClick()
        {
            BaseFavoriteWrapper w = Wrapper;
            // The toggle is written to the wrapper itself, and the star is redrawn at once without
            // waiting for an event.
            w.IsFavorite = !w.IsFavorite;
            UpdateFavoriteIconImage(w.IsFavorite);
        }

        private void OnFavoritesChanged(object obj)
        {
            BaseFavoriteWrapper w = Wrapper;
            UpdateFavoriteIconImage(w.IsFavorite);
        }

        private void UpdateFavoriteIconImage(bool isFavorite)
        {
            // Picks between two named image assets: the filled star when the image is a favorite,
            // the outline otherwise.
            _favoriteImageView.Image = NSImage.ImageNamed(isFavorite ? "favorite-filled-14" : "favorite-14");
        }

        #region Outlets
        [Outlet]
        private NSImageView _favoriteImageView { get; set; }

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

            if (_favoriteImageView != null)
            {
                _favoriteImageView.Dispose();
                _favoriteImageView = null;
            }
        }
        #endregion
    }
}
