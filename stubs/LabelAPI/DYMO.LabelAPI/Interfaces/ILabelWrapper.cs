// Stand-in for the label engine's label wrapper interfaces (see stubs/README.md).
namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>A label shown with its names (the program's label wrappers implement it).</summary>
    public interface ILabelWrapper
    {
        ILabel<ILayoutManager> Label { get; }
        string DisplayLongName { get; }
        ILabelDisplayNameWrapper DisplayNameWrapper { get; }
    }

    /// <summary>The display texts of a consumable.</summary>
    public interface ILabelDisplayNameWrapper
    {
        /// <summary>Size and colour details of the consumable.</summary>
        string Details { get; }
    }
}
