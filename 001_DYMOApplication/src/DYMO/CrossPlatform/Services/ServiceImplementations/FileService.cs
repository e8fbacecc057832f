using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    [DYMOServiceExport(typeof(IFileService))]
    public class FileService : IFileService
    {
        #region constants

        private const string APPLICATION_FOLDER = "DYMO Connect";

        #endregion

        #region properties

        private IFileHelper FileHelper => ServiceLocator.Instance.CreateTypeFromInterface<IFileHelper>();

        /// <summary>
        /// "DYMO Connect" in the user's application data folder.
        /// </summary>
        public string ApplicationDirectory
        {
            get
            {
                string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), APPLICATION_FOLDER);
                Directory.CreateDirectory(directory);
                return directory;
            }
        }

        #endregion

        #region methods

        public bool FileExists(string path) => File.Exists(path);

        public string GetExtension(string path) => Path.GetExtension(path);

        /// <summary>
        /// The file itself is renamed when it exists (a download kept under a temp name gets its
        /// source's extension).
        /// </summary>
        public string ChangeExtension(string path, string extension)
        {
            string newPath = Path.ChangeExtension(path, extension);
            if (File.Exists(path) && newPath != path)
                File.Move(path, newPath, true);
            return newPath;
        }

        public string GetTempPath() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public byte[] GetFileBytes(string path) => File.ReadAllBytes(path);

        public string GetFileAsBase64String(string path) => Convert.ToBase64String(GetFileBytes(path));

        public byte[] GetReducedImgaeFileBytes(string base64Image) => FileHelper.ReduceImageSize(base64Image);

        /// <summary>
        /// The XML is written to a temporary file first, so a failed save leaves the old file as
        /// it was. It is written before this returns, so a close that saves first finds the label
        /// saved as soon as the save command has run.
        /// </summary>
        public Task<bool> SaveFile(string path, IDYMOXMLSerializable content, bool extensionChanged)
        {
            string temporary = path + ".tmp";
            try
            {
                using (new ScopeInvariantLocale())
                using (XmlWriter writer = XmlWriter.Create(temporary, new XmlWriterSettings { Indent = true }))
                {
                    content.Serialize(writer);
                }
                File.Move(temporary, path, true);
                return Task.FromResult(true);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is XmlException || e is InvalidOperationException)
            {
                DYMOLog.Error(e);
                if (File.Exists(temporary))
                    File.Delete(temporary);
                return Task.FromResult(false);
            }
        }

        public T OpenFile<T>(string path, Assembly schemaAssembly, string schemaNamespace, string schemaName) where T : IDYMOXMLSerializable, new()
        {
            return OpenFile<T>(path, schemaAssembly, schemaNamespace, new[] { schemaName });
        }

        public T OpenFile<T>(string path, Assembly schemaAssembly, string schemaNamespace, string[] schemaNames) where T : IDYMOXMLSerializable, new()
        {
            ServiceImplementations.FileHelper.ValidateXml(path, schemaAssembly, schemaNamespace, schemaNames);

            var content = new T();
            using (new ScopeInvariantLocale())
            using (XmlReader reader = XmlReader.Create(path))
            {
                reader.MoveToContent();
                content.Deserialize(reader);
            }
            return content;
        }

        #endregion
    }
}
