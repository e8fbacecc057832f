// Stand-in for the label engine's label-object factory (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Xml;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>Makes label objects by interface or from their XML element.</summary>
    public static class LabelObjectFactory
    {
        private static readonly Dictionary<Type, Func<BaseLabelObject>> ByInterface = new Dictionary<Type, Func<BaseLabelObject>>
        {
            [typeof(ITextObject)] = () => new TextObject(),
            [typeof(IAddressObject)] = () => new AddressObject(),
            [typeof(ICounterObject)] = () => new CounterObject(),
            [typeof(IDateTimeObject)] = () => new DateTimeObject(),
            [typeof(ICircularTextObject)] = () => new CircularTextObject(),
            [typeof(IBarcodeObject)] = () => new BarcodeObject(),
            [typeof(IQRCodeObject)] = () => new QRCodeObject(),
            [typeof(IImageObject)] = () => new ImageObject(),
            [typeof(IShapeObject)] = () => new ShapeObject(),
            [typeof(ILineObject)] = () => new LineObject(),
        };

        private static readonly Dictionary<string, Func<BaseLabelObject>> ByElement = new Dictionary<string, Func<BaseLabelObject>>();

        static LabelObjectFactory()
        {
            foreach (var make in ByInterface.Values)
                ByElement[make().XmlName] = make;
        }

        /// <summary>A new object of the kind the interface names.</summary>
        public static T Create<T>() where T : ILabelObject => (T)Create(typeof(T));

        public static ILabelObject Create(Type objectInterface) =>
            ByInterface.TryGetValue(objectInterface, out var make) ? make() : throw new ArgumentException($"No label object implements {objectInterface.Name}");

        /// <summary>Reads one object; the reader is on its element and ends after it.</summary>
        public static ILabelObject Create(XmlReader reader)
        {
            reader.MoveToContent();
            if (!ByElement.TryGetValue(reader.Name, out var make))
                throw new XmlException($"Unknown label object <{reader.Name}>");
            var labelObject = make();
            labelObject.Deserialize(reader);
            return labelObject;
        }

        /// <summary>True when the element names a label object.</summary>
        public static bool IsLabelObjectElement(string name) => ByElement.ContainsKey(name);
    }
}
