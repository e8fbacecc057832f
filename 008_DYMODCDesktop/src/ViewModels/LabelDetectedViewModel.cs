/*
 * Pairs a newly detected label with the label that was in use before, so a view can show both and
 * track the printer's roll status. The detected label comes in through the constructor. The
 * previous label is read once from ConsumableService.CurrentLabelInfo. Each label is exposed
 * wrapped in a FavoriteLabelInfoWrapper for binding. The roll-status view models are created from
 * the printer communication and released in Dispose.
 */
#region Using
using System;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Services;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;
#endregion


namespace DYMO.DCDesktop.ViewModels
{
    [Storyboard("LabelDetected", "LabelDetected")]
    public class LabelDetectedViewModel: BaseViewModelWithServices, IDisposable
    {
        private ILabelInfo<IPaperInfo> _labelInfo;

        private FavoriteLabelInfoWrapper _oldLabelWrapper;

        #region props

        public ILabelInfo<IPaperInfo> LabelInfo
        {
            get
            {
                return _labelInfo;
            }
            set
            {
                _labelInfo = value;
                OnPropertyChanged("LabelInfo");
                // LabelWrapper is computed from LabelInfo, so bindings to it must be told to
                // refresh as well.
                OnPropertyChanged("LabelWrapper");
            }
        }

        public FavoriteLabelInfoWrapper OldLabelWrapper
        {
            get
            {
                // The previous label is captured on first read. If no current label exists yet,
                // the field stays null and the service is asked again on the next read.
                if (_oldLabelWrapper == null)
                {
                    var labelInfo = ConsumableService.CurrentLabelInfo;
                    if (labelInfo != null)
                    {
                        _oldLabelWrapper = new FavoriteLabelInfoWrapper(labelInfo);
                    }
                }
                return _oldLabelWrapper;
            }
            set
            {
                _oldLabelWrapper = value;
            }
        }

        public FavoriteLabelInfoWrapper LabelWrapper
        {
            // A new wrapper is built on every read and never cached, so it always reflects the
            // current LabelInfo.
            get { return new FavoriteLabelInfoWrapper(LabelInfo); }
        }

        public RollStatusRootViewModel RollStatusRootVM { get; set; }

        public RollStatusViewModel RollStatusVM { get; set; }

        #endregion


        public LabelDetectedViewModel(ILabelInfo<IPaperInfo> labelInfo, IPrinterCommunication printerCommunication)
        {
            LabelInfo = labelInfo;
            RollStatusRootVM = new RollStatusRootViewModel(printerCommunication);
            // The child view model comes from the root, so the root must exist first; only the
            // root is disposed later.
            RollStatusVM = RollStatusRootVM.NewVM();
        }

        public void Dispose()
        {
            RollStatusRootVM.Dispose();
        }
        
    }
}
