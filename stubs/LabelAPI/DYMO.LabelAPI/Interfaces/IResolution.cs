// Stand-in for the label engine's resolution interface (see stubs/README.md).
namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>Dots per inch and the screen's scale factor.</summary>
    public interface IResolution
    {
        float DPI { get; }
        float Scale { get; }
    }
}
