/*
 * Service contract for the current desktop label: save it to a file asynchronously with a string
 * result, or open a file.
 */
using System.Threading.Tasks;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.DCDesktop.Interfaces
{
    public interface IDCDesktopLabelService : IDYMOService
    {
        DCDesktopLabel CurrentDesktopLabel { get; }

        Task<string> SaveCurrentDesktopLabel(string filename);

        void OpenFile(string filename);
    }
}
