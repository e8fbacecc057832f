// Stand-in for the label engine's INonActiveStatus: the status a printer shows while not in use.
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface INonActiveStatus
    {
        Task SetNonActiveStatusEnabled(bool isEnabled);
    }
}
