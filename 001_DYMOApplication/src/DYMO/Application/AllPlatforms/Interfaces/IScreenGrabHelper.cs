namespace DYMO.Application.AllPlatforms.Interfaces
{
    public interface IScreenGrabHelper
    {
        /// <summary>
        /// Lets the user pick part of the screen and returns it as a base64 image; null or empty
        /// when nothing was captured.
        /// </summary>
        string GetBase64Image();
    }
}
