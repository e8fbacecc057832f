/*
 * A label file whose favorite state is kept under the FavoriteLabel key. DisplayName drops the
 * folder and extension, e.g. "Shipping.label" gives "Shipping".
 */
using System.IO;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A label file.
    /// </summary>
    public class FavoriteLabelWrapper : BaseFavoriteWrapper
    {
        public FavoriteLabelWrapper(string filename)
            : base(filename)
        {
        }

        public override EFavoriteType FavoriteType => EFavoriteType.Label;

        public string DisplayName => Path.GetFileNameWithoutExtension(Item);
    }
}
