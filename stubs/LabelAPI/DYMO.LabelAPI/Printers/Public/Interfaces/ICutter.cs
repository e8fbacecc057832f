// Stand-in for the label engine's ICutter: the cutter of a tape printer.
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface ICutter
    {
        Task<bool> IsCutterExposed();

        Task ExposeCutter();

        Task HideCutter();
    }
}
