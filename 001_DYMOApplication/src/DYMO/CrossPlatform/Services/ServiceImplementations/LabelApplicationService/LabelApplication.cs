using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService
{
    /// <summary>
    /// A label application of the label engine's data. Continuous labels get a layout that grows
    /// with its objects, die-cut labels a fixed one.
    /// </summary>
    public class LabelApplication : ILabelApplication
    {
        public void Initialize()
        {
        }

        public ILayoutManager CreateLayoutManager() => new DynamicLayoutManager();

        public ILayoutManager CreateLayoutManager(ILabelInfo<IPaperInfo> labelInfo) =>
            labelInfo is IContinuousLabelInfo ? new GrowingDynamicLayoutManager() : new DynamicLayoutManager();
    }
}
