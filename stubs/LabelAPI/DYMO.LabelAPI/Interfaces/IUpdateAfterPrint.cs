// Stand-in for the label engine's after-print update interface (see stubs/README.md).
namespace DYMO.LabelAPI.Public.Interfaces
{
    /// <summary>An object whose content moves on after each printed label (a counter).</summary>
    public interface IUpdateAfterPrint
    {
        /// <summary>Called once a label holding the object is printed.</summary>
        void UpdateAfterPrint();
    }
}
