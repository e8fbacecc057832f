/*
 * Models an application update and a firmware update read from an update-info XML feed.
 * DcdUpdateItem reads its element, compares its version with the running assembly version,
 * downloads the installer to a temporary path with progress reporting, and then launches it.
 * Download must finish before Apply, because Apply starts the process at the path that Download
 * stores. FwUpdateItem holds one firmware entry. Both parse by walking child elements, matching
 * names case-insensitively, until their own closing tag, and neither can write itself back to XML.
 */
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;
using Path = System.IO.Path;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using DYMO.CrossPlatform.Common.ResourceLocalization;

namespace DYMO.DCDesktop.Misc.Updates
{
    public class DcdUpdateItem
    {
        /// <summary>
        /// Resolved on first access by the property below and reused after that.
        /// </summary>
        private IDesktopPreferenceService _desktopPrefService;

        public string ProductName { get; private set; }
        public string UpdateName { get; private set; }
        public Version Version { get; private set; }
        private string DownloadUrl { get; set; }
        public string Message { get; private set; }
        private string DownloadPath { get; set; }


        private IDesktopPreferenceService DesktopPreferenceService
        {
            get
            {
                return _desktopPrefService ?? (_desktopPrefService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value);
            }
        }

        /// <summary>
        /// True only when the feed's version is strictly newer than the running assembly; an equal
        /// version is not an update.
        /// </summary>
        public bool IsValid()
        {
            return Version > DesktopPreferenceService.AssemblyVersion;
        }

        public async Task Download(Action<int> progressCallback)
        {
            IFileService fileService = ServiceLocator.Instance.CreateServiceFromInterface<IFileService>().Value;

            // The file is downloaded to a temp path. DownloadPath becomes that path with its
            // extension replaced by the URL's, so a URL ending in .msi gives a path ending in
            // .msi.
            string downloadPath = fileService.GetTempPath();
            await ServiceLocator.Instance.CreateTypeFromInterface<IFileDownloader>().DownloadFile(DownloadUrl, downloadPath, (p) => progressCallback.Invoke(p));
            string newPath = fileService.ChangeExtension(downloadPath, Path.GetExtension(DownloadUrl));
            DownloadPath = newPath;
        }

        public void Apply()
        {
            // The current version is recorded as last installed before the installer process is
            // started.
            DesktopPreferenceService.LastInstalledVersion = DesktopPreferenceService.AssemblyVersion;
            ServiceLocator.Instance.CreateTypeFromInterface<IProcessHelper>().StartProcess(DownloadPath, true);
        }
        
        public void Serialize(XmlWriter writer)
        {
            // Update entries are only read from the feed; writing them is unsupported.
            throw new NotSupportedException();
        }

        public void Deserialize(XmlReader reader)
        {
            // The reader must already sit on the start tag of the application element, matched
            // case-insensitively. Otherwise a SerializationException that includes the reader
            // position is thrown.
            if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, "DYMOConnect", StringComparison.OrdinalIgnoreCase))
            {
                throw new SerializationException("Wrong start point for deserialize DYMO Connect update info. " + UpdateItemHelper.GetPositionInfo(reader));
            }
            
