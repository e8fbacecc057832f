namespace DymoSDK.Interfaces
{
    /// <summary>
    /// Finds printers of one kind; agents are exported to the service locator.
    /// </summary>
    public interface IDeviceDiscoveryAgent
    {
    }
}
