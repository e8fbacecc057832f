using DYMO.CrossPlatform.Common.MVVM;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Wrappers
{
    /// <summary>
    /// A label info shown as a blank label of it, with its names.
    /// </summary>
    public class FavoriteLabelInfoWrapper : BasePropertyNotify, ILabelWrapper
    {
        private readonly LabelInfoDisplayNameWrapper _displayNameWrapper = new LabelInfoDisplayNameWrapper();

        public FavoriteLabelInfoWrapper(ILabelInfo<IPaperInfo> labelInfo)
        {
            _displayNameWrapper.LabelInfo = labelInfo;
            Item = labelInfo?.Name;
        }

        /// <summary>
        /// The name of the label info.
        /// </summary>
        public string Item { get; }

        public ILabelInfo<IPaperInfo> LabelInfo => _displayNameWrapper.LabelInfo;

        public ILabel<ILayoutManager> Label => LabelInfo == null ? null : LabelFactory.Create(LabelInfo, new DynamicLayoutManager());

        public string DisplayLongName => LabelInfo?.LongName;

        public ILabelDisplayNameWrapper DisplayNameWrapper => _displayNameWrapper;

        public void ReloadLabelInfo(ILabelInfo<IPaperInfo> labelInfo)
        {
            _displayNameWrapper.LabelInfo = labelInfo;
            OnPropertyChanged(nameof(LabelInfo));
            OnPropertyChanged(nameof(Label));
            OnPropertyChanged(nameof(DisplayLongName));
        }

        /// <summary>
        /// Tells the bindings that the details read the new unit.
        /// </summary>
        public void RespondToChangeInUnitsOfMeasurement() => OnPropertyChanged(nameof(DisplayNameWrapper));
    }
}
