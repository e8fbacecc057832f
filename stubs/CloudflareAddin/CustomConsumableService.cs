// Stand-in for the cloud add-in's custom consumable service: there is no cloud server, so no SKU
// is ever found and nothing is downloaded; it makes up no answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.ServiceLocator;

namespace DYMO.CloudflareAddin
{
    [DYMOServiceExport(typeof(ICustomConsumableService))]
    public class CustomConsumableService : ICustomConsumableService
    {
        #region fields

        private readonly HashSet<string> _skusInProgress = new HashSet<string>();

        #endregion

        #region properties

        /// <summary>No server is configured, so a ping of this host fails.</summary>
        public string ServiceHost => string.Empty;

        /// <summary>Nothing was downloaded in earlier runs, so there is nothing to load.</summary>
        public Task TaskOfLoadingCustomConsumables => Task.CompletedTask;

        #endregion

        #region methods

        public Task FireCustomConsumablesFromLocalDownloadProcess()
        {
            return TaskOfLoadingCustomConsumables;
        }

        public bool NeedToDownload(string skuNumber)
        {
            lock (_skusInProgress)
            {
                return !_skusInProgress.Contains(skuNumber);
            }
        }

        public void AddCustomConsumablesInProgress(IList<string> skuNumbers)
        {
            lock (_skusInProgress)
            {
                _skusInProgress.UnionWith(skuNumbers.Where(s => !string.IsNullOrWhiteSpace(s)));
            }
        }

        /// <summary>The stand-in has no server to ask, so every SKU comes back without a file.</summary>
        public Task<IList<string>> LookupCloudForCustomConsumableFiles(IList<string> skuNumbers)
        {
            return Task.FromResult<IList<string>>(skuNumbers.Select(_ => string.Empty).ToList());
        }

        public Task DownloadCustomConsumableFile(string fileName, string filePath, IProgress<int> progress)
        {
            throw new NotSupportedException("The cloud server is not available in this build.");
        }

        public string Decompress(string filePath)
        {
            throw new NotSupportedException("The cloud server is not available in this build.");
        }

        public void ApplyCustomConsumables(IEnumerable<string> filePaths, string skuNumber)
        {
            if (filePaths.Any())
                throw new NotSupportedException("The cloud server is not available in this build.");
        }

        #endregion
    }
}
