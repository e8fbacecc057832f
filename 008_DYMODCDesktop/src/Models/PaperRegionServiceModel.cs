/*
 * Paper model that sets the current label in the consumable service and lists all of the service's
 * labels for the current region, not only the compatible ones. It subscribes to
 * PrinterChangedEvent and answers each printer change with LabelInfosChanged, so that views reload
 * the list.
 */
using System;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.PrinterService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
    public class PaperRegionServiceModel : PaperRegionBaseModel
    {
        public PaperRegionServiceModel()
        {
            ServiceLocator.Instance
                .CreateServiceFromInterface<IDYMOEventService>()
                .Value
                .GetEvent<PrinterChangedEvent>()
                .Subscribe(OnServicePrinterChanged);
        }

        public override ILabelInfo<IPaperInfo> CurrentLabelInfo
        {
            get { return ConsumableService.CurrentLabelInfo; }
            set
            {
                // Same call as in PaperRegionCompatibleModel but with false as the final argument.
                // Handlers are notified after the service is updated.
                ConsumableService.SetCurrentLabelInfo(value, ELabelInfoSelection.MediaOnly, false);
                OnCurrentLabelInfoChanged();
            }
        }

        public override EnumerableCollection<ILabelInfo<IPaperInfo>> LabelInfos
        {
            get
            {
                return new EnumerableCollection<ILabelInfo<IPaperInfo>>(ConsumableService.LabelInfos
                    .Where(u => (u.Region == DYMORegionHelper.CurrentRegion) || (u.Region == EDYMO_Region.eRegionNone)));
            }
        }

        public override ILabelInfo<IPaperInfo> LabelInPrinter
        {
            get
            {
                ILabelInfo<IPaperInfo> labelInPrinter = null;
                // Returns null when the current printer's communication does not implement
                // IRollStatus.
                if (PrinterService.CurrentPrinter.PrinterCommunication is IRollStatus status)
                {
                    labelInPrinter = status.CurrentConsumable;
                }
                return labelInPrinter;
            }
        }

        public override IPrinterCommunication PrinterCommunication => PrinterService.CurrentPrinter.PrinterCommunication;

        void OnServicePrinterChanged(PrinterChange printerChange)
        {
            // The printer change itself is not inspected; every change triggers a list refresh.
            OnLabelInfosChanged();
        }
    }
}
