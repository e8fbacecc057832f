// Stand-in for the label engine's brush interface (see stubs/README.md).
namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>A paint used for text, strokes and fills.</summary>
    public interface IDYMOBrush
    {
        IDYMOBrush Clone();
    }
}
