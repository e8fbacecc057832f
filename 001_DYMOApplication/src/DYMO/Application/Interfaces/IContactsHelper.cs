using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI;

namespace DYMO.Application.Interfaces
{
    /// <summary>
    /// Reads the contacts of one provider: first an access token, then the contacts with it.
    /// Every helper is exported under this interface; callers pick one by ContactProvider.
    /// </summary>
    public interface IContactsHelper
    {
        EContactProvider ContactProvider { get; }

        string ContactProviderIconURL { get; }

        /// <summary>The token, or null or empty when access was not given.</summary>
        Task<string> GetAccessToken(CancellationToken cancellationToken = default(CancellationToken));

        Task<EnumerableCollection<DYMOContact>> GetContacts(string accessToken);
    }
}
