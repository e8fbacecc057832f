namespace DYMO.Application.AllPlatforms.Interfaces
{
    /// <summary>
    /// Opens web pages and files with the program the system picks, or runs a program.
    /// </summary>
    public interface IProcessHelper
    {
        /// <param name="path">A URL, a document, or a program to run.</param>
        /// <param name="isExecutable">True: an installer, started as a program itself on Windows
        /// and handed to the system's opener elsewhere (macOS opens an installer package); false:
        /// it is handed to the system's opener.</param>
        void StartProcess(string path, bool isExecutable = false);
    }
}
