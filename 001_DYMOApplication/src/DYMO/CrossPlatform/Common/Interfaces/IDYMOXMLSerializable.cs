using System.Xml;

namespace DYMO.CrossPlatform.Common.Interfaces
{
    /// <summary>
    /// An object that writes itself as XML and reads itself back from what it wrote.
    /// </summary>
    public interface IDYMOXMLSerializable
    {
        void Serialize(XmlWriter writer);

        void Deserialize(XmlReader reader);
    }
}
