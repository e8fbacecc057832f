/*
 * Reports the operating system as iOS when running on iOS, and as macOS on any other platform.
 */
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    [DYMOExport(typeof(IDeviceInfo), true)]
    public class DeviceInfo : IDeviceInfo
    {
        public EOperatingSystem OperatingSystem => System.OperatingSystem.IsIOS() ? EOperatingSystem.iOS : EOperatingSystem.MacOS;
    }
}
