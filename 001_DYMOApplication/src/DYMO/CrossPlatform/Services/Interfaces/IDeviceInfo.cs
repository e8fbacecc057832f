/*
 * Exposes the device's operating system to services as an EOperatingSystem value.
 */
using DYMO.CrossPlatform.Common.Enums;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    public interface IDeviceInfo
    {
        EOperatingSystem OperatingSystem { get; }
    }
}
