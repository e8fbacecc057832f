using System;
using System.Threading.Tasks;

namespace DYMO.Application.AllPlatforms.Interfaces
{
    public interface IFileDownloader
    {
        /// <summary>
        /// Downloads the URL into the file at path, reporting the percentage received.
        /// </summary>
        Task DownloadFile(string url, string path, Action<int> progressCallback);
    }
}
