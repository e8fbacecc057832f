// Stand-in for the label engine's firmware version of IFirmwarePrinterManager.
namespace DYMO.LabelAPI.Printers.Firmware
{
    public class FirmwareVersion
    {
        public FirmwareVersion(string displayVersion)
        {
            DisplayVersion = displayVersion;
        }

        public string DisplayVersion { get; }
    }
}
