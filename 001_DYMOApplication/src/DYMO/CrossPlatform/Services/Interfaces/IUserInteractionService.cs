using System.Threading.Tasks;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Messages and file dialogs shown to the user.
    /// </summary>
    public interface IUserInteractionService
    {
        /// <summary>
        /// Shows a message that something succeeded and waits until the user closes it.
        /// </summary>
        Task ShowSuccess(string message, string title, string okText);
    }
}
