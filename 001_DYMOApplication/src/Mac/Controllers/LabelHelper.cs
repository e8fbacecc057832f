using System.IO;
using System.Xml;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Models;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Application.Mac.Controllers
{
    /// <summary>
    /// Reads the label of a file: the DYMOLabel element of a label XML file or of the designer's
    /// label file (DesktopLabel), whose data table is left out.
    /// </summary>
    [DYMOExport(typeof(ILabelHelper))]
    public class LabelHelper : ILabelHelper
    {
        private const string LABEL_ELEMENT = "DYMOLabel";

        /// <exception cref="DYMOSerializationException">The file holds no label.</exception>
        public ILabel<ILayoutManager> OpenLabel(string path)
        {
            try
            {
                using (XmlReader reader = XmlReader.Create(path))
                {
                    if (!reader.ReadToFollowing(LABEL_ELEMENT))
                        throw new DYMOSerializationException($"{path} holds no label.", null);
                    return LabelFactory.Create(reader);
                }
            }
            catch (XmlException e)
            {
                throw new DYMOSerializationException($"{path} is not a label file: {e.Message}", e);
            }
        }

        /// <summary>
        /// Line breaks of texts are kept as character references.
        /// </summary>
        public string AsOneLineXml(ILabel<ILayoutManager> label) => LabelFactory.ToXml(label).Replace("\r", "&#xD;").Replace("\n", "&#xA;");

        public ILabel<ILayoutManager> FromOneLineXml(string xml) => string.IsNullOrEmpty(xml) ? null : LabelFactory.FromXml(xml);
    }
}
