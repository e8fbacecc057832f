/*
 * The two operating systems the application tells apart.
 */
namespace DYMO.CrossPlatform.Common.Enums
{
    public enum EOperatingSystem
    {
        MacOS,
        iOS
    }
}
