using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService
{
    /// <summary>
    /// A label application that puts content on the labels it starts.
    /// </summary>
    public interface IDefaultLabel
    {
        /// <summary>
        /// Prepares the application for a new label; null when the label is not known yet.
        /// </summary>
        void InitializeLabel(ILabel<ILayoutManager> label);

        void AddDefaultContent(ILabel<ILayoutManager> label);
    }
}
