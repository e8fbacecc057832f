using System.Globalization;
using System.IO;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A data file the user imported.
    /// </summary>
    public class DataFileWrapper
    {
        public DataFileWrapper(string filepath)
        {
            Filepath = filepath;
        }

        public string Filepath { get; }

        public string DisplayName => Path.GetFileName(Filepath);

        /// <summary>
        /// When the file was last changed, in the user's format; empty when it is gone.
        /// </summary>
        public string Timestamp => File.Exists(Filepath) ? File.GetLastWriteTime(Filepath).ToString("g", CultureInfo.CurrentCulture) : string.Empty;
    }
}
