/*
 * Exposes the available label applications and the current one from a LabelApplicationBaseModel to
 * the view. Reads and writes pass straight through to the model, and the model's
 * LabelApplicationsChanged event is raised again as a LabelApplications property change.
 */
using System;
using System.Collections.Concurrent;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.DCDesktop.Models;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;

namespace DYMO.DCDesktop.ViewModels
{
    public class LabelApplicationViewModel : BaseViewModelWithServices, IDisposable
    {
        internal LabelApplicationBaseModel Model { get; private set; }

        public EnumerableCollection<Lazy<ILabelApplication, ILabelApplicationCapabilities>> LabelApplications
        {
            get { return Model.LabelApplications; }
        }

        public Lazy<ILabelApplication, ILabelApplicationCapabilities> CurrentLabelApplication
        {
            get { return Model.CurrentLabelApplication; }
            // The value is stored on the model, so every holder of the same model sees the new
            // current application.
            set { Model.CurrentLabelApplication = value; OnPropertyChanged("CurrentLabelApplication"); }
        }

        /// <summary>
        /// Without a model argument, the view model uses a LabelApplicationServiceModel.
        /// </summary>
        public LabelApplicationViewModel() : this(new LabelApplicationServiceModel())
        {
            
        }

        public LabelApplicationViewModel(LabelApplicationBaseModel model)
        {
            Model = model;
            // The subscription keeps bindings on LabelApplications in step when the model's list
            // changes.
            Model.LabelApplicationsChanged += Model_LabelApplicationsChanged;
        }

        void Model_LabelApplicationsChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("LabelApplications");
        }

        public void Dispose()
        {
           
        }
    }
}
