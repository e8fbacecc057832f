using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService
{
    /// <summary>
    /// A kind of label design: it lays out the labels made with it.
    /// </summary>
    public interface ILabelApplication
    {
        /// <summary>
        /// Called when the application becomes the current one.
        /// </summary>
        void Initialize();

        ILayoutManager CreateLayoutManager();

        /// <summary>
        /// A layout manager for labels of that label info (continuous labels grow with their
        /// content).
        /// </summary>
        ILayoutManager CreateLayoutManager(ILabelInfo<IPaperInfo> labelInfo);
    }
}
