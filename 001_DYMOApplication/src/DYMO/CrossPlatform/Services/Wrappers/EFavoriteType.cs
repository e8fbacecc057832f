/*
 * Kinds of favorite; each name forms its preference key, e.g. FavoriteClipArt.
 */
namespace DYMO.CrossPlatform.Services.Wrappers
{
    public enum EFavoriteType
    {
        Label,
        ClipArt,
        Image
    }
}
