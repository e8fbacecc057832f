/*
 * Label application model that keeps its choice locally and writes it to the label application
 * service only on Commit. Its list comes from a cached paper info taken from a paper model. That
 * cache is refreshed whenever the paper model's current label changes.
 */
using System;
using System.Linq;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using LabelApplication = DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService.ILabelApplication;
using LabelApplicationCapabilities = DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService.ILabelApplicationCapabilities;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
    public class LabelApplicationStandaloneModel : LabelApplicationBaseModel
    {
        /// <summary>
        /// Snapshot of the paper model's paper, updated only through that model's
        /// CurrentLabelInfoChanged event.
        /// </summary>
        private IPaperInfo _cachedPaperInfo;
        private Lazy<LabelApplication, LabelApplicationCapabilities> _currentLabelApplication;
        public override Lazy<LabelApplication, LabelApplicationCapabilities> CurrentLabelApplication
        {
            get { return _currentLabelApplication; }
            set
            {
                _currentLabelApplication = value;
                OnCurrentLabelApplicationChanged();
            }
        }
        

        public override EnumerableCollection<Lazy<LabelApplication, LabelApplicationCapabilities>> LabelApplications
        {
            get
            {
                return LabelApplicationService.GetApplicationsForPaper(_cachedPaperInfo);
            }
        }
        
        public LabelApplicationStandaloneModel(PaperRegionBaseModel paperModel)
        {
            // Requires paperModel.CurrentLabelInfo to be non-null.
            _cachedPaperInfo = paperModel.CurrentLabelInfo.PaperInfo;
            // First throws if no application matches the paper. Raising the change event here
            // reaches no outside handler, since none can be attached yet.
            CurrentLabelApplication = LabelApplications.First();
            paperModel.CurrentLabelInfoChanged += PaperModel_CurrentLabelInfoChanged;
        }

        public override void Commit()
        {
            // Copies the local choice into the shared service, which is the only place this model
            // touches the service's selection.
            LabelApplicationService.CurrentLabelApplication = CurrentLabelApplication;
        }

        void PaperModel_CurrentLabelInfoChanged(object sender, ILabelInfo<IPaperInfo> e)
        {
            _cachedPaperInfo = e.PaperInfo;
            // The current selection is left as it is, so it may not appear in the new list until a
            // caller sets it.
            OnLabelApplicationsChanged();
        }
    }
}
