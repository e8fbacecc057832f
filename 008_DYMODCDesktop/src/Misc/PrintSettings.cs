/*
 * Holds per-job print options and writes or reads them as one XML element whose children come in a
 * fixed order. The defaults are one copy, collated, not mirrored, automatic quality and auto-cut
 * on. Serialize and Deserialize must agree on that order, because the reader takes the first four
 * children by position, not by name. Only the last child, AutoCut, is optional when reading.
 */
using DYMO.CrossPlatform.Common.Interfaces;
using System;
using System.Xml;

namespace DYMO.DCDesktop.Misc
{
	public class PrintSettings: IDYMOXMLSerializable
	{
		private const string ROOT_NAME = "PrintSettings";
		private const string NUM_COPIES = "NumCopies";
		private const string MIRROR = "Mirror";
		private const string COLLATE = "Collate";
        private const string AUTO_CUT = "AutoCut";
		private const string PRINT_QUALITY = "PrintQuality";
		public PrintSettings()
		{
			NumCopies = 1;
			Collate = true;
			Mirror = false;
			PrintQuality = EDesktopPrintQuality.Auto;
			AutoCut = true;
		}

		public int NumCopies { get; set; }

		public bool Mirror { get; set; }

		public bool Collate { get; set; }
		public bool AutoCut { get; set; }

		public EDesktopPrintQuality PrintQuality { get; set; }

		public void Serialize(XmlWriter writer)
		{
			writer.WriteStartElement(ROOT_NAME);

			writer.WriteElementString(NUM_COPIES, NumCopies.ToString());
			writer.WriteElementString(MIRROR, Mirror.ToString());
			writer.WriteElementString(COLLATE, Collate.ToString());
			writer.WriteElementString(PRINT_QUALITY, PrintQuality.ToString());
            writer.WriteElementString(AUTO_CUT, (AutoCut).ToString());

            writer.WriteEndElement();
		}

		public void Deserialize(XmlReader reader)
		{
			// Each read takes the next child in sequence, so the input must list NumCopies,
			// Mirror, Collate and PrintQuality in exactly this order. A non-integer count, a
			// non-boolean text or an unknown quality name throws.
			reader.ReadStartElement(ROOT_NAME);

			NumCopies = reader.ReadElementContentAsInt();
			Mirror = Convert.ToBoolean(reader.ReadElementContentAsString());
			Collate = Convert.ToBoolean(reader.ReadElementContentAsString());
			PrintQuality = (EDesktopPrintQuality)Enum.Parse(typeof(EDesktopPrintQuality), reader.ReadElementContentAsString());
            // AutoCut is checked by name because older input may not have it; when it is missing,
            // it falls back to true, the same as the constructor default.
            if (reader.Name == AUTO_CUT)
            {
                AutoCut = Convert.ToBoolean(reader.ReadElementContentAsString());
            }
            else
            {
                AutoCut = true;
            }

			reader.ReadEndElement();
		}

	}
}
