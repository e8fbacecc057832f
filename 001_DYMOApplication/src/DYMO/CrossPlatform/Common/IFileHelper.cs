using System.Reflection;

namespace DYMO.CrossPlatform.Common
{
    /// <summary>
    /// The platform's file access.
    /// </summary>
    public interface IFileHelper
    {
        /// <summary>
        /// The user's home folder.
        /// </summary>
        string GetPersonalFolder();

        bool FileExists(string path);

        void SaveFile(string path, byte[] content);

        /// <summary>
        /// The image, given in base64, scaled down to the size labels use.
        /// </summary>
        byte[] ReduceImageSize(string base64Image);

        /// <summary>
        /// Checks the XML file against the schema that the assembly holds as a resource in
        /// schemaNamespace.
        /// </summary>
        bool IsValidFile(string path, string schemaFileName, string schemaNamespace, Assembly assembly);
    }
}
