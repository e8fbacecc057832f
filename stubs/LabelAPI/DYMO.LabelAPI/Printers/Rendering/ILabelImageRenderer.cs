// Stand-in for the label engine's bitmap renderer contract: the image of a label, drawn by the renderer assembly (DYMO.LabelAPI.Skia) that the service locator loads.
namespace DYMO.LabelAPI.Interfaces
{
    public interface ILabelImageRenderer
    {
        /// <summary>
        /// The label drawn at the resolution, as PNG bytes.
        /// </summary>
        byte[] RenderPng(ILabel<ILayoutManager> label, IResolution resolution);
    }
}
