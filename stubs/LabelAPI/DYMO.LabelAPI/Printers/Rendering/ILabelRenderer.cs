// Stand-in for the label engine's label renderer contract.
namespace DYMO.LabelAPI.Interfaces
{
    public interface ILabelRenderer
    {
        ILabel<ILayoutManager> Label { get; set; }

        void Render(ILabel<ILayoutManager> label, RenderInfo renderInfo);

        void Render(ILabelObject labelObject, RenderInfo renderInfo);
    }
}
