/*
 * Host application kinds, each selecting an analytics app name and event category.
 */
namespace DymoSDK.Enums
{
    public enum AppTypeSDK
    {
        JavaScript = 0,
        WordAddIn = 1,
        WindowsSDK = 2
    }

}
