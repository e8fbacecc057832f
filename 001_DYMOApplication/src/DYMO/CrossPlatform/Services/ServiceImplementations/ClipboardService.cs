using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The base of the platform's clipboard services.
    /// </summary>
    public abstract class ClipboardService : IClipboardService
    {
    }
}
