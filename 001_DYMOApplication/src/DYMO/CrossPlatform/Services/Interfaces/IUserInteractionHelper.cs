using System.Threading.Tasks;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The platform's dialogs.
    /// </summary>
    public interface IUserInteractionHelper
    {
        /// <param name="filter">Pairs "description|*.ext;*.ext" joined with '|'.</param>
        /// <returns>The chosen path, or null when the user cancelled.</returns>
        Task<string> BrowseForOpenFile(string defaultExt, string filter);

        Task<string> BrowseForSaveFile(string defaultExt, string filter);

        Task ShowMessage(string title, string message, string okText);
    }
}
