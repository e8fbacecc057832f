namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The clipboard; the platform's service adds what it can hold.
    /// </summary>
    public interface IClipboardService
    {
    }
}
