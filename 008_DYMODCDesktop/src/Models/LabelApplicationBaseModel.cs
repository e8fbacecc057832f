/*
 * Abstract base for choosing a label application. Subclasses supply the list of applications and
 * decide where the current choice is stored. This class provides the two change events, their
 * raise helpers and a cached label application service. Commit does nothing here, so a subclass
 * that holds back a choice overrides it to apply that choice.
 */
using System;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using DYMO.LabelAPI;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.Interfaces;
using LabelApplication = DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService.ILabelApplication;
using LabelApplicationCapabilities = DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService.ILabelApplicationCapabilities;


namespace DYMO.DCDesktop.Models
{
    public abstract class LabelApplicationBaseModel
    {
        public abstract EnumerableCollection<Lazy<LabelApplication, LabelApplicationCapabilities>> LabelApplications { get; }

        public event EventHandler LabelApplicationsChanged;
        protected void OnLabelApplicationsChanged()
        {
            // With no subscribers the event is null and raising is skipped.
            if (LabelApplicationsChanged != null)
            {
                LabelApplicationsChanged(this, new EventArgs());
            }
        }

        private ILabelApplicationService _labelApplicationService;
        /// <summary>
        /// Resolved from the service locator on first use and kept in the field for later calls.
        /// </summary>
        protected ILabelApplicationService LabelApplicationService => _labelApplicationService ?? (_labelApplicationService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelApplicationService>().Value);

        public abstract Lazy<LabelApplication, LabelApplicationCapabilities> CurrentLabelApplication { get; set; }

        public event EventHandler<Lazy<LabelApplication, LabelApplicationCapabilities>> CurrentLabelApplicationChanged;
        protected void OnCurrentLabelApplicationChanged()
        {
            if (CurrentLabelApplicationChanged != null)
            {
                // Handlers receive the value that CurrentLabelApplication returns at the moment of
                // raising, so the new value must be stored before this is called.
                CurrentLabelApplicationChanged(this, CurrentLabelApplication);
            }
        }

        public virtual void Commit()
        {
        }
    }
}
