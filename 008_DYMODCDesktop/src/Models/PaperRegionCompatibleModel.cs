/*
 * Paper model that writes the current label straight into the consumable service. It lists only
 * labels compatible with that service, limited to the current region. A ConsumableChangedEvent
 * from the event service raises CurrentLabelInfoChanged, not LabelInfosChanged.
 */
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.Models
{
    public class PaperRegionCompatibleModel : PaperRegionBaseModel
    {
        public PaperRegionCompatibleModel()
        {
            ServiceLocator.Instance
                .CreateServiceFromInterface<IDYMOEventService>()
                .Value
                .GetEvent<ConsumableChangedEvent>()
                .Subscribe(OnConsumableChanged);
        }

        public override ILabelInfo<IPaperInfo> CurrentLabelInfo
        {
            get { return ConsumableService.CurrentLabelInfo; }
            set
            {
                // Passes true as the final argument, where PaperRegionServiceModel passes false.
                // The event is raised only after the service holds the new label.
                ConsumableService.SetCurrentLabelInfo(value, ELabelInfoSelection.MediaOnly, true);
                OnCurrentLabelInfoChanged();
            }
        }
        
        public override EnumerableCollection<ILabelInfo<IPaperInfo>> LabelInfos
        {
            get
            {
                return new EnumerableCollection<ILabelInfo<IPaperInfo>>(ConsumableService.CompatibleLabelInfos
                    .Where(u => (u.Region == DYMORegionHelper.CurrentRegion) || (u.Region == EDYMO_Region.eRegionNone) || u.Equals(CurrentLabelInfo)));
            }
        }

        public override ILabelInfo<IPaperInfo> LabelInPrinter
        {
            get
            {
                ILabelInfo<IPaperInfo> labelInPrinter = null;
                // Null unless the current printer's communication implements IRollStatus.
                if (PrinterService.CurrentPrinter.PrinterCommunication is IRollStatus status)
                {
                    labelInPrinter = status.CurrentConsumable;
                }
                return labelInPrinter;
            }
        }

        public override IPrinterCommunication PrinterCommunication => PrinterService.CurrentPrinter.PrinterCommunication;

        void OnConsumableChanged(ILabelInfo<IPaperInfo> obj)
        {
            OnCurrentLabelInfoChanged();
        }
    }
}