            // Known elements are handled in any order, and unknown ones are skipped. For each
            // known element, one Read moves onto its text before the content is read. The loop
            // ends at the matching end tag or when the input runs out.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string xmlItemName = NormalizeDymoConnectSubItemNames(reader.Name);
                    switch (xmlItemName)
                    {
                        case "ProductName":
                            {
                                if (reader.Read())
                                {
                                    ProductName = reader.ReadContentAsString();
                                }
                            }
                            break;
                        case "UpdateName":
                            {
                                if (reader.Read())
                                {
                                    UpdateName = reader.ReadContentAsString();
                                }
                            }
                            break;
                        case "Version":
                            {
                                if (reader.Read())
                                {
                                    // Version.Parse throws on text that is not a dotted version
                                    // number.
                                    Version = Version.Parse(reader.ReadContentAsString());
                                }
                            }
                            break;
                        case "DownloadURL":
                            {
                                if (reader.Read())
                                {
                                    string url = reader.ReadContentAsString();
                                    // The OS architecture is inserted before the last dot, so
                                    // file.exe on a 64-bit x86 system becomes file-X64.exe. The
                                    // URL needs at least one dot, because a missing one makes
                                    // Insert throw.
                                    url = url.Insert(url.LastIndexOf('.'), "-" + RuntimeInformation.OSArchitecture);
                                    DownloadUrl = url;
                                }
                            }
                            break;
                        case "Message":
                            {
                                // The helper reads the localized text itself, so no extra Read is
                                // done here.
                                Message = UpdateItemHelper.ReadLocalizedMessage(reader);
                            }
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && string.Equals(reader.Name, "DYMOConnect", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// Maps any casing of a known child name to the spelling the switch uses; other names pass
        /// through unchanged and match no case.
        /// </summary>
        private static string NormalizeDymoConnectSubItemNames(string name)
        {
            if (name.Equals("ProductName", StringComparison.OrdinalIgnoreCase)) return "ProductName";
            if (name.Equals("UpdateName", StringComparison.OrdinalIgnoreCase)) return "UpdateName";
            if (name.Equals("Version", StringComparison.OrdinalIgnoreCase)) return "Version";
            if (name.Equals("DownloadURL", StringComparison.OrdinalIgnoreCase)) return "DownloadURL";
            if (name.Equals("Message", StringComparison.OrdinalIgnoreCase)) return "Message";
            return name;
        }

        
    }

    /// <summary>
    /// Because this is a struct, Deserialize changes only the instance it is called on; a copy
    /// taken earlier keeps its old values.
    /// </summary>
    public struct FwUpdateItem : IDYMOXMLSerializable, IFwUpdateItem
    {
        public string HardwareVersion { get; private set; }
        public string FirmwareVersion { get; private set; }
        public ushort ProductId { get; private set; }
        public string DownloadUrl { get; private set; }
        public string FirmwareHash { get; private set; }
        public DateTime? ReleaseDate { get; private set; }
        
        public void Serialize(XmlWriter writer)
        {
            throw new NotSupportedException();
        }

        public void Deserialize(XmlReader reader)
        {
            // The reader must sit on the firmware start tag, matched case-insensitively, or a
            // SerializationException with the reader position is thrown.
            if (reader.NodeType != XmlNodeType.Element || !string.Equals(reader.Name, "Firmware", StringComparison.OrdinalIgnoreCase))
            {
                throw new SerializationException("Wrong start point for deserialize firmware info. " + UpdateItemHelper.GetPositionInfo(reader));
            }
            
            // Children may come in any order; unknown elements are skipped and the loop stops at
            // the closing firmware tag.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string xmlItemName = NormalizeFirmwareSubItemNames(reader.Name);
                    switch (xmlItemName)
                    {
                        case "HardwareVersion":
                            {
                                if (reader.Read())
                                {
                                    HardwareVersion = reader.ReadContentAsString();
                                }
                            }
                            break;
                        case "FirmwareVersion":
                            {
                                if (reader.Read())
                                {
                                    FirmwareVersion = reader.ReadContentAsString();
                                }
                            }
                            break;
                        case "ProductID":
                            {
                                if (reader.Read())
                                {
                                    // The product ID is read as hexadecimal without a prefix, so
                                    // 1A2B gives 6699. Text that fails to parse sets 0.
                                    ProductId = ushort.TryParse(reader.ReadContentAsString(), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ushort dd) ? dd : (ushort)0;;
                                }
                            }
                            break;
                        case "DownloadURL":
                            {
                                if (reader.Read())
                                {
                                    DownloadUrl = reader.ReadContentAsString();
                                }
                            }
                            break;
                        case "ReleaseDate":
                            {
                                if (reader.Read())
                                {
                                    // A date that fails to parse under the invariant culture
                                    // leaves ReleaseDate null instead of throwing.
                                    ReleaseDate = DateTime.TryParse(reader.ReadContentAsString(), CultureInfo.InvariantCulture, out var dd) ? dd : default(DateTime?);
                                }
                            }
                            break;
                        case "FirmwareHash":
                            {
                                if (reader.Read())
                                {
                                    FirmwareHash = reader.ReadContentAsString();
                                }
                            }
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("Firmware", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same normalization as for the application entry, over the firmware child names.
        /// </summary>
        private static string NormalizeFirmwareSubItemNames(string name)
        {
            if (name.Equals("HardwareVersion", StringComparison.OrdinalIgnoreCase)) return "HardwareVersion";
            if (name.Equals("FirmwareVersion", StringComparison.OrdinalIgnoreCase)) return "FirmwareVersion";
            if (name.Equals("ProductID", StringComparison.OrdinalIgnoreCase)) return "ProductID";
            if (name.Equals("DownloadURL", StringComparison.OrdinalIgnoreCase)) return "DownloadURL";
            if (name.Equals("ReleaseDate", StringComparison.OrdinalIgnoreCase)) return "ReleaseDate";
            if (name.Equals("FirmwareHash", StringComparison.OrdinalIgnoreCase)) return "FirmwareHash";
            return name;
        }
    }
}
