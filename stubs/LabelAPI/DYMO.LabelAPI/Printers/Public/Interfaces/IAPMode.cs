// Stand-in for the label engine's IAPMode: the access-point mode of a wireless printer.
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IAPMode
    {
        Task<EAPMode?> GetAPMode();

        Task<EAPMode?> SetAPMode(EAPMode mode);
    }
}
