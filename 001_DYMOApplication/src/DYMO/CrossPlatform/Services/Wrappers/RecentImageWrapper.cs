namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A clip art or image used recently; it stands for the wrapper of the file.
    /// </summary>
    public class RecentImageWrapper : BaseFavoriteWrapper
    {
        public RecentImageWrapper(BaseFavoriteWrapper underlyingWrapper)
            : base(underlyingWrapper.Item)
        {
            UnderlyingWrapper = underlyingWrapper;
        }

        public BaseFavoriteWrapper UnderlyingWrapper { get; }

        public override EFavoriteType FavoriteType => UnderlyingWrapper.FavoriteType;

        public override bool IsValid() => UnderlyingWrapper.IsValid();
    }
}
