// Stand-in for the cloud add-in's custom consumable service contract (server piece).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DYMO.CloudflareAddin
{
    /// <summary>
    /// Looks up, downloads and applies the custom label definitions a cloud server holds for SKUs
    /// the label data does not know.
    /// </summary>
    public interface ICustomConsumableService
    {
        /// <summary>The host of the cloud server, pinged before a lookup.</summary>
        string ServiceHost { get; }

        /// <summary>Completes when the custom consumables downloaded earlier are loaded.</summary>
        Task TaskOfLoadingCustomConsumables { get; }

        /// <summary>Loads the custom consumables downloaded in earlier runs.</summary>
        Task FireCustomConsumablesFromLocalDownloadProcess();

        /// <summary>True when the SKU is neither downloaded nor being downloaded.</summary>
        bool NeedToDownload(string skuNumber);

        void AddCustomConsumablesInProgress(IList<string> skuNumbers);

        /// <summary>One file name per SKU; an empty name where the server has none.</summary>
        Task<IList<string>> LookupCloudForCustomConsumableFiles(IList<string> skuNumbers);

        Task DownloadCustomConsumableFile(string fileName, string filePath, IProgress<int> progress);

        /// <summary>Unpacks a downloaded file and returns the path of its contents.</summary>
        string Decompress(string filePath);

        void ApplyCustomConsumables(IEnumerable<string> filePaths, string skuNumber);
    }
}
