using System.IO;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A file (label, clip art, image) that the user can mark as a favorite. The favorites of each
    /// kind are kept in the preferences.
    /// </summary>
    public abstract class BaseFavoriteWrapper : BasePropertyNotify
    {
        #region constructors

        protected BaseFavoriteWrapper(string item)
        {
            Item = item;
            CategoryName = Path.GetFileName(Path.GetDirectoryName(item));
        }

        #endregion

        #region properties

        /// <summary>
        /// The file path.
        /// </summary>
        public string Item { get; }

        public abstract EFavoriteType FavoriteType { get; }

        /// <summary>
        /// The group the file is listed in; at first the name of its folder.
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Marking or unmarking publishes FavoriteChangedEvent.
        /// </summary>
        public bool IsFavorite
        {
            get => PreferenceList.Get(FavoritesKey(FavoriteType)).Contains(Item);
            set
            {
                if (value == IsFavorite)
                    return;
                if (value)
                    PreferenceList.AddFirst(FavoritesKey(FavoriteType), Item, int.MaxValue);
                else
                    PreferenceList.Remove(FavoritesKey(FavoriteType), Item);
                OnPropertyChanged();
                ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value
                    .GetEvent<FavoriteChangedEvent>().Publish(new FavoriteChangedArgs(FavoriteType, Item));
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Tells the bindings to read IsFavorite again, after another wrapper of the same file
        /// changed it.
        /// </summary>
        public void RefreshFavorite() => OnPropertyChanged(nameof(IsFavorite));

        /// <summary>
        /// True while the file exists.
        /// </summary>
        public virtual bool IsValid() => File.Exists(Item);

        internal static string FavoritesKey(EFavoriteType type) => "Favorite" + type;

        #endregion
    }
}
