/*
 * Streams an HTTP response body into a file while reporting download progress to an optional
 * callback. Headers are read first, so the body is copied in 80 KB chunks rather than buffered
 * whole.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.Application.AllPlatforms.Helpers
{
    [DYMOExport(typeof(IFileDownloader))]
    public class FileDownloader : IFileDownloader
    {
        /// <summary>
        /// One client serves every download of every instance.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// Reports each new whole percentage while reading, then 100 at the end. Without a length
        /// from the server only the final 100 is reported. A failed request throws
        /// HttpRequestException.
        /// </summary>
        public async Task DownloadFile(string url, string path, Action<int> progressCallback)
        {
            using HttpResponseMessage response = await _client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            // A failed status throws here, before the target file is opened, so an existing file
            // stays untouched.
            response.EnsureSuccessStatusCode();
            // Null without a length header; null and zero both fail the length > 0 test below.
            long? length = response.Content.Headers.ContentLength;

            await using Stream source = await response.Content.ReadAsStreamAsync();
            await using FileStream target = new FileStream(path, FileMode.Create, FileAccess.Write);

            byte[] buffer = new byte[81920];
            long received = 0;
            int lastPercent = -1;
            int read;
            while ((read = await source.ReadAsync(buffer)) > 0)
            {
                await target.WriteAsync(buffer.AsMemory(0, read));
                received += read;
                if (length > 0)
                {
                    // Multiplying in long before dividing: 40,000 of 80,000 bytes gives 50.
                    int percent = (int)(received * 100 / length.Value);
                    // Holding back 100 leaves it to the final call, so it is reported once;
                    // lastPercent starting at -1 lets 0 through.
                    if (percent != lastPercent && percent < 100)
                    {
                        lastPercent = percent;
                        progressCallback?.Invoke(percent);
                    }
                }
            }
            // Also reached for an empty body.
            progressCallback?.Invoke(100);
        }
    }
}
