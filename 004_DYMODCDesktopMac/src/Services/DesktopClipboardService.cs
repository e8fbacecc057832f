/*
 * Moves label objects and images between the app and the macOS general pasteboard. Label objects
 * are serialized into one XML string under a LabelObjects root and wrapped in a LabelObjectsInfo.
 * That object is written under the com.dymo.labelobjects type, archives itself through
 * NSKeyedArchiver when asked for that type, and is rebuilt through initWithCoder: on read. Reading
 * splits the stored XML back into one element per object and hands each element to
 * LabelObjectFactory. Image content is read as an NSImage and returned as a Base64 PNG, and
 * GetClipboardContentType checks the two formats in a fixed order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using AppKit;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Services
{
    [DYMOServiceExport(typeof(IDesktopClipboardService))]
    public class DesktopClipboardService : ClipboardService, IDesktopClipboardService
    {
        /// <summary>
		/// xml root node for a LabelObjectsInfo
		/// </summary>
        private const string LABEL_OBJECT_XML_ROOT = "LabelObjects";

        /// <summary>
		/// Native pasteboard type identifier for label objects
		/// </summary>
        internal const string NSPASTEBOARD_TYPE_LABELOBJECTS = "com.dymo.labelobjects";

        #region IDesktopClipboardService Interface

        /// <summary>
        /// Returns the first pasteboard item as a raw NSPasteboardItem, or null when the pasteboard
        /// holds no items.
        /// </summary>
        public object GetClipboardContent() => NSPasteboard.GeneralPasteboard.PasteboardItems.FirstOrDefault<NSPasteboardItem>();

        /// <summary>
		/// Gets clipboard content as Base64 string if present
		/// </summary>
		/// <returns>Base64 string if can be read, null if not</returns>
		public string GetClipboardContentAsBase64Image(string filePath = "")
        {
            var requiredClassesImage = new Class[] {
                    new Class("NSImage")
            };
            // Returns null when nothing on the pasteboard can be read as an NSImage, so index 0
            // below is only taken once a readable object is known to exist.
            if (!NSPasteboard.GeneralPasteboard.CanReadObjectForClasses(requiredClassesImage, null))
                return null;

            return NSImageHelper.AsBase64Png(NSPasteboard.GeneralPasteboard.ReadObjectsForClasses(requiredClassesImage, null)[0] as NSImage);
        }

        /// <summary>
		/// Gets clipboard content as label objects
		/// </summary>
		/// <returns>The clipboard content</returns>
		public IEnumerable<ILabelObject> GetClipboardContentAsLabelObjects()
        {
            var requiredClasses = new Class[] {
                new Class(typeof(LabelObjectsInfo))
            };

            // Null, not an empty list, means no label-object data is present; a LabelObjects root
            // with no children gives an empty list instead.
            if (!NSPasteboard.GeneralPasteboard.CanReadObjectForClasses(requiredClasses, null))
                return null;

            var item = NSPasteboard.GeneralPasteboard.ReadObjectsForClasses(requiredClasses, null)[0] as LabelObjectsInfo;
            List<ILabelObject> labels = [];

            var doc = new XmlDocument();
            doc.LoadXml(item!.LabelObjectsXML);

            // The XPath hard-codes the root name that SetClipboardLabelObjects writes, so the two
            // must stay equal. Each direct child element is one serialized label object, taken in
            // document order.
            foreach (var node in doc.SelectNodes("/LabelObjects/*")!)
            {
                using StringReader nodeReader = new StringReader(((XmlElement)node).OuterXml);
                // Each element is re-read through its own reader, so the factory sees a stream
                // holding only that object. The single Read moves the reader from its initial
                // state onto the element's start tag.
                using var xmlReader = XmlReader.Create(nodeReader);
                xmlReader.Read();
                labels.Add(LabelObjectFactory.Create(xmlReader));
            }

            return labels;
        }

        /// <summary>
        /// Gets the type of the object on the clipboard and returns it
        /// </summary>
        /// <returns>one of the enumerated types the clipboard content can be considered</returns>
        public EClipboardContentType GetClipboardContentType()
        {
            var labelObjectsClasses = new Class[] { new Class(typeof(LabelObjectsInfo)) };
            var imageClasses = new Class[] { new Class("NSImage") };

            // Label objects are tested first, so content that is readable both ways is reported as
            // LabelObjects.
            if (NSPasteboard.GeneralPasteboard.CanReadObjectForClasses(labelObjectsClasses, null))
                return EClipboardContentType.LabelObjects;
            else if (NSPasteboard.GeneralPasteboard.CanReadObjectForClasses(imageClasses, null))
                return EClipboardContentType.Image;
            else
                return EClipboardContentType.Other;
        }

        /// <summary>
		/// Sets the clipboard to a set of label objects.
		/// </summary>
		/// <param name="labelObjects">Label objects.</param>
		public void SetClipboardLabelObjects(IEnumerable<ILabelObject> labelObjects)
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            // The whole serialization runs inside the ScopeInvariantLocale scope, which ends
            // before the pasteboard is touched.
            using (new ScopeInvariantLocale())
            {
                // The writer must be disposed before output is read below, because disposal
                // flushes pending XML into the StringBuilder.
                using (XmlWriter xmlWriter = XmlWriter.Create(output))
                {
                    xmlWriter.WriteStartElement(LABEL_OBJECT_XML_ROOT);
                    foreach (ILabelObject labelObject in labelObjects)
                    {
                        labelObject.Serialize(xmlWriter);
                    }
                    xmlWriter.WriteEndElement();
                }
            }

            // AppKit requires the pasteboard to be cleared before new objects are written;
            // clearing also drops any image or text left from an earlier copy.
            NSPasteboard.GeneralPasteboard.ClearContents();

            var clipboardData = new LabelObjectsInfo
            {
                LabelObjectsXML = output.ToString(),
            };

            // WriteObjects asks the object for its writable types and property list, which is
            // where LabelObjectsInfo archives itself.
            NSPasteboard.GeneralPasteboard.WriteObjects([clipboardData]);
        }

        #endregion
    }

    /// <summary>
	/// Represents a group of label objects using Xml.
	/// </summary>
	[Register("LabelObjectsInfo")]
    public class LabelObjectsInfo : NSObject, INSPasteboardWriting, INSSecureCoding, INSPasteboardReading
    {
        /// <summary>
        /// The Register attribute gives this class the Objective-C name that new
        /// Class(typeof(LabelObjectsInfo)) resolves in the service's pasteboard checks. An instance
        /// made through init keeps LabelObjectsXML null until it is set.
        /// </summary>
        [Export("init")]
        public LabelObjectsInfo()
        {
        }

        /// <summary>
        /// Used by the runtime when it wraps an existing native instance of this class.
        /// </summary>
        public LabelObjectsInfo(NativeHandle handle)
            : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public LabelObjectsInfo(NSCoder decoder)
        {
            // Reads the same "xml" key that EncodeTo writes; renaming either side breaks the round
            // trip of archived pasteboard data.
            LabelObjectsXML = ((NSString)decoder.DecodeObject("xml")).ToString();
        }

        /// <summary>
        /// Returning true lets the object take part in secure keyed archiving.
        /// </summary>
        [Export("supportsSecureCoding")]
        public static bool SupportsSecureCoding
        {
            get
            {
                return true;
            }
        }

        [Export("encodeWithCoder:")]
        public void EncodeTo(NSCoder encoder)
        {
            encoder.Encode(new NSString(LabelObjectsXML), "xml");
        }

        [Export("writableTypesForPasteboard:")]
        public virtual string[] GetWritableTypesForPasteboard(NSPasteboard pasteboard)
        {
            // This is the only type advertised for writing, and it matches the readable type and
            // reading option below, so a written object can be read back.
            return [DesktopClipboardService.NSPASTEBOARD_TYPE_LABELOBJECTS];
        }

        [Export("pasteboardPropertyListForType:")]
        public virtual NSObject GetPasteboardPropertyListForType(string type)
        {
            if (type == DesktopClipboardService.NSPASTEBOARD_TYPE_LABELOBJECTS)
            {
                // Archiving calls EncodeTo on this object, so the property list is NSData holding
                // the XML under the "xml" key. Any other type yields null.
                return NSKeyedArchiver.GetArchivedData(this);
            }
            return null;
        }

        [Export("readableTypesForPasteboard:")]
        public static string[] GetReadableTypesForPasteboard(NSPasteboard pasteboard)
        {
            return new string[] { DesktopClipboardService.NSPASTEBOARD_TYPE_LABELOBJECTS };
        }

        [Export("readingOptionsForType:pasteboard:")]
        public static NSPasteboardReadingOptions GetReadingOptionsForType(string type, NSPasteboard pasteboard)
        {
            if (type == DesktopClipboardService.NSPASTEBOARD_TYPE_LABELOBJECTS)
            {
                // AsKeyedArchive makes AppKit unarchive the data with NSKeyedUnarchiver, so a read
                // object is rebuilt through the initWithCoder: constructor rather than through
                // InitWithPasteboardPropertyList.
                return NSPasteboardReadingOptions.AsKeyedArchive;
            }
            return NSPasteboardReadingOptions.AsPropertyList;
        }

        [Export("initWithPasteboardPropertyList:ofType:")]
        public NSObject InitWithPasteboardPropertyList(NSObject propertyList, string type)
        {
            if (type == DesktopClipboardService.NSPASTEBOARD_TYPE_LABELOBJECTS)
            {
                // Returns an object with no XML; the property list passed in is not consulted.
                return new LabelObjectsInfo();
            }
            return null;
        }

        /// <summary>
        /// Describes the original xml used to construct these label objects
        /// </summary>
        /// <value>The label objects xml string</value>
        public string LabelObjectsXML { get; set; }
    }
}
