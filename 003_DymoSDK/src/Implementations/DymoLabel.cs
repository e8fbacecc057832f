using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DymoSDK.Interfaces;
using DymoSDK.Model;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using ILabelObject = DymoSDK.Interfaces.ILabelObject;

namespace DymoSDK.Implementations
{
    /// <summary>
    /// The SDK's label: one label file (a DesktopLabel holding a DYMOLabel) loaded into the label
    /// engine, edited, previewed and saved.
    /// </summary>
    public class DymoLabel : IDymoLabel
    {
        #region Fields

        private const string LabelElement = "DYMOLabel";

        private static IDymoLabel _sharedInstance;

        /// <summary>
        /// The loaded label, as the printer prints it.
        /// </summary>
        internal ILabel<ILayoutManager> _instanceLabel;

        /// <summary>
        /// The label file as loaded; its DYMOLabel element is replaced by the edited label when the
        /// XML is read back, so the rest of the file (label application, data table) is kept.
        /// </summary>
        private XDocument _document;

        #endregion

        #region Properties

        /// <summary>
        /// A new label on each call.
        /// </summary>
        public static IDymoLabel Instance => new DymoLabel();

        /// <summary>
        /// The one label shared by the whole process.
        /// </summary>
        public static IDymoLabel LabelSharedInstance => _sharedInstance ?? (_sharedInstance = new DymoLabel());

        public string XMLContent
        {
            get
            {
                var label = XElement.Parse(LabelFactory.ToXml(_instanceLabel));
                if (_document.Root.Name == LabelElement)
                    _document.Root.ReplaceWith(label);
                else
                    _document.Root.Element(LabelElement).ReplaceWith(label);
                return _document.Declaration + _document.ToString(SaveOptions.DisableFormatting);
            }
        }

        #endregion

        #region Constructors

        private DymoLabel()
        {
        }

        #endregion

        #region Methods

        public void LoadLabelFromXML(string xmlContent)
        {
            var document = XDocument.Parse(xmlContent);
            _instanceLabel = LabelFactory.FromXml(xmlContent);
            _document = document;
        }

