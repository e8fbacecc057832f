// Stand-in for the label engine's IBTConfiguration: the Bluetooth settings of a printer.
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IBTConfiguration
    {
        Task<EBTDiscoverablity?> GetDiscoverablity();

        Task SetDiscoverablity(EBTDiscoverablity discoverablity);
    }
}
