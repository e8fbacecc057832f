// Stand-in for the label engine's mappable data string (see stubs/README.md).
using System.Collections.Generic;
using System.Linq;

namespace DYMO.LabelAPI
{
    /// <summary>Data of a barcode or QR code: fixed text, or the values of mapped data columns.</summary>
    public class DataString
    {
        public DataString() : this(string.Empty) { }

        public DataString(string text)
        {
            Text = text ?? string.Empty;
        }

        /// <summary>The fixed text.</summary>
        public string Text { get; set; }

        /// <summary>Columns whose values replace the fixed text when data is mapped.</summary>
        public List<string> MappedColumns { get; } = new List<string>();

        /// <summary>The mapped value, or null when no data is mapped.</summary>
        public string MappedValue { get; set; }

        /// <summary>What is encoded: the mapped value when there is one, else the text.</summary>
        public string Value => MappedValue ?? Text;

        public DataString Clone()
        {
            var clone = new DataString(Text) { MappedValue = MappedValue };
            clone.MappedColumns.AddRange(MappedColumns);
            return clone;
        }

        public override bool Equals(object obj) => obj is DataString d && d.Text == Text && d.MappedColumns.SequenceEqual(MappedColumns);
        public override int GetHashCode() => Text.GetHashCode();
        public override string ToString() => Value;
    }
}
