/*
 * Handles the user's profile folder, plain byte writes, shrinking a base64 image to PNG, and
 * checking an XML file against XSD schemas embedded in an assembly. ReduceImageSize decodes,
 * scales down only when a side exceeds MAX_IMAGE_SIDE, then encodes. IsValidFile passes one schema
 * to the static ValidateXml, which other code can call directly with several.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.DCDesktop.Models;
using SkiaSharp;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    [DYMOExport(typeof(IFileHelper), true)]
    public class FileHelper : IFileHelper
    {
        #region constants

        /// <summary>
        /// The longest side, in pixels, of an image put on a label.
        /// </summary>
        private const int MAX_IMAGE_SIDE = 1024;

        #endregion

        #region IFileHelper

        public string GetPersonalFolder() => Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

        public bool FileExists(string path) => File.Exists(path);

        public void SaveFile(string path, byte[] content) => File.WriteAllBytes(path, content);

        /// <summary>
        /// The image as PNG, its longest side cut to MAX_IMAGE_SIDE.
        /// </summary>
        public byte[] ReduceImageSize(string base64Image)
        {
            // Bad base64 throws FormatException here; bytes that do not decode as an image give a
            // null bitmap instead.
            using (SKBitmap bitmap = SKBitmap.Decode(Convert.FromBase64String(base64Image)))
            {
                if (bitmap == null)
                    throw new ArgumentException("The data is not an image.", nameof(base64Image));

                // A 4000x2000 image gives 1024/4000 = 0.256 and becomes 1024x512; an 800x600 image
                // gives 1.28, so the scale is 1 and the image is copied unchanged.
                float scale = Math.Min(1f, (float)MAX_IMAGE_SIDE / Math.Max(bitmap.Width, bitmap.Height));
                // Math.Max(1, …) keeps a very thin image at least one pixel wide: 5000x2 scales to
                // 1024x0.4096, which is kept at 1024x1.
                using (SKBitmap scaled = scale < 1f
                    ? bitmap.Resize(new SKImageInfo(Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale))), new SKSamplingOptions(SKFilterMode.Linear))
                    : bitmap.Copy())
                using (SKData data = scaled.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return data.ToArray();
                }
            }
        }

        /// <exception cref="DYMOSerializationException">The file is not XML or breaks the schema.</exception>
        public bool IsValidFile(string path, string schemaFileName, string schemaNamespace, Assembly assembly)
        {
            // There is no false result: an invalid file throws instead.
            ValidateXml(path, assembly, schemaNamespace, new[] { schemaFileName });
            return true;
        }

        #endregion

        #region helpers

        /// <summary>
        /// Reads the XML file against the schemas, resources of the assembly named
        /// "{schemaNamespace}.{schemaName}" after its root namespace. A schema the assembly does
        /// not hold is left out and logged.
        /// </summary>
        internal static void ValidateXml(string path, Assembly assembly, string schemaNamespace, string[] schemaNames)
        {
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            foreach (string schemaName in schemaNames)
            {
                string suffix = $"{schemaNamespace}.{schemaName}";
                // The first resource whose name ends with the suffix wins; "Schemas" and
                // "Label.xsd" match a resource named "X.Y.Schemas.Label.xsd".
                string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(suffix, StringComparison.Ordinal));
                if (resource == null)
                {
                    DYMOLog.Error(new FileNotFoundException($"The schema {suffix} is not a resource of {assembly.GetName().Name}; {path} is read unchecked."));
                    continue;
                }
                using (Stream stream = assembly.GetManifestResourceStream(resource))
                using (XmlReader schemaReader = XmlReader.Create(stream))
                {
                    // A null target namespace makes the set use the schema's own targetNamespace.
                    settings.Schemas.Add(null, schemaReader);
                }
            }
            // With no schema found, the read below checks only that the file is well-formed XML.
            if (settings.Schemas.Count == 0)
                settings.ValidationType = ValidationType.None;

            try
            {
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    // The file is read to its end so every node is checked; with no validation
                    // handler set, the first error throws.
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (Exception e) when (e is XmlException || e is XmlSchemaException)
            {
                // Only XML and schema errors are wrapped; others, such as a missing file, pass
                // through as they are.
                throw new DYMOSerializationException($"{path} is not a valid file: {e.Message}", e);
            }
        }

        #endregion
    }
}
