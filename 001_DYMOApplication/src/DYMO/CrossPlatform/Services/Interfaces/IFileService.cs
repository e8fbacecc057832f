using System.Reflection;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Files of the application: label files saved and opened, images, folders.
    /// </summary>
    public interface IFileService
    {
        /// <summary>
        /// The folder where the application keeps its own files (favorite images...); created on
        /// first use.
        /// </summary>
        string ApplicationDirectory { get; }

        bool FileExists(string path);

        string GetExtension(string path);

        string ChangeExtension(string path, string extension);

        /// <summary>
        /// A new file name in the temporary folder; the file is not created.
        /// </summary>
        string GetTempPath();

        byte[] GetFileBytes(string path);

        string GetFileAsBase64String(string path);

        /// <summary>
        /// The image (base64) as PNG bytes, scaled down when larger than a label needs.
        /// </summary>
        byte[] GetReducedImgaeFileBytes(string base64Image);

        /// <summary>
        /// Writes the object as XML into the file.
        /// </summary>
        /// <param name="extensionChanged">True when the caller changed the extension of the name
        /// the user gave; the file is written the same way.</param>
        /// <returns>False when the file could not be written.</returns>
        Task<bool> SaveFile(string path, IDYMOXMLSerializable content, bool extensionChanged);

        /// <summary>
        /// Reads the object from the XML file after checking it against the schema, an embedded
        /// resource "{namespace}.{schema}" of the assembly.
        /// </summary>
        T OpenFile<T>(string path, Assembly schemaAssembly, string schemaNamespace, string schemaName) where T : IDYMOXMLSerializable, new();

        /// <summary>
        /// As OpenFile with one schema; the file is checked against all of them.
        /// </summary>
        T OpenFile<T>(string path, Assembly schemaAssembly, string schemaNamespace, string[] schemaNames) where T : IDYMOXMLSerializable, new();
    }
}
