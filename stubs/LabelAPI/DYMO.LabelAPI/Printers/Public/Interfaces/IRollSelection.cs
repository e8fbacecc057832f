// Stand-in for the label engine's IRollSelection: the roll a twin-roll printer prints from.
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IRollSelection
    {
        ERollSelection RollSelection { get; }

        Task SetRollSelection(ERollSelection rollSelection);
    }
}
