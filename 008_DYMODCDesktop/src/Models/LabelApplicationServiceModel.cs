/*
 * Label application model that works directly on the shared label application service. Reading or
 * writing the current application goes to the service at once, and the list is the service's
 * allowable applications. A consumable change from the event service raises
 * LabelApplicationsChanged so that views reload the list. Commit stays the inherited no-op because
 * nothing is held back.
 */
using System;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using LabelApplication = DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService.ILabelApplication;
using LabelApplicationCapabilities = DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService.ILabelApplicationCapabilities;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Common.Interfaces;

namespace DYMO.DCDesktop.Models
{
    public class LabelApplicationServiceModel : LabelApplicationBaseModel
    {
        public override Lazy<LabelApplication, LabelApplicationCapabilities> CurrentLabelApplication
        {
            get { return LabelApplicationService.CurrentLabelApplication; }
            set
            {
                // The service is updated before the event is raised, so handlers that read
                // CurrentLabelApplication see the new value.
                LabelApplicationService.CurrentLabelApplication = value;
                OnCurrentLabelApplicationChanged();
            }
        }

        public override EnumerableCollection<Lazy<LabelApplication, LabelApplicationCapabilities>> LabelApplications
        {
            get
            {
                return LabelApplicationService.AllowableApplications;
            }
        }
        
        public LabelApplicationServiceModel()
        {
            ServiceLocator.Instance
                .CreateServiceFromInterface<IDYMOEventService>()
                .Value
                .GetEvent<ConsumableChangedEvent>()
                .Subscribe(OnConsumableChanged);
        }

        void OnConsumableChanged(ILabelInfo<IPaperInfo> obj)
        {
            OnLabelApplicationsChanged();
        }
    }
}
