using System.Threading;
using System.Threading.Tasks;

namespace DYMO.Application.Interfaces
{
    /// <summary>
    /// Signs the user in to Microsoft for the given scopes.
    /// </summary>
    public interface IOutlookAuth
    {
        Task<string> GetAccessToken(string[] scopes, CancellationToken cancellationToken);
    }
}
