using System;
using System.Linq;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A clip art file of the application: a resource that it embeds, named by Item.
    /// </summary>
    public class FavoriteClipArtWrapper : BaseFavoriteWrapper
    {
        public FavoriteClipArtWrapper(string filename)
            : base(filename)
        {
        }

        public override EFavoriteType FavoriteType => EFavoriteType.ClipArt;

        /// <summary>
        /// True while the application embeds the resource.
        /// </summary>
        public override bool IsValid() =>
            AppDomain.CurrentDomain.GetAssemblies().Any(a => !a.IsDynamic && a.GetManifestResourceInfo(Item) != null);
    }
}
