// Stand-in for the label engine's ISupportFirmwareManagement: a printer whose firmware can be managed.
namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface ISupportFirmwareManagement
    {
        IFirmwarePrinterManager GetFirmwarePrinterManager();
    }
}
