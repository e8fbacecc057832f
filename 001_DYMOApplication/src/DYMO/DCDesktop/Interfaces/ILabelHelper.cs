using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Interfaces
{
    /// <summary>
    /// Reads and writes labels outside the designer's label files.
    /// </summary>
    public interface ILabelHelper
    {
        /// <summary>
        /// The label of a file: a label file of the designer (its data table is dropped) or a
        /// label XML file.
        /// </summary>
        ILabel<ILayoutManager> OpenLabel(string path);

        /// <summary>
        /// The label's XML on one line, to keep it in a preference.
        /// </summary>
        string AsOneLineXml(ILabel<ILayoutManager> label);

        /// <summary>
        /// The label of the XML AsOneLineXml wrote; null for an empty text.
        /// </summary>
        ILabel<ILayoutManager> FromOneLineXml(string xml);
    }
}
