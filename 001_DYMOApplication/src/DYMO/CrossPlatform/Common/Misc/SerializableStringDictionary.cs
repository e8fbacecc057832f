/*
 * Writes a string-to-string dictionary as XML and reads it back. Serialize writes one root element
 * holding an Item per entry, with the value as the Item's text. Deserialize reads that same shape
 * back and replaces whatever the dictionary held before.
 */
using System.Collections.Generic;
using System.Xml;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.CrossPlatform.Common.Misc
{
    /// <summary>
    /// A string dictionary that is stored as XML: one Item element, with its Key attribute, per
    /// entry.
    /// </summary>
    public class SerializableStringDictionary : Dictionary<string, string>, IDYMOXMLSerializable
    {
        private const string ROOT_NAME = "SerializableStringDictionary";
        private const string ITEM = "Item";
        private const string KEY = "Key";

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(ROOT_NAME);
            foreach (KeyValuePair<string, string> entry in this)
            {
                writer.WriteStartElement(ITEM);
                writer.WriteAttributeString(KEY, entry.Key);
                writer.WriteString(entry.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Replaces the entries with the ones read.
        /// </summary>
        public void Deserialize(XmlReader reader)
        {
            Clear();
            reader.MoveToContent();
            // An empty root such as <SerializableStringDictionary/> has no end tag, so it is
            // stepped over here; ReadEndElement below would not find a closing tag for it.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement(ROOT_NAME);
            while (reader.MoveToContent() == XmlNodeType.Element && reader.Name == ITEM)
            {
                string key = reader.GetAttribute(KEY);
                // ReadElementContentAsString also moves the reader past this Item, which is what
                // advances the loop; a key that appears twice keeps its last value.
                this[key] = reader.ReadElementContentAsString();
            }
            reader.ReadEndElement();
        }
    }
}
