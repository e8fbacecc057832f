using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    public interface ILabelTemplateService
    {
        /// <summary>
        /// The templates of the label application named by the keyword for the label info.
        /// </summary>
        /// <param name="sameSizeOnly">True: only templates made for that label info; false: also
        /// the application's other templates, fitted to it.</param>
        IEnumerableCollection<ILabel<ILayoutManager>> GetTemplatesForAppAndLabel(string templateKeyword, ILabelInfo<IPaperInfo> labelInfo, bool sameSizeOnly);
    }
}
