// Stand-in for the label engine's mappable-object interface (see stubs/README.md).
using System.Collections.Generic;

namespace DYMO.LabelAPI.Interfaces
{
    /// <summary>An editor of an object whose content can be taken from a data column.</summary>
    public interface IMappableObject
    {
        /// <summary>Columns of the current data, null when there is none.</summary>
        IEnumerable<string> ColumnNames { get; }
        string MappedColumn { get; set; }
    }
}
