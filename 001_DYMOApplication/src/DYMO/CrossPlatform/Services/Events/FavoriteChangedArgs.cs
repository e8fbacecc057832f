using DYMO.CrossPlatform.Services.Wrappers;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The payload of FavoriteChangedEvent: the kind of favorite and the item (a file path) that
    /// was added or removed.
    /// </summary>
    public class FavoriteChangedArgs
    {
        public FavoriteChangedArgs(EFavoriteType favType, string item)
        {
            FavType = favType;
            Item = item;
        }

        public EFavoriteType FavType { get; }

        public string Item { get; }
    }
}
