namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// Marks the interface of an application service, which the ServiceLocator hands out as one
    /// shared instance.
    /// </summary>
    public interface IDYMOService
    {
    }
}
