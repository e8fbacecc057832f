using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The base of the platform's user interaction services; the dialogs themselves are the
    /// platform helper's.
    /// </summary>
    public abstract class UserInteractionService : IUserInteractionService
    {
        private IUserInteractionHelper _helper;

        protected IUserInteractionHelper Helper => _helper ??= ServiceLocator.Instance.CreateTypeFromInterface<IUserInteractionHelper>();

        public Task ShowSuccess(string message, string title, string okText) => Helper.ShowMessage(title, message, okText);
    }
}
