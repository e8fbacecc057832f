using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// The label infos of one paper, listed as one entry: the user picks one of them by colour
    /// design and material. The entry shows the displayed label info in the orientation to set.
    /// </summary>
    public class MultipleLabelInfoWrapper : BasePropertyNotify, ILabelWrapper
    {
        #region fields

        private readonly List<ILabelInfo<IPaperInfo>> _labelInfos = new List<ILabelInfo<IPaperInfo>>();
        private ILabelInfo<IPaperInfo> _displayedLabelInfo;
        private ILabelInfo<IPaperInfo> _currentLabelInfo;
        private ELabelOrientation _orientationToSet;

        #endregion

        #region constructors

        /// <param name="currentLabelInfo">The label info of the label being designed.</param>
        public MultipleLabelInfoWrapper(ILabelInfo<IPaperInfo> currentLabelInfo)
        {
            _currentLabelInfo = currentLabelInfo;
            GroupType = ELabelGroupType.Library;
        }

        #endregion

        #region properties

        public ELabelGroupType GroupType { get; set; }

        public int Order { get; set; }

        public ILabelInfo<IPaperInfo> CurrentLabelInfo
        {
            get => _currentLabelInfo;
            set
            {
                _currentLabelInfo = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ContainsCurrent));
            }
        }

        public bool ContainsCurrent => _labelInfos.Any(l => l.Equals(_currentLabelInfo));

        public bool ContainsMoreThanOneLabelInfo => _labelInfos.Count > 1;

        /// <summary>
        /// Setting it also sets the orientation to the paper's default.
        /// </summary>
        public ILabelInfo<IPaperInfo> DisplayedLabelInfo
        {
            get => _displayedLabelInfo;
            set
            {
                _displayedLabelInfo = value;
                _orientationToSet = value?.PaperInfo.DefaultOrientation ?? ELabelOrientation.Landscape;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Label));
            }
        }

        public ELabelOrientation OrientationToSet
        {
            get => _orientationToSet;
            set
            {
                _orientationToSet = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Label));
            }
        }

        public bool IsLandscape
        {
            get => _orientationToSet == ELabelOrientation.Landscape;
            set => OrientationToSet = value ? ELabelOrientation.Landscape : ELabelOrientation.Portrait;
        }

        public bool IsPortrait
        {
            get => _orientationToSet == ELabelOrientation.Portrait;
            set => OrientationToSet = value ? ELabelOrientation.Portrait : ELabelOrientation.Landscape;
        }

        /// <summary>
        /// A blank label of the displayed label info in the orientation to set.
        /// </summary>
        public ILabel<ILayoutManager> Label
        {
            get
            {
                if (_displayedLabelInfo == null)
                    return null;
                ILabel<ILayoutManager> label = LabelFactory.Create(_displayedLabelInfo, new DynamicLayoutManager());
                label.Orientation = _orientationToSet;
                return label;
            }
        }

        /// <summary>
        /// The colour designs of the paper.
        /// </summary>
        public List<ColorSchemeWrapper> Designs => _labelInfos.Select(DesignOf).Distinct().ToList();

        /// <summary>
        /// Setting it displays the label info of that design, in the material shown if there is
        /// one.
        /// </summary>
        public ColorSchemeWrapper Design
        {
            get => _displayedLabelInfo == null ? null : DesignOf(_displayedLabelInfo);
            set => DisplayedLabelInfo = Find(value, _displayedLabelInfo?.Material) ?? Find(value, null) ?? _displayedLabelInfo;
        }

        /// <summary>
        /// The materials of the paper, flagged by SyncMaterials.
        /// </summary>
        public List<MaterialWrapper> Materials { get; } = new List<MaterialWrapper>();

        /// <summary>
        /// The material shown; setting it displays the label info of the design shown in that
        /// material.
        /// </summary>
        public MaterialWrapper Material
        {
            get => Materials.FirstOrDefault(m => m.Name == _displayedLabelInfo?.Material);
            set => DisplayedLabelInfo = Find(Design, value?.Name) ?? _displayedLabelInfo;
        }

        /// <summary>
        /// The name of the displayed label info.
        /// </summary>
        public string DisplayName => _displayedLabelInfo?.Name;

        /// <summary>
        /// Orders papers by width, then by height.
        /// </summary>
        public double SizeForSort => _displayedLabelInfo == null ? 0 : _displayedLabelInfo.PaperInfo.Width * 1000.0 + _displayedLabelInfo.PaperInfo.Height;

        public string TopLineForListDisplay => _displayedLabelInfo?.Name;

        public string DetailsLineForListDisplay => DisplayNameWrapper.Details;

        public string DisplayLongName => _displayedLabelInfo?.LongName;

        public ILabelDisplayNameWrapper DisplayNameWrapper => new LabelInfoDisplayNameWrapper { LabelInfo = _displayedLabelInfo };

        #endregion

        #region methods

        /// <summary>
        /// The first label info added is displayed.
        /// </summary>
        public void AddLabelInfo(ILabelInfo<IPaperInfo> labelInfo)
        {
            _labelInfos.Add(labelInfo);
            if (_displayedLabelInfo == null)
                DisplayedLabelInfo = labelInfo;
            SyncMaterials();
            OnPropertyChanged(nameof(ContainsMoreThanOneLabelInfo));
            OnPropertyChanged(nameof(ContainsCurrent));
        }

        public ILabelInfo<IPaperInfo> GetFirstSameLabelInfoOrDefault(ILabelInfo<IPaperInfo> labelInfo) => _labelInfos.FirstOrDefault(l => l.Equals(labelInfo));

        /// <summary>
        /// True when a label info of the same name is listed already.
        /// </summary>
        public bool WouldCreateDuplicate(ILabelInfo<IPaperInfo> labelInfo) => _labelInfos.Any(l => l.Name == labelInfo.Name);

        /// <summary>
        /// Lists each material of the paper once, in the order first met, and flags the one shown
        /// and those the design shown comes in. Items listed already are kept.
        /// </summary>
        public void SyncMaterials()
        {
            ColorSchemeWrapper design = Design;
            foreach (string name in _labelInfos.Select(l => l.Material).Distinct().Where(n => Materials.All(m => m.Name != n)))
                Materials.Add(new MaterialWrapper { Name = name });
            foreach (MaterialWrapper material in Materials)
            {
                material.Selected = material.Name == _displayedLabelInfo?.Material;
                material.Valid = _labelInfos.Any(l => l.Material == material.Name && DesignOf(l).Equals(design));
            }
            OnPropertyChanged(nameof(Materials));
        }

        /// <summary>
        /// Tells the bindings that the details read the new unit.
        /// </summary>
        public void RespondToChangeInUnitsOfMeasurement(EMeasurementType measurementType) => OnPropertyChanged(nameof(DetailsLineForListDisplay));

        /// <summary>
        /// A wrapper of the same label infos, displayed and grouped alike.
        /// </summary>
        public MultipleLabelInfoWrapper Clone()
        {
            var clone = new MultipleLabelInfoWrapper(_currentLabelInfo) { GroupType = GroupType, Order = Order };
            clone._labelInfos.AddRange(_labelInfos);
            clone.DisplayedLabelInfo = _displayedLabelInfo;
            clone.OrientationToSet = _orientationToSet;
            clone.SyncMaterials();
            return clone;
        }

        private static ColorSchemeWrapper DesignOf(ILabelInfo<IPaperInfo> labelInfo) => new ColorSchemeWrapper(labelInfo.ForegroundColor, labelInfo.BackgroundColor);

        private ILabelInfo<IPaperInfo> Find(ColorSchemeWrapper design, string material) =>
            _labelInfos.FirstOrDefault(l => DesignOf(l).Equals(design) && (material == null || l.Material == material));

        #endregion
    }
}
