/*
 * Bundles a label, the name of the label application it belongs to and its data table into one
 * unit that can be written to and read back from XML. Serialize wraps the three parts in a
 * DesktopLabel element, and Deserialize reads them back in the same order, so the two methods must
 * change together. The printer and user interaction services are resolved on first use and cached.
 */
using System.Xml;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System.Windows;
using DYMO.DCDesktop.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using System;

namespace DYMO.DCDesktop
{
    public class DCDesktopLabel : IDYMOXMLSerializable
    {
        public const string FILE_EXTENSION = ".dymo";
        /// <summary>
        /// The filter text lists the same four extensions as LABEL_FILE_EXTENSIONS, which hold them
        /// without the leading dot.
        /// </summary>
        public const string FILE_FILTER = "(*.label, *.labelx, *.dlabel, *.dymo)";
        public static readonly string[] LABEL_FILE_EXTENSIONS = new string[] { "label", "labelx", "dlabel", "dymo" };

        public const string DESKTOP_LABEL = "DesktopLabel";
        const string LABEL_APP = "LabelApplication";

        public ILabel<ILayoutManager> Label { get; private set; }
        public string LabelApplicationName { get; private set; }
        public DataTable DataTable { get; private set; }

        IDesktopUserInteractionService _userInteractionService = null;
        IPrinterService _printService = null;

        /// <summary>
        /// Resolved from the service locator on the first read and reused afterwards;
        /// PrinterService below follows the same pattern.
        /// </summary>
        protected IDesktopUserInteractionService UserInteractionService
        {
            get
            {
                if (_userInteractionService == null)
                {
                    _userInteractionService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
                }
                return _userInteractionService;
            }
        }

        protected IPrinterService PrinterService
        {
            get
            {
                if (_printService == null)
                {
                    _printService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;
                }
                return _printService;
            }
        }
        /// <summary>
        /// Leaves Label, LabelApplicationName and DataTable null until Deserialize fills them in.
        /// </summary>
        public DCDesktopLabel()
        {
        }

        public DCDesktopLabel(ILabel<ILayoutManager> label, string appName, DataTable dataTable)
        {
            Label = label;
            LabelApplicationName = appName;
            DataTable = dataTable;
        }

        // check the parameters of the label if they are equal to each other
        public override bool Equals(object obj)
        {
            DCDesktopLabel tempLabel = obj as DCDesktopLabel;
            // Anything that is not a DCDesktopLabel, null included, is never equal.
            if (tempLabel == null)
            {
                return false;
            }

            // All three parts must match, so the same label under two different application names
            // compares unequal.
            return Label.Equals(tempLabel.Label) && LabelApplicationName.Equals(tempLabel.LabelApplicationName) &&
                    DataTable.Equals(tempLabel.DataTable);
        }

        // need to override GetHashCode to keep compiler happy
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// IDYMOXMLSerializable interface
        /// </summary>
        /// <param name="writer"></param>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(DESKTOP_LABEL);
            writer.WriteAttributeString("Version", "1");
            (Label as IDYMOXMLSerializable).Serialize(writer);
            writer.WriteElementString(LABEL_APP, LabelApplicationName);
            
            DataTable.Serialize(writer);
            
            writer.WriteEndElement();
        }

        /// <summary>
        /// IDYMOXMLSerializable interface
        /// </summary>
        /// <param name="reader"></param>
        public void Deserialize(XmlReader reader)
        {
            reader.ReadStartElement(DESKTOP_LABEL);

            // LabelFactory.Create consumes the label's XML and must leave the reader on the
            // LabelApplication element, which the next call expects by that name in the empty
            // namespace.
            Label = LabelFactory.Create(reader);
            LabelApplicationName = reader.ReadElementContentAsString(LABEL_APP, string.Empty);
            DataTable = new DataTable(reader);

            // Consumes the closing DesktopLabel tag so the reader ends up positioned after this
            // label.
            reader.ReadEndElement();
        }
    }
}
