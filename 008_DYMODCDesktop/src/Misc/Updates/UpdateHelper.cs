/*
 * Looks for application updates by fetching an update XML file from a list of sources in order:
 * first an optional custom host named in a file near the executable, then two built-in servers.
 * Each source's file is read over HTTP or from disk and parsed into application and firmware
 * update items. The firmware items go to the firmware service before the application items are
 * checked. The first source yielding any application update wins; otherwise an empty list comes
 * back.
 */
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace DYMO.DCDesktop.Misc.Updates
{
    public static class UpdateHelper
    {
        private const string MainUpdateXmlUrl = "https://updates.example/content/";

        private const string SecondUpdateXmlUrl = "https://updates-backup.example/";

        private const string UpdateXmlPath = "Software/dymoconnect/updates/Updates.xml";

        private const string UpdateXmlPathMac = "Software/dymoconnect/updates/Mac/Updates.xml";

        /// <summary>
        /// Name of an optional file whose text is used as an extra base address for the update
        /// lookup.
        /// </summary>
        private const string UpdateHostFile = "updates.host";

        public static async Task<IList<DcdUpdateItem>> CheckForUpdates()
        {
            var updatesSourceUrls = new List<Uri>
            {
                new Uri(MainUpdateXmlUrl),
                new Uri(SecondUpdateXmlUrl)
            };

            // Inserting at the front makes the custom host the first source tried, ahead of both
            // built-in servers.
            if (TryToGetCustomServerUrl(out var customServerUrl))
            {
                updatesSourceUrls.Insert(0, customServerUrl);
            }

            // Resolved before the loop, so an unsupported platform throws NotSupportedException to
            // the caller instead of being logged.
            var xmlPath = GetPlatformUpdatePath();
            foreach (var updatesUrl in updatesSourceUrls)
            {
                // Uses standard relative resolution: a base ending in a slash keeps its whole
                // path, so /a/b/ plus Software/x gives /a/b/Software/x, while /a/b gives
                // /a/Software/x.
                var xmlUrl = new Uri(updatesUrl, xmlPath);
                try
                {
                    // A file base from the custom host file is read from disk; anything else goes
                    // through HTTP.
                    var (dcdUpdates, fwUpdates) = xmlUrl.IsFile
                        ? await GetFileUpdateInfos(xmlUrl)
                        : await GetHttpUpdateInfos(xmlUrl);

                    // Firmware items are passed on for every source that parses, even one that
                    // then yields no application updates and is skipped.
                    await UpdateFwUpdateCache(fwUpdates);

                    // An empty application list moves on to the next source rather than ending the
                    // search.
                    if (dcdUpdates.Any())
                    {
                        return dcdUpdates;
                    }
                }
                catch (Exception ex) when (ex is HttpRequestException or
                                           TaskCanceledException or
                                           System.Net.WebException or
                                           IOException or
                                           XmlException)
                {
                    // Only network, I/O and XML errors are logged and skipped; any other exception
                    // type reaches the caller.
                    DYMOLog.Error(ex);
                }
            }

            return [];
        }

        private static string GetPlatformUpdatePath()
        {
            if (OperatingSystem.IsWindows())
            {
                return UpdateXmlPath;
            }
            if (OperatingSystem.IsMacOS())
            {
                return UpdateXmlPathMac;
            }

            throw new NotSupportedException("This platform currently not supported by this service.");
        }

        private static async Task<(IList<DcdUpdateItem> DcdUpdates, IList<IFwUpdateItem> FwUpdates)> GetHttpUpdateInfos(Uri source)
        {
            using var client = new HttpClient();
            await using var stream = await client.GetStreamAsync(source);
            return ParseUpdateXml(stream);
        }

        private static async Task<(IList<DcdUpdateItem> DcdUpdates, IList<IFwUpdateItem> FwUpdates)> GetFileUpdateInfos(Uri source)
        {
            await using var stream = new FileStream(source.LocalPath, FileMode.Open, FileAccess.Read);
            return ParseUpdateXml(stream);
        }

        private static bool TryToGetCustomServerUrl(out Uri serverUrl)
        {
            serverUrl = null;

            var baseDir = Path.GetDirectoryName(Environment.ProcessPath);
            if (baseDir is null)
            {
                return false;
            }

            // On macOS the file is looked for three directories above the executable's folder,
            // otherwise beside the executable; a missing process path means there is no custom
            // host.
            if (OperatingSystem.IsMacOS())
            {
                baseDir = Directory.GetParent(baseDir).Parent.Parent.FullName;
            }

            var updateHostPath = Path.Combine(baseDir, UpdateHostFile);
            if (!File.Exists(updateHostPath))
            {
                return false;
            }

            try
            {
                // The whole file text must form an absolute URI, and any read failure counts as no
                // custom host.
                var url = File.ReadAllText(updateHostPath);
                return Uri.TryCreate(url, UriKind.Absolute, out serverUrl);
            }
            catch
            {
                return false;
            }
        }

        private static (IList<DcdUpdateItem> DcdUpdates, IList<IFwUpdateItem> FwUpdates) ParseUpdateXml(Stream stream)
        {

            var readerSettings = new XmlReaderSettings
            {
                IgnoreWhitespace = true,
                IgnoreComments = true
            };

            using var reader = XmlReader.Create(stream, readerSettings);

            var resultDcdItems = new List<DcdUpdateItem>();
            var resultFwItems = new List<IFwUpdateItem>();

            while (reader.Read())
            {
                // Only parse suitable parts of XML file.
                if (reader.NodeType != XmlNodeType.Element) continue;
                // Each Updates element, matched case-insensitively, is read up to its end tag;
                // elements outside it are passed over.
                if (!string.Equals(reader.Name, "Updates", StringComparison.OrdinalIgnoreCase)) continue;

                while (reader.Read() && (reader.NodeType != XmlNodeType.EndElement ||
                                         !string.Equals(reader.Name, "Updates", StringComparison.OrdinalIgnoreCase)))
                {
                    // Every element inside, at any depth, is checked by name, so DYMOConnect and
                    // Firmware entries are picked up wherever they sit within Updates.
                    if (reader.NodeType != XmlNodeType.Element) continue;

                    var name = NormalizeUpdatesSubItemNames(reader.Name);

                    switch (name)
                    {
                        case "DYMOConnect":
                            var dymoConnectItem = new DcdUpdateItem();
                            dymoConnectItem.Deserialize(reader);
                            // Items failing validation are dropped, and continue here resumes the
                            // inner read loop; firmware items are added without a validity check.
                            if (!dymoConnectItem.IsValid()) continue;
                            resultDcdItems.Add(dymoConnectItem);
                            break;
                        case "Firmware":
                            var fwItem = new FwUpdateItem();
                            fwItem.Deserialize(reader);
                            resultFwItems.Add(fwItem);
                            break;
                    }
                }
            }

            return (resultDcdItems, resultFwItems);
        }

        private static string NormalizeUpdatesSubItemNames(string name)
        {
            // Folds any casing of the two known names to the exact case labels, so "firmware"
            // becomes "Firmware"; other names pass through unchanged and match no case.
            return name.Equals("DYMOConnect", StringComparison.OrdinalIgnoreCase) ? "DYMOConnect" :
                   name.Equals("Firmware", StringComparison.OrdinalIgnoreCase) ? "Firmware" :
                   name;
        }

        private static async Task UpdateFwUpdateCache(IEnumerable<IFwUpdateItem> fwUpdates)
        {
            // The firmware service comes from the service locator, and printers are rechecked only
            // when updating its firmware list returns true.
            var firmwareService = ServiceLocator.Instance.CreateServiceFromInterface<IFirmwareService>().Value;
            if (firmwareService.UpdateAvailableFirmwares(fwUpdates))
            {
                await firmwareService.CheckAllPrinters();
            }
        }
    }
}
