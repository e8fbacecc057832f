// Stand-in for the printer library's SDK helper contract, which its LabelWriter communication implements for the SDK (003).
using System.Threading.Tasks;
using DYMO.LabelAPI.Interfaces;

namespace DymoSDK.Interfaces
{
    /// <summary>
    /// What a printer's communication object offers the SDK: the consumable it holds, and a status
    /// refresh after a print.
    /// </summary>
    public interface ISDKHelperMethods
    {
        Task<ILabelInfo<IPaperInfo>> GetCurrentConsumable();

        void RefreshPrinterStatus();
    }
}
