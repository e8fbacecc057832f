// Stand-in for the label engine's ILANConfiguration: the wired network settings of a printer.
using System.Threading.Tasks;
using DYMO.PrinterCommands;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface ILANConfiguration
    {
        Task<NetworkConfiguration> GetLANConfiguration();

        Task<bool> SetLANConfiguration(NetworkConfiguration configuration);
    }
}
