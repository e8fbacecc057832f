// Stand-in for the label engine's renderer: a plain stand-in that leaves the drawing context blank.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>
    /// Draws nothing: a label renders as a blank surface of its size. LabelFactory.CreateRenderer
    /// gives one of these.
    /// </summary>
    public class LabelRenderer : ILabelRenderer
    {
        public ILabel<ILayoutManager> Label { get; set; }

        public void Render(ILabel<ILayoutManager> label, RenderInfo renderInfo)
        {
        }

        public void Render(ILabelObject labelObject, RenderInfo renderInfo)
        {
        }
    }
}
