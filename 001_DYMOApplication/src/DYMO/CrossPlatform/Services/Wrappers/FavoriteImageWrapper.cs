namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// An image of the user: a file, or data that has no file.
    /// </summary>
    public class FavoriteImageWrapper : BaseFavoriteWrapper
    {
        public FavoriteImageWrapper(string filename)
            : base(filename)
        {
        }

        /// <param name="data">The image, base64.</param>
        public FavoriteImageWrapper(string name, string data)
            : base(name)
        {
            Data = data;
        }

        public override EFavoriteType FavoriteType => EFavoriteType.Image;

        /// <summary>
        /// The image, base64, when it was given as data.
        /// </summary>
        public string Data { get; }

        public bool HasBase64Data => !string.IsNullOrEmpty(Data);

        /// <summary>
        /// True when the image was given as data or its file exists.
        /// </summary>
        public override bool IsValid() => HasBase64Data || base.IsValid();
    }
}
