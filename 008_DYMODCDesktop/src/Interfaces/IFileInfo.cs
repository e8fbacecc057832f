using System.IO;

namespace DYMO.DCDesktop.Interfaces
{
    /// <summary>
    /// Abstraction over a file on disk, used to read label files by full path.
    /// </summary>
    public interface IFileInfo
    {
        /// <summary>
        /// Gets the name of the file with the full path
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <returns>A stream of the file</returns>
        Stream OpenRead();
    }
}
