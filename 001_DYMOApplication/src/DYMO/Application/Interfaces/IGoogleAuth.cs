using System.Threading;
using System.Threading.Tasks;

namespace DYMO.Application.Interfaces
{
    /// <summary>
    /// Signs the user in to Google for the given scopes.
    /// </summary>
    public interface IGoogleAuth
    {
        Task<string> GetAccessToken(string[] scopes, CancellationToken cancellationToken);
    }
}
