/*
 * Reads and writes the application's shared settings as keyed values through
 * IApplicationPreferenceHelper, which is created from the service locator on first use and then
 * reused. Simple values are stored directly. Recent files, images and label infos are kept as
 * string lists through PreferenceList and turned back into wrappers or label infos on each read.
 * Default label objects are stored as serialized XML per type and cached in
 * DefaultLabelObjectCache. Several setters and add methods publish an event through the lazily
 * resolved event service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.Misc;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations
{
    /// <summary>
    /// The base of the application's preference service: the preferences the services share,
    /// kept through the platform's IApplicationPreferenceHelper.
    /// </summary>
    public abstract class PreferenceService : IPreferenceService, IConsumableServicePreferences, IPrinterServicePreferences
    {
        #region constants

        /// <summary>
        /// Cap passed for the recent labels, data files and label infos lists; recent images take
        /// their cap from the caller.
        /// </summary>
        private const int MAX_RECENT_COUNT = 10;
        private const string RECENT_LABELS_KEY = "RecentLabels";
        private const string RECENT_DATA_FILES_KEY = "RecentDataFiles";
        private const string RECENT_IMAGES_KEY = "RecentImages";
        private const string RECENT_LABEL_INFOS_KEY = "RecentLabelInfos";
        private const string LAST_USED_CARTRIDGE_KEY = "LastUsedCartridge";
        private const string CUSTOM_LABELS_KEY = "CustomLabels";
        /// <summary>
        /// Prefix only: the stored key is this plus the type argument's name, for example
        /// DefaultLabelObject_ITextObject.
        /// </summary>
        private const string DEFAULT_OBJECT_KEY = "DefaultLabelObject_";

        #endregion

        #region fields

        private IApplicationPreferenceHelper _helper;

        #endregion

        #region properties

        /// <summary>
        /// Resolved on first access and kept; every preference below goes through this one
        /// instance.
        /// </summary>
        protected IApplicationPreferenceHelper Helper => _helper ??= ServiceLocator.Instance.CreateTypeFromInterface<IApplicationPreferenceHelper>();

        protected Lazy<IDYMOEventService> EventService { get; } = new Lazy<IDYMOEventService>(() => ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value);

        protected ShowRulerChangedEvent ShowRulerChangedEvent => EventService.Value.GetEvent<ShowRulerChangedEvent>();

        protected ShowGuidesChangedEvent ShowGuidesChangedEvent => EventService.Value.GetEvent<ShowGuidesChangedEvent>();

        protected ResetEvent ResetEvent => EventService.Value.GetEvent<ResetEvent>();

        public bool IsFirstRun
        {
            // Defaults to true until a value has been stored.
            get => Helper.GetValueOrDefault("IsFirstRun", true);
            set => Helper.AddOrUpdateValue("IsFirstRun", value);
        }

        [Preference(typeof(UnitOfMeasurementChangedEvent))]
        public EMeasurementType CurrentMeasurementType
        {
            get => StoredMeasurementType(Helper);
            set
            {
                // Stored as the enum's int; the event is published on every set, even when the
                // value is unchanged.
                Helper.AddOrUpdateValue("MeasurementType", (int)value);
                EventService.Value.GetEvent<UnitOfMeasurementChangedEvent>().Publish(value);
            }
        }

        /// <summary>
        /// Kept in the form of a custom label file.
        /// </summary>
        public List<ILabelInfo<IPaperInfo>> CustomLabels
        {
            get
            {
                string xml = Helper.GetValueOrDefault(CUSTOM_LABELS_KEY, string.Empty);
                // No stored XML gives an empty list; the second result of Read is discarded.
                return string.IsNullOrEmpty(xml) ? new List<ILabelInfo<IPaperInfo>>() : CustomLabelInfoFactory.Read(new StringReader(xml), out _);
            }
            set => Helper.AddOrUpdateValue(CUSTOM_LABELS_KEY, CustomLabelInfoFactory.Write(value));
        }

        public IPrinter LastUsedPrinter
        {
            get
            {
                string name = Helper.GetValueOrDefault("LastUsedPrinter", string.Empty);
                // Only the printer's name is stored, so a printer that is no longer among the
                // printer service's printers reads back as null.
                return ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value.Printers.FirstOrDefault(p => p.Name == name);
            }
            // A null printer is stored as an empty name.
            set => Helper.AddOrUpdateValue("LastUsedPrinter", value?.Name ?? string.Empty);
        }

        public bool DataCollectionAgreement
        {
            get => Helper.GetValueOrDefault("DataCollectionAgreement", false);
            set => Helper.AddOrUpdateValue("DataCollectionAgreement", value);
        }

        public IEnumerable<FavoriteLabelWrapper> FavoriteFiles =>
            PreferenceList.Get(BaseFavoriteWrapper.FavoritesKey(EFavoriteType.Label)).Select(f => new FavoriteLabelWrapper(f)).ToList();

        public IEnumerable<FavoriteClipArtWrapper> FavoriteClipArt =>
            PreferenceList.Get(BaseFavoriteWrapper.FavoritesKey(EFavoriteType.ClipArt)).Select(f => new FavoriteClipArtWrapper(f)).ToList();

        public IEnumerable<FavoriteImageWrapper> FavoriteImages =>
            PreferenceList.Get(BaseFavoriteWrapper.FavoritesKey(EFavoriteType.Image)).Select(f => new FavoriteImageWrapper(f)).ToList();

        /// <summary>
        /// Each entry is kept as "kind|path".
        /// </summary>
        public IEnumerable<RecentImageWrapper> RecentClipArtAndImages =>
            PreferenceList.Get(RECENT_IMAGES_KEY)
                .Select(entry => entry.Split(new[] { '|' }, 2))
                .Where(parts => parts.Length == 2)
                .Select(parts => new RecentImageWrapper(parts[0] == nameof(EFavoriteType.ClipArt)
                    ? new FavoriteClipArtWrapper(parts[1])
                    : (BaseFavoriteWrapper)new FavoriteImageWrapper(parts[1])))
                .ToList();

        /// <summary>
        /// Files that no longer exist are filtered out on read but remain in the stored list.
        /// </summary>
        public IEnumerable<FavoriteLabelWrapper> RecentlySavedFiles =>
            PreferenceList.Get(RECENT_LABELS_KEY).Where(File.Exists).Select(f => new FavoriteLabelWrapper(f)).ToList();

        public IEnumerable<DataFileWrapper> RecentlyOpenedDataFiles =>
            PreferenceList.Get(RECENT_DATA_FILES_KEY).Where(File.Exists).Select(f => new DataFileWrapper(f)).ToList();

        /// <summary>
        /// Stored SKUs that the consumable service no longer knows are dropped from the result.
        /// </summary>
        public Collection<ILabelInfo<IPaperInfo>> RecentlySavedLabelInfos =>
            new Collection<ILabelInfo<IPaperInfo>>(PreferenceList.Get(RECENT_LABEL_INFOS_KEY).Select(FindLabelInfo).Where(l => l != null).ToList());

        /// <summary>
        /// Null when nothing was stored or when the stored SKU matches no known label info.
        /// </summary>
        public ILabelInfo<IPaperInfo> LastUsedCartridgeBySize => FindLabelInfo(Helper.GetValueOrDefault(LAST_USED_CARTRIDGE_KEY, string.Empty));

        #endregion

        #region methods

        public T GetDefaultLabelObject<T>() where T : ILabelObject
        {
            // The stored XML is read once per type argument and then served from the cache, which
            // SaveDefaultLabelObject keeps current.
            string xml = DefaultLabelObjectCache.GetOrAdd(typeof(T), kind => Helper.GetValueOrDefault(DEFAULT_OBJECT_KEY + kind.Name, string.Empty));
            // With nothing stored, the factory's own default object is returned.
            if (string.IsNullOrEmpty(xml))
                return LabelObjectFactory.Create<T>();

            // The invariant culture matches the one used when saving, so numbers in the XML parse
            // the same under any user language.
            using (new ScopeInvariantLocale())
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                // Skips any leading declaration or whitespace so the factory starts on the root
                // element.
                reader.MoveToContent();
                return (T)LabelObjectFactory.Create(reader);
            }
        }

        /// <summary>
        /// As GetDefaultLabelObject, placed at the start of the printable area of the label info
        /// and no larger than it, or as large as it when fillLabel.
        /// </summary>
        public T GetDefaultLabelObject<T>(ILabelInfo<IPaperInfo> labelInfo, bool fillLabel) where T : ILabelObject
        {
            T labelObject = GetDefaultLabelObject<T>();
            DYMORect area = labelInfo?.PaperInfo?.PrintableArea;
            // With no label info, paper info or printable area, the object keeps its default
            // layout.
            if (area != null)
            {
                DYMOSize size = labelObject.Layout.Size;
                // The object moves to the area's origin and is clipped in each dimension. On a 2
                // by 0.5 area, a 3 by 1 default becomes 2 by 0.5, a 1 by 0.3 default stays 1 by
                // 0.3, and fillLabel always gives 2 by 0.5.
                labelObject.Layout.Rect = new DYMORect(area.Location, fillLabel
                    ? area.Size
                    : new DYMOSize(Math.Min(size.Width, area.Width), Math.Min(size.Height, area.Height)));
            }
            return labelObject;
        }

        /// <param name="labelInfo">Not used: the defaults are the same for every label.</param>
        public void SaveDefaultLabelObject<T>(T labelObject, ILabelInfo<IPaperInfo> labelInfo) where T : ILabelObject
        {
            var xml = new StringWriter();
            using (new ScopeInvariantLocale())
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // The writer is disposed before xml.ToString is read below, which flushes
                // everything it wrote.
                labelObject.Serialize(writer);
            }
            // Keyed by typeof(T).Name, so an object saved with one type argument is found only by
            // GetDefaultLabelObject with that same type argument.
            Helper.AddOrUpdateValue(DEFAULT_OBJECT_KEY + typeof(T).Name, xml.ToString());
            DefaultLabelObjectCache.Set(typeof(T), xml.ToString());
        }

        public void AddClipArtOrImageToRecent(RecentImageWrapper image, int maxCount)
        {
            // Images given only as data have no file to find again.
            if ((image.UnderlyingWrapper as FavoriteImageWrapper)?.HasBase64Data == true)
                return;
            // Stored as kind|item, the form that RecentClipArtAndImages splits; the event is
            // published after each add.
            PreferenceList.AddFirst(RECENT_IMAGES_KEY, $"{image.FavoriteType}|{image.Item}", maxCount);
            EventService.Value.GetEvent<RecentImagesChangedEvent>().Publish(image);
        }

        /// <summary>
        /// Recent labels are kept by their path, with MAX_RECENT_COUNT passed as the list's cap.
        /// </summary>
        public void AddLabelToRecent(FavoriteLabelWrapper label) => PreferenceList.AddFirst(RECENT_LABELS_KEY, label.Item, MAX_RECENT_COUNT);

        public void AddDataFileToRecent(DataFileWrapper dataFile) => PreferenceList.AddFirst(RECENT_DATA_FILES_KEY, dataFile.Filepath, MAX_RECENT_COUNT);

        /// <summary>
        /// Label infos are kept by SKU; a continuous one also becomes LastUsedCartridgeBySize.
        /// </summary>
        /// <param name="isSaved">Not used: saved and printed label infos are kept alike.</param>
        public void AddLabelInfoToRecent(ILabelInfo<IPaperInfo> labelInfo, bool isSaved)
        {
            if (labelInfo == null)
                return;
            // Only the SKU is stored; FindLabelInfo resolves it against the consumable service
            // when it is read back.
            PreferenceList.AddFirst(RECENT_LABEL_INFOS_KEY, labelInfo.SKU, MAX_RECENT_COUNT);
            // Only continuous label infos replace the last used cartridge; others leave it
            // unchanged.
            if (labelInfo is IContinuousLabelInfo)
                Helper.AddOrUpdateValue(LAST_USED_CARTRIDGE_KEY, labelInfo.SKU);
            EventService.Value.GetEvent<RecentLabelInfosChangedEvent>().Publish(labelInfo);
        }

        public virtual void ClearPreferences()
        {
            // Clears the helper's stored values, after which the getters above return their
            // defaults, such as true for IsFirstRun.
            Helper.ClearPreferences();
        }

        /// <summary>
        /// The unit of measurement kept in the preferences, for those who show sizes.
        /// </summary>
        internal static EMeasurementType StoredMeasurementType(IApplicationPreferenceHelper helper) =>
            (EMeasurementType)helper.GetValueOrDefault("MeasurementType", (int)EMeasurementType.English);

        /// <summary>
        /// An empty or null SKU returns null without resolving the consumable service; otherwise
        /// the first label info with that SKU wins.
        /// </summary>
        private static ILabelInfo<IPaperInfo> FindLabelInfo(string sku) =>
            string.IsNullOrEmpty(sku) ? null : ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value.LabelInfos.FirstOrDefault(l => l.SKU == sku);

        #endregion
    }
}
