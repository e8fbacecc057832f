namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// Tells whether one of the provider's drop-downs is open.
    /// </summary>
    public interface IDropDownInfoProvider
    {
        bool IsDropDownOpen { get; }
    }
}
