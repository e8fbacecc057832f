namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A clip art file of the application.
    /// </summary>
    public class FavoriteClipArtWrapper : BaseFavoriteWrapper
    {
        public FavoriteClipArtWrapper(string filename)
            : base(filename)
        {
        }

        public override EFavoriteType FavoriteType => EFavoriteType.ClipArt;
    }
}
