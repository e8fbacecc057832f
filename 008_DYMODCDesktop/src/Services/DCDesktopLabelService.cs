/*
 * Saves the current label, together with its data table, as a .dymo file, and opens either .dymo
 * files or other label files into the current label. Before an opened label becomes current, it is
 * adjusted to the current printer and checked against the consumable service's list of label
 * infos. Only a .dymo open also restores the data table, records the file in recent labels,
 * applies data mappings and publishes LabelLoadedFromFileSystem. Each service is looked up from
 * ServiceLocator on first use and cached in its field.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Events;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
using System.IO;

namespace DYMO.DCDesktop.Services
{
    [DYMOServiceExport(typeof(IDCDesktopLabelService))]
    public class DCDesktopLabelService : IDCDesktopLabelService
    {
        #region Services

        private ILabelService _labelService;
        private IPrinterService _printerService;
        private IConsumableService _consumableService;
        private IDataService _dataService;
        private ILabelApplicationService _labelAppService;
        private IFileService _fileService;
        private IDYMOEventService _eventService;

        /// <summary>
        /// Each of these properties resolves its service once, on first access, and returns the
        /// cached instance after that.
        /// </summary>
        private ILabelService LabelService => _labelService ?? (_labelService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value);
        private IPrinterService PrinterService => _printerService ?? (_printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value);
        private IConsumableService ConsumableService => _consumableService ?? (_consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value);
        private IDataService DataService => _dataService ?? (_dataService = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value);
        private ILabelApplicationService LabelAppService => _labelAppService ?? (_labelAppService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelApplicationService>().Value);
        private IFileService FileService => _fileService ?? (_fileService = ServiceLocator.Instance.CreateServiceFromInterface<IFileService>().Value);
        private IDYMOEventService EventService => _eventService ?? (_eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);

        #endregion

        #region Helpers

        private IDataMappingHelper _dataMappingHelper;
        public IDataMappingHelper DataMappingHelper => _dataMappingHelper ?? (_dataMappingHelper = ServiceLocator.Instance.CreateTypeFromInterface<IDataMappingHelper>());

        #endregion

        #region Current Desktop Label

        /// <summary>
        /// A new DCDesktopLabel is built on every read from the live current label and data table.
        /// When no data table exists, an empty DataTable is used.
        /// </summary>
        public DCDesktopLabel CurrentDesktopLabel => new DCDesktopLabel(LabelService.CurrentLabel, "Blank", DataService.CurrentDataTable ?? new LabelAPI.DataTable());

        #endregion

        #region Commands

        #region Save

        public async Task<string> SaveCurrentDesktopLabel(string filename)
        {
            // The flag is true only when the extension had to be replaced below, and it is passed
            // on to FileService.SaveFile.
            bool useDYMOSaveViewer = false;

            string savedName = filename;
            // The comparison is ordinal and case-sensitive, so "label.DYMO" is also renamed, to
            // "label.dymo", and sets the flag.
            if (Path.GetExtension(savedName) != ".dymo")
            {
                savedName = Path.ChangeExtension(savedName, ".dymo");
                useDYMOSaveViewer = true;
            }
            // Returns the possibly renamed path on success, or null when SaveFile reports false.
            return (await FileService.SaveFile(savedName, CurrentDesktopLabel, useDYMOSaveViewer)) ? savedName : null;
        }

        #endregion
        #region Open

        public void OpenFile(string filename)
        {
            // Input is checked in this order: an empty name throws ArgumentException, then a name
            // that FileService says does not exist throws FileNotFoundException.
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("Filename cannot be null or empty");
            }

            if (!FileService.FileExists(filename))
            {
                throw new FileNotFoundException("Specified label file does not exist");
            }

            // Only a lower-case ".dymo" extension takes the desktop-label path. Every other
            // extension is opened through ILabelHelper.
            if (Path.GetExtension(filename) == ".dymo")
            {
                // The file is read as a DCDesktopLabel, with the DesktopLabel.xsd schema located
                // in this assembly's Resources.Schemas.
                DCDesktopLabel desktopLabel = FileService.OpenFile<DCDesktopLabel>(filename, typeof(DCDesktopLabel).GetTypeInfo().Assembly, "Resources.Schemas", "DesktopLabel.xsd");

                // A null result, or one missing its label or label info, leaves everything
                // unchanged with no error raised.
                if (desktopLabel != null && desktopLabel.Label != null && desktopLabel.Label.LabelInfo != null)
                {
                    var newLabel = RollDetectionHelpers.UpdateLabelInfo(PrinterService.CurrentPrinter, desktopLabel.Label);

                    // Only when the printer update produced a different label is a region-specific
                    // label info looked up by the printer driver name and SKU. If one is found,
                    // the label is rebuilt with it and with a layout manager created from the old
                    // one.
                    if (!desktopLabel.Label.Equals(newLabel))
                    {
                        var newLabelInfo = LabelInfoFactory.GetRegionableLabelInfoForPrinterBySKU(PrinterService.CurrentPrinter.DriverName, newLabel.LabelInfo.SKU);

                        if (newLabelInfo != null)
                            newLabel = LabelFactory.CreateLabelFromExistingLabel(newLabel, LayoutManagerFactory.Create(newLabel.LayoutManager), newLabelInfo);
                    }

                    // A label whose info the consumable service does not list is dropped silently:
                    // nothing is set and no event is published.
                    if (ConsumableService.LabelInfos.Contains(newLabel.LabelInfo))
                    {
                        // The label info is set before the label becomes current, and the data
                        // table is assigned only after the label and its layout manager are in
                        // place.
                        ConsumableService.SetCurrentLabelInfo(newLabel.LabelInfo);
                        LabelService.CurrentLabel = newLabel;

                        //Set the data table after the layout manager has been assigned.
                        DataService.CurrentDataTable = desktopLabel.DataTable;
                        DataService.CurrentDataTable.IsFromOpenFile = true;

                        var wrapper = new FavoriteLabelWrapper(filename);
                        var preferenceService = ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value;
                        preferenceService.AddLabelToRecent(wrapper);

                        // Runs after both the label and the table are current, and copies
                        // data-table values into the label.
                        DataMappingHelper.ApplyMappings(LabelService.CurrentLabel, DataService.CurrentDataTable, DataMappingKind.FromData);

                        // Published last, so subscribers see the fully loaded label, table and
                        // recent-list entry.
                        EventService.GetEvent<LabelLoadedFromFileSystem>().Publish(filename);
                    }
                }
            }
            else
            {
                ILabel label = ServiceLocator.Instance.CreateTypeFromInterface<ILabelHelper>().OpenLabel(filename);

                if (label != null && label.LabelInfo != null)
                {
                    var newLabel = RollDetectionHelpers.UpdateLabelInfo(PrinterService.CurrentPrinter, label);

                    // The data table is cleared even when the label is later rejected by the
                    // consumable check below.
                    DataService.CurrentDataTable = null;

                    if (ConsumableService.LabelInfos.Contains(newLabel.LabelInfo))
                    {
                        ConsumableService.SetCurrentLabelInfo(newLabel.LabelInfo);
                        LabelService.CurrentLabel = newLabel;
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