        /// <summary>
        /// Loads a label file, given as a path or a file URI.
        /// </summary>
        public void LoadLabelFromFilePath(string filePath)
        {
            var path = Uri.TryCreate(filePath, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : filePath;
            LoadLabelFromXML(File.ReadAllText(path));
        }

        public byte[] GetPreviewLabel()
        {
            return ServiceLocator.Instance.CreateServiceFromInterface<ILabelImageRenderer>().Value.RenderPng(_instanceLabel, new Resolution());
        }

        /// <summary>
        /// Turns the label to portrait (vertical) or landscape.
        /// </summary>
        public void SetLayout(bool isVertical)
        {
            _instanceLabel.Orientation = isVertical ? ELabelOrientation.Portrait : ELabelOrientation.Landscape;
        }

        /// <summary>
        /// Puts the new text, one line per span, into the label's first text object; no spans leave
        /// it as it is. Gives back the printer type of the label and whether it is vertical.
        /// </summary>
        public void UpdateFirstTextObject(TextData newData, out string compatiblePrinterType, out bool isVertical, string culture = null)
        {
            var textObject = _instanceLabel.LayoutManager.LabelObjects.OfType<ITextObject>().FirstOrDefault();
            if (textObject != null && newData?.TextSpans != null && newData.TextSpans.Count > 0)
            {
                SetText(textObject, string.Join(Environment.NewLine, newData.TextSpans));
            }
            compatiblePrinterType = PrinterType(_instanceLabel.PaperInfo);
            isVertical = _instanceLabel.Orientation == ELabelOrientation.Portrait;
        }

        public string GetLabelSku()
        {
            return _instanceLabel.LabelInfo.SKU;
        }

        /// <summary>
        /// The label types the named printer takes; null when there is no such printer.
        /// </summary>
        public IEnumerable<IConsumable> GetConsumablesByPrintName(string printerName)
        {
            var printer = PrinterFactory.Instance.Printers.FirstOrDefault(p => p.Name == printerName);
            return printer == null ? null : LabelData.LabelInfosForPrinter(printer.DriverName).Select(l => new Consumable
            {
                Name = l.Name,
                Sku = l.SKU,
                CompatiblePrinterType = PrinterType(l.PaperInfo)
            }).ToList();
        }

        /// <summary>
        /// Loads the label and moves its objects onto the named label type; the result carries the
        /// new label's XML and preview.
        /// </summary>
        public IConsumable UpdateLabelWithLabelType(string currentLabelXml, string newLabelName)
        {
            LoadLabelFromXML(currentLabelXml);
            var labelInfo = LabelData.FindByName(newLabelName) ?? throw new ArgumentException($"Unknown label type '{newLabelName}'.");
            var layoutManager = LayoutManagerFactory.Create(labelInfo is IContinuousLabelInfo ? "ContinuousLayoutManager" : "DynamicLayoutManager");
            _instanceLabel = LabelFactory.CreateLabelFromExistingLabel(_instanceLabel, layoutManager, labelInfo);
            return new Consumable
            {
                Name = labelInfo.Name,
                Sku = labelInfo.SKU,
                CompatiblePrinterType = PrinterType(labelInfo.PaperInfo),
                XML = XMLContent,
                Preview = GetPreviewLabel()
            };
        }

        /// <summary>
        /// A Day of the Week label of the named type, made from the given Day of the Week template.
        /// </summary>
        public IConsumable UpdateLabelWithDayOfTheWeekLabelType(string dayOfTheWeekLabelXml, string newLabelName)
        {
            return UpdateLabelWithLabelType(dayOfTheWeekLabelXml, newLabelName);
        }

        public IEnumerable<ILabelObject> GetLabelObjects()
        {
            return _instanceLabel.LayoutManager.LabelObjects.Select(o => new Model.LabelObject { Name = o.Name, Type = TypeOf(o) }).ToList();
        }

        public ILabelObject GetLabelObject(string name)
        {
            return GetLabelObjects().FirstOrDefault(o => o.Name == name);
        }

        /// <summary>
        /// Sets an object's content: the text of a text or address object, the data of a barcode,
        /// the base64 image of an image object. Counters and dates make their own text (the printer
        /// moves counters on as it prints), so a value given for them changes nothing.
        /// </summary>
        public void UpdateLabelObject(ILabelObject labelObject, string value)
        {
            var target = _instanceLabel.LayoutManager.LabelObjects.FirstOrDefault(o => o.Name == labelObject.Name);
            switch (target)
            {
                case IPrePostTextObject _:
                    break;
                case ITextObject text:
                    SetText(text, value);
                    break;
                case IBarcodeObject barcode:
                    barcode.Data = new DataString(value);
                    break;
                case IImageObject image:
                    image.Data = value;
                    break;
            }
        }

        /// <summary>
        /// Writes the label file; false when it cannot be written.
        /// </summary>
        public bool Save(string filePath)
        {
            try
            {
                File.WriteAllText(filePath, XMLContent);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static void SetText(ITextObject textObject, string text)
        {
            textObject.FormattedText.SetText(text, textObject.FormattedText.AllTextSpans.FirstOrDefault()?.FontInformation);
        }

        /// <summary>
        /// "TapePrinter" for tape, "LabelWriterPrinter" for every other paper.
        /// </summary>
        private static string PrinterType(IPaperInfo paper)
        {
            return paper?.Platform == EPaperPlatform.Tape ? "TapePrinter" : "LabelWriterPrinter";
        }

        private static TypeObject TypeOf(DYMO.LabelAPI.Interfaces.ILabelObject labelObject)
        {
            switch (labelObject)
            {
                case ICounterObject _: return TypeObject.Counter;
                case IDateTimeObject _: return TypeObject.DateTime;
                case IAddressObject _: return TypeObject.Address;
                case ITextObject _: return TypeObject.Text;
                case ICircularTextObject _: return TypeObject.CircularText;
                case IQRCodeObject _: return TypeObject.QRCode;
                case IBarcodeObject _: return TypeObject.BarCode;
                case IImageObject _: return TypeObject.Image;
                case ILineObject _: return TypeObject.Line;
                case IShapeObject _: return TypeObject.Shape;
                default: return TypeObject.Unknown;
            }
        }

        #endregion
    }
}
