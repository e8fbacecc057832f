using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace DYMO.DCDesktop.Misc.Updates
{
    public static class UpdateItemHelper
    {
        /// <summary>
        /// Read all localized info from file, an return the current localized item by .Net current UI culture.
        /// Otherwise English (US) item value.
        /// </summary>
        public static string ReadLocalizedMessage(this XmlReader reader)
        {
            if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, "Message", StringComparison.OrdinalIgnoreCase))
            {
                throw new SerializationException($"Wrong start point for deserialize firmware message. {reader.GetPositionInfo()}");
            }

            if (reader.IsEmptyElement) return string.Empty;


            var dictionary = new Dictionary<string, string>();

            // Stops when the input ends, or when the read ends on an end element and that element is
            // Message; a nested end tag keeps the loop going.
            while (reader.Read() && (reader.NodeType != XmlNodeType.EndElement ||
                   !string.Equals(reader.Name, "Message", StringComparison.OrdinalIgnoreCase)))
            {
                if (reader.NodeType != XmlNodeType.Element) continue;

                var langName = reader.Name;

                // Move to content.
                if (!reader.Read()) break;

                var message = reader.ReadContentAsString();
                if (!dictionary.TryAdd(langName, message))
                {
                    throw new SerializationException(
                        $"Duplicate language in firmware message. Error data before following position: {reader.GetPositionInfo()}");
                }
            }

            // Matches the full culture name, so "de-DE" does not match a "de" entry and falls back
            // to en-US.
            return dictionary.TryGetValue(CultureInfo.CurrentUICulture.Name, out var result) ? result : dictionary["en-US"];
        }

        public static string GetPositionInfo(this XmlReader reader)
        {
            // Readers that carry no line info give an empty string, so messages still build.
            if ((reader as IXmlLineInfo) is not { } info)
            {
                return string.Empty;
            }

            return $"Line: {info.LineNumber}, Position: {info.LinePosition}";
        }
    }
}
