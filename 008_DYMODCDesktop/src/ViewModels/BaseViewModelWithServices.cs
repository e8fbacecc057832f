/*
 * Gives view models one shared base that resolves application services on demand from
 * ServiceLocator and keeps each one after its first use. Every service property follows the same
 * pattern: its backing field starts null, the first read asks the locator for the interface and
 * stores the Value, and later reads return the stored instance. The constructor resolves the event
 * service right away to subscribe to language changes, so that subscription exists before any
 * derived constructor runs. Language changes become a property-change notice for
 * IsRightToLeftDisplay, which lets bound views re-read the layout direction.
 */
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Interfaces;

namespace DYMO.DCDesktop.ViewModels
{
    /// <summary>
    /// Abstract: derived view models inherit both the service accessors and the language
    /// subscription made in the constructor.
    /// </summary>
    public abstract class BaseViewModelWithServices : CrossPlatform.Common.MVVM.BaseViewModel
    {
        /// <summary>
        /// Per-instance caches for the services below; each stays null until its property is first
        /// read, so a view model that never touches a service never resolves it.
        /// </summary>
        private IDYMOEventService? _eventService;
        private IDesktopPreferenceService? _desktopPrefService;
        private IDesktopClipboardService? _clipboardService;
        private IConsumableService? _consumableService;
        private IFileService? _fileService;
        private ILabelService? _labelService;
        private IPrinterService? _printerService;
        private IUndoService? _undoService;
        private ILabelApplicationService? _applicationService;
        private ILabelTemplateService? _labelTemplateService;
        private IDataService? _dataService;
        private IDesktopUserInteractionService? _userInteractionService;
        private IDCDesktopLabelService? _dcDesktopLabelService;
        private ILabelObjectService? _labelObjectService;
        private IZoomService? _zoomService;
        private IHelpService? _helpService;
        private CloudflareAddin.ICustomConsumableService? _customConsumableService;

        /// <summary>
        /// Runs before the body of every derived constructor, so EventService is already resolved
        /// there and language changes reach this instance from construction on.
        /// </summary>
        public BaseViewModelWithServices()
        {
            // Reading EventService here loads the event service as each view model is created; the
            // other services stay unresolved until used.
            EventService.GetEvent<LanguageChangedEvent>().Subscribe(OnLanguageChanged);
        }

        protected IDYMOEventService EventService
        {
            get
            {
                // Resolves only when the cache is empty; once set, the same instance is returned
                // for the life of this view model.
                if(_eventService == null)
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;

                return _eventService;
            }
        }

        /// <summary>
        /// The only public service accessor here; IsRightToLeftDisplay reads the current Language
        /// through it, which resolves the service on first use if nothing else has.
        /// </summary>
        public IDesktopPreferenceService DesktopPreferenceService
        {
            get
            {
                if(_desktopPrefService == null)
                    _desktopPrefService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;

                return _desktopPrefService;
            }
        }

        protected IDesktopClipboardService ClipboardService
        {
            get 
            {
                if(_clipboardService == null)
                    _clipboardService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopClipboardService>().Value;

                return _clipboardService;
            }
        }

        protected IConsumableService ConsumableService
        {
            get
            {
                if(_consumableService == null)
                    _consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value;

                return _consumableService;
            }
        }

        protected IFileService FileService
        {
            get
            {
                if (_fileService == null)
                    _fileService = ServiceLocator.Instance.CreateServiceFromInterface<IFileService>().Value;

                return _fileService;
            }
        }

        protected ILabelService LabelService
        {
            get
            {
                if(_labelService == null)
                    _labelService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;

                return _labelService;
            }
        }

        protected IPrinterService PrinterService
        {
            get
            {
                if (_printerService == null)
                    _printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;

                return _printerService;
            }
        }

        protected IUndoService UndoService
        {
            get
            {
                if(_undoService == null)
                    _undoService = ServiceLocator.Instance.CreateServiceFromInterface<IUndoService>().Value;

                return _undoService;
            }
        }

        protected ILabelApplicationService LabelAppService
        {
            get
            {
                if(_applicationService == null)
                    _applicationService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelApplicationService>().Value;

                return _applicationService;
            }
        }

        protected ILabelTemplateService LabelTemplateService
        {
            get
            {
                if(_labelTemplateService == null)
                    _labelTemplateService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelTemplateService>().Value;

                return _labelTemplateService;
            }
        }

        protected IDataService DataService
        {
            get
            {
                if( _dataService == null)
                    _dataService = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;

                return _dataService;
            }
        }

        protected IDesktopUserInteractionService UserInteractionService
        {
            get
            {
                if(_userInteractionService == null)
                    _userInteractionService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;

                return _userInteractionService;
            }
        }

        protected IDCDesktopLabelService DCDesktopLabelService
        {
            get
            {
                if(_dcDesktopLabelService == null)
                    _dcDesktopLabelService = ServiceLocator.Instance.CreateServiceFromInterface<IDCDesktopLabelService>().Value;

                return _dcDesktopLabelService;
            }
        }

        protected ILabelObjectService LabelObjectService
        {
            get
            {
                if(_labelObjectService == null)
                    _labelObjectService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelObjectService>().Value;

                return _labelObjectService;
            }
        }

        protected IZoomService ZoomService
        {
            get
            {
                if(_zoomService == null)
                    _zoomService = ServiceLocator.Instance.CreateServiceFromInterface<IZoomService>().Value;

                return _zoomService;
            }
        }

        protected IHelpService HelpService
        {
            get
            {
                if (_helpService == null)
                    _helpService = ServiceLocator.Instance.CreateServiceFromInterface<IHelpService>().Value;

                return _helpService;
            }
        }

        protected CloudflareAddin.ICustomConsumableService CustomConsumableService
        {
            get
            {
                // Same lazy pattern written with ??: the assignment runs only when the field is
                // null, and the cached value is returned either way.
                return _customConsumableService ?? (_customConsumableService = ServiceLocator.Instance.CreateServiceFromInterface<CloudflareAddin.ICustomConsumableService>().Value);
            }
        }

        /// <summary>
        /// Computed on every read with an exact, case-sensitive string match, so only "ar" yields
        /// true; for example "AR" or "ar-SA" gives false. Nothing is cached, so a read after a
        /// language change sees the current preference.
        /// </summary>
        public bool IsRightToLeftDisplay => DesktopPreferenceService.Language == "ar";

        /// <summary>
        /// The lang argument is ignored; raising the notice makes bindings read
        /// IsRightToLeftDisplay again, which fetches the language from DesktopPreferenceService.
        /// </summary>
        private void OnLanguageChanged(string lang)
        {
            OnPropertyChanged(nameof(IsRightToLeftDisplay));
        }
    }
}
