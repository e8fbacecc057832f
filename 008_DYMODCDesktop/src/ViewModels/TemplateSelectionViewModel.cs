/*
 * Lets the user pick a label application and one of its templates, and turns the chosen template
 * into the current label on Commit. Selecting an application moves CurrentTemplate to one of that
 * application's items. A template the user picks is remembered as a position in _templateCache;
 * when the model raises TemplatesChanged, that position is reused if the new list is long enough.
 * Two flags coordinate this: _templateChangeGeneratedByUser stops code-driven changes from
 * overwriting the cached position, and _partOfPrinterChange switches application selection onto
 * the cache-restoring path. CommitCommand only raises CommitRequested, so Commit has to be called
 * by whoever listens.
 */
using DYMO.CrossPlatform.Common.Extensions;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations.DeviceService.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.DeviceService.VirtualPrinterDevice;
using DYMO.CrossPlatform.Services.ServiceImplementations.LabelApplicationService;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.LabelApplications;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Models;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Linq;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels
{
    public class TemplateSelectionViewModel : BaseViewModelWithServices, IDisposable
    {
        #region Model & Events
        public TemplateSelectionModel Model { get; set; }

        public event EventHandler CommitRequested;
        #endregion Model & Events

        #region Forwarded Properties
        public IEnumerableCollection<LabelApplicationItem> LabelApplications => Model.LabelApplications;
        #endregion Forwarded Properties

        #region Implemented Properties

        /// <summary>
        /// Zero-based position of the last user-picked template within the selected application's
        /// items; it drops back to 0 whenever the helper falls back to the first template.
        /// </summary>
        int _templateCache = 0;

        /// <summary>
        /// Set to false around every assignment made in code, so CurrentTemplateSetHelper records
        /// only the selections the user makes.
        /// </summary>
        bool _templateChangeGeneratedByUser = true;
        /// <summary>
        /// True only while Model_TemplatesChanged runs, apart from the branches that clear it
        /// before changing the application themselves.
        /// </summary>
        bool _partOfPrinterChange = false;

        public LabelApplicationItem SelectedLabelApplication
        {
            get { return _selectedLabelApplication; }
            set
            {
                _selectedLabelApplication = value;
                OnPropertyChanged(nameof(SelectedLabelApplication));
                // Runs after the notification, so the template follows the newly chosen
                // application straight away.
                SelectedLabelApplicationSetHelper();
            }
        }
        LabelApplicationItem _selectedLabelApplication = null;

        public ILabel<ILayoutManager> CurrentTemplate
        {
            get { return Model.CurrentTemplate; }
            set
            {
                Model.CurrentTemplate = value;
                // This setter raises no PropertyChanged of its own; the helpers that assign
                // CurrentTemplate raise it themselves.
                CurrentTemplateSetHelper();
            }
        }
        #endregion Implemented Properties

        #region Commands

        public ICommand PreviewLabelCommand
        {
            get { return _previewLabelCommand = _previewLabelCommand ?? new DelegateCommand<ILabel<ILayoutManager>>(OnPreviewLabel); }
        }
        DelegateCommand<ILabel<ILayoutManager>> _previewLabelCommand;

        /// <summary>
        /// Opens a preview of the given label by publishing a lightbox request and then a blur
        /// request; nothing here closes the preview or removes the blur.
        /// </summary>
        void OnPreviewLabel(ILabel<ILayoutManager> label)
        {
            var vm = new LabelPreviewViewModel(label);

            var lvr = new LightBoxRequest(vm);
            EventService.GetEvent<LightboxRequestedEvent>().Publish(lvr);

            BlurRequestArgs args = new BlurRequestArgs(shouldBlur: true);
            EventService.GetEvent<BlurRequestEvent>().Publish(args);
        }

        public ICommand CommitCommand
        {
            get { return _commitCommand = _commitCommand ?? new DelegateCommand(OnCommit); }
        }
        DelegateCommand _commitCommand;

        /// <summary>
        /// Raises the event with null arguments and does not call Commit itself.
        /// </summary>
        void OnCommit()
        {
            if (CommitRequested is not null)
            {
                CommitRequested(this, null);
            }
        }
        #endregion Commands

        #region CTORs

        public TemplateSelectionViewModel(TemplateSelectionModel model)
        {
            Model = model;
            Model.TemplatesChanged += Model_TemplatesChanged;

            // Only die-cut label info triggers the reload, passing whether the current label's SKU
            // belongs to the DowStorage application.
            if (Model.PaperModel.CurrentLabelInfo is IDieCutLabelInfo)
            {
                Model.ReloadLabelApplicationsEnable(DowStorageLabelHelper.IsDowStorageLabel(LabelService?.CurrentLabel?.LabelInfo?.SKU));
            }

            if(DowStorageLabelHelper.IsDowStorageLabel(LabelService?.CurrentLabel?.LabelInfo?.SKU))
            {
                // FirstOrDefault leaves the selection null if no application carries that metadata
                // name.
                SelectedLabelApplication = LabelApplications.FirstOrDefault(a => a.LabelApplication?.Metadata?.LabelApplicationName == "DowStorage");
            }
            else
            {
                //Want to make sure we populate the list in the UI
                SelectedLabelApplication = LabelApplications.FirstOrDefault();
            }

            _templateChangeGeneratedByUser = false;
            // The setter above has already moved to the first item when the list is not empty;
            // repeating it with recording switched off keeps _templateCache at 0, and yields null
            // when no items exist.
            CurrentTemplate = SelectedLabelApplication?.Items?.OfType<object>().FirstOrDefault() as ILabel<ILayoutManager>;
            _templateChangeGeneratedByUser = true;
        }
        #endregion CTORs

        #region Public Methods

        /// <summary>
        /// Expects CurrentTemplate to be set and to appear among the items of an application whose
        /// templates are loaded; the first such application in list order wins.
        /// </summary>
        public void Commit()
        {
            // Find the Label Application Indicated by the selection.
            Lazy<ILabelApplication, ILabelApplicationCapabilities> currLabelApp = null;
            foreach (LabelApplicationItem labAppItem in this.LabelApplications)
            {
                if (labAppItem.AreTemplatesLoaded &&
                    labAppItem.Items.OfType<ILabel<ILayoutManager>>().Contains(this.CurrentTemplate))
                {
                    // Found the current Label Application
                    currLabelApp = labAppItem.LabelApplication;
                    break;
                }
            }

            LabelAppService.CurrentLabelApplication = currLabelApp;
            // The current label becomes the object returned by Clone, not the template instance
            // held in the list.
            ILabel<ILayoutManager> selectedTemplate = this.CurrentTemplate.Clone() as ILabel<ILayoutManager>;

            LabelService.CurrentLabel = selectedTemplate;

            // Only applications that implement IDefaultLabel get to prepare the new label, and
            // they do so after it has already become the current label.
            if (LabelAppService.CurrentLabelApplication.Value is IDefaultLabel)
            {
                (LabelAppService.CurrentLabelApplication.Value as IDefaultLabel).InitializeLabel(selectedTemplate);
            }
        }

        #endregion Public Methods

        #region Private Methods

        void SelectedLabelApplicationSetHelper()
        {
            if (_partOfPrinterChange)
            {
                // make sure that the selected index that's being brought up is within the range of the list
                if (SelectedLabelApplication != null && SelectedLabelApplication.Items.OfType<object>().Count() > _templateCache)
                {
                    _templateChangeGeneratedByUser = false;
                    CurrentTemplate = SelectedLabelApplication.Items.OfType<object>().ElementAt(_templateCache) as ILabel<ILayoutManager>;
                    _templateChangeGeneratedByUser = true;
                    OnPropertyChanged(nameof(CurrentTemplate));

                    return;
                }
            }
            // This runs when changing from one app to another, or when the cached index is out of range.
            if (SelectedLabelApplication != null && SelectedLabelApplication.Items.OfType<object>().Count() > 0)
            {
                _templateChangeGeneratedByUser = false;
                CurrentTemplate = SelectedLabelApplication.Items.OfType<object>().First() as ILabel<ILayoutManager>;
                _templateCache = 0;
                _templateChangeGeneratedByUser = true;
                OnPropertyChanged(nameof(CurrentTemplate));
            }
        }

        void CurrentTemplateSetHelper()
        {
            // Record which template was selected also
            if (_templateChangeGeneratedByUser)
            {
                if (SelectedLabelApplication != null)
                {
                    if (CurrentTemplate == null)
                    {
                        _templateCache = 0;
                        return;
                    }

                    // Linear search using Equals; if no item matches, the cache keeps its previous
                    // value.
                    int counter = 0;
                    foreach (var temp in SelectedLabelApplication.Items.OfType<object>())
                    {
                        if (CurrentTemplate.Equals(temp))
                        {
                            _templateCache = counter;
                            break;
                        }
                        counter++;
                    }
                }
            }
        }

        void Model_TemplatesChanged(object sender, EventArgs e)
        {
            _partOfPrinterChange = true;

            // This needs to change whenever the printer is changed.
            if (Model.ChangedLabelInfo is not null)
            {
                LabelApplicationItem dowStorageApp = LabelApplications.FirstOrDefault(a => a.LabelApplication?.Metadata?.LabelApplicationName == "DowStorage");
                if (DowStorageLabelHelper.IsDowStorageLabel(Model.ChangedLabelInfo.SKU))
                {
                    // Clearing the flag before switching makes this application start at its first
                    // template instead of at the cached position.
                    _partOfPrinterChange = false;
                    SelectedLabelApplication = dowStorageApp;
                }

                else if (SelectedLabelApplication.Name == dowStorageApp?.Name)
                {
                    _partOfPrinterChange = false;
                    SelectedLabelApplication = LabelApplications.FirstOrDefault();
                }
            }

            // Raised while _partOfPrinterChange is still true, so any SelectedLabelApplication
            // assignment that handlers make before returning takes the cached-position path.
            OnPropertyChanged(nameof(LabelApplications));
            _partOfPrinterChange = false;
        }

        #endregion Private Methods

        #region IDisposable Functions
        public void Dispose()
        {
        }
        #endregion /IDislpose Methods
    }
}
