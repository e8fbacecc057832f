/*
 * Acts as the macOS application delegate. The constructor fixes the thread cultures before any UI
 * exists. On will-finish-launching, InitWhenAppLoaded builds the main view controller from the
 * Main storyboard and puts it in the window, then localizes the menu bar and wires each menu item
 * to a command or a view-model property. Files opened from outside go through OpenFile, which only
 * records the path until _alreadyLaunched is set and opens it directly after that. The static
 * MainViewController and MainWindow are shared by the menu handlers, the Print validator and the
 * window-close check. Services come lazily from the service locator and are cached in fields.
 */
using System.Globalization;
using System;
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.Application.Mac.ViewControllers;
using Foundation;
using System.Linq;
using CoreGraphics;
using System.Threading;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Mac.ViewControllers;
using DYMO.DCDesktop.Commands;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;

namespace DYMO.DCDesktop.Mac
{
    /// <summary>
    /// Registered with the Objective-C runtime under this name so the storyboard's application
    /// object can use it as its delegate. Adopting INSWindowDelegate lets the same instance serve
    /// as the main window's delegate once InitWhenAppLoaded assigns it, which routes
    /// windowShouldClose: here.
    /// </summary>
    [Register("AppDelegate")]
    public class AppDelegate : NSApplicationDelegate, INSWindowDelegate
    {
        #region Variables

        /// <summary>
        /// False until InitWhenAppLoaded has installed the main controller in the window and made
        /// this the window delegate. OpenFile reads it to choose between recording the path and
        /// opening the label at once. No code in this class sets it back to false.
        /// </summary>
        private bool _alreadyLaunched = false;

        /// <summary>
        /// Backing fields for the lazily resolved service properties below. Each stays null until
        /// its property is first read.
        /// </summary>
        private IDYMOEventService _eventService;
        private IConsumableService _consumableService;
        private IPrinterService _printerService;
        private ILabelApplicationService _labelAppService;
        private ILabelService _labelService;
        #endregion

        /// <summary>
        /// Set once, in InitWhenAppLoaded, from the Main storyboard, and null before then. The menu
        /// handlers, OpenLabelFromFile, WindowShouldClose callers and InitializeMenuBindings all
        /// reach ViewModel through it, so they depend on launch having got past that assignment.
        /// </summary>
        public static MainViewController MainViewController { get; private set; }
        
        /// <summary>
        /// Falls back through three sources in a fixed order: the application's main window, then
        /// the window hosting MainViewController's view, then the current window of the shared
        /// MainWindowController. The result is null only when all three are empty, for example
        /// before the storyboard controller exists and while no window is main or current.
        /// </summary>
        public static NSWindow MainWindow
        {
            get
            {
                if (NSApplication.SharedApplication.MainWindow != null)
                {
                    return NSApplication.SharedApplication.MainWindow;
                }

                if (MainViewController != null && MainViewController.View.Window != null)
                {
                    return MainViewController.View.Window;
                }

                if (DYMO.DCDesktop.Mac.ViewControllers.MainWindowController.SharedInstance().CurrentWindow != null)
                {
                    return DYMO.DCDesktop.Mac.ViewControllers.MainWindowController.SharedInstance().CurrentWindow;
                }
                return null;
            }
        }

        /// <summary>
        /// Keeps every IDisposable returned by Bind() in InitializeMenuBindings, so each binding
        /// stays referenced for as long as this delegate lives.
        /// </summary>
        private EnumerableCollection<IDisposable> _bindings = new EnumerableCollection<IDisposable>();
        
        /// <summary>
        /// Runs before any launch notification reaches the delegate. Assembly registration and the
        /// two AddAssemblyToLocator calls come first because InitAppLanguage resolves
        /// IPreferenceService and IDesktopPreferenceService through the same locator. Fixing the
        /// culture here means every localized resource read later, including all menu titles,
        /// resolves in the chosen language.
        /// </summary>
        public AppDelegate()
        {
            AppInitialization.RegisterAssemblies();

            ServiceLocator.Instance.AddAssemblyToLocator("DYMO Connect");
            ServiceLocator.Instance.AddAssemblyToLocator("DYMO.Application.Mac");

            InitAppLanguage();

            DYMO.CrossPlatform.Common.Mac.MacLoggingProvider.RemoveHistory(1);
            IronXL.License.LicenseKey = "YOUR_IRONXL_LICENSE_KEY";
        }

        #region Main_Window_Events

        /// <summary>
        /// Exported under the Objective-C selector so AppKit delivers the notification here.
        /// Because it is async void, control returns to AppKit at the first real await inside
        /// InitWhenAppLoaded. AppKit may then deliver other calls, such as OpenFile, before the
        /// rest of the launch sequence has run. An exception thrown after that await has no caller
        /// to return to.
        /// </summary>
        [Export("applicationWillFinishLaunching:")]
        public override async void WillFinishLaunching(NSNotification notification)
        {
            await InitWhenAppLoaded();
        }

        /// <summary>
        /// AppKit calls this for a document opened with the app. The trimmed path is stored in
        /// AppLaunchFilename in every case. Before launch has finished (_alreadyLaunched false),
        /// that is the only effect besides restoring a minimized window. Afterwards the label is
        /// also opened at once. The method returns true whichever path it took, so AppKit treats
        /// the open as accepted.
        /// </summary>
        public override bool OpenFile(NSApplication sender, string filename)
        {
            // A minimized main window is restored first, so the label that is about to load shows
            // up in a visible window.
            if (MainWindow.IsMiniaturized)
            {
                MainWindow.Deminiaturize(this);
            }
            // Trim strips leading and trailing whitespace, so " a.label " becomes "a.label" before
            // it is stored or opened.
            var sanitizedFileName = filename.Trim();

            DYMO.DCDesktop.ViewModels.MainWindowViewModel.AppLaunchFilename = sanitizedFileName;

            if (_alreadyLaunched)
            {
                OpenLabelFromFile(sanitizedFileName);
            }

            return true;
        }

        /// <summary>
        /// An async void wrapper that lets the synchronous OpenFile start the asynchronous open
        /// without waiting. OpenFile therefore returns true before the label has loaded, and an
        /// exception from OpenLabelFile surfaces on the synchronization context rather than in
        /// OpenFile.
        /// </summary>
        private async void OpenLabelFromFile(string labelPathToOpen)
        {
            await MainViewController.ViewModel.OpenLabelFile(labelPathToOpen);
        }

        /// <summary>
        /// The last delegate call before the process exits. Shutdown work is handed to
        /// AppInitialization.ShutDownApp, the counterpart of the InitializeApp call made during
        /// launch.
        /// </summary>
        public override void WillTerminate(NSNotification notification)
        {
            AppInitialization.ShutDownApp();
        }

        /// <summary>
        /// Returning true makes AppKit terminate the app once its last window closes, so closing
        /// the main window quits the app instead of leaving it running with only the menu bar.
        /// WillTerminate then runs as usual.
        /// </summary>
        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            return true;
        }

        #endregion

        #region Services
        
        /// <summary>
        /// Each service property resolves its interface from the service locator on first read and
        /// caches the result in its backing field. A null result is not cached, so the lookup is
        /// tried again on the next read.
        /// </summary>
        protected IDYMOEventService EventService
        {
            get
            {
                if (_eventService == null)
                {
                    _eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
                }

                return _eventService;
            }
        }

        protected IConsumableService ConsumableService
        {
            get
            {
                if (_consumableService == null)
                {
                    _consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value;
                }

                return _consumableService;
            }
        }
        
        protected IPrinterService PrinterService
        {
            get
            {
                if (_printerService == null)
                {
                    _printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;
                }

                return _printerService;
            }
        }
        
        protected ILabelApplicationService LabelAppService
        {
            get
            {
                if(_labelAppService == null)
                {
                    _labelAppService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelApplicationService>().Value;
                }

                return _labelAppService;
            }
        }
        
        /// <summary>
        /// SystemPaste reads LockedLayout through this property to decide whether paste may run.
        /// </summary>
        protected ILabelService LabelService
        {
            get
            {
                if(_labelService == null)
                {
                    _labelService = ServiceLocator.Instance.CreateServiceFromInterface<ILabelService>().Value;
                }

                return _labelService;
            }
        }
        #endregion
        
        #region Menu Item Methods

        /// <summary>
        /// Bound to the storyboard action by its selector. It does not open a window itself: it
        /// publishes ShowSettingsEvent through the event service, with this delegate as sender and
        /// a null payload, and leaves the showing to whoever subscribes.
        /// </summary>
        [Export("openPreferences:")]
        private void OpenPreferences(NSObject sender)
        {
            EventService.GetEvent<ShowSettingsEvent>().Publish(this, null);
        }

        /// <summary>
        /// Quit does not call terminate directly. It runs the view model's CloseCommand with the
        /// view model as parameter, the same command WindowShouldClose uses for a dirty document,
        /// so quitting goes through the document close logic.
        /// </summary>
        [Export("exitApp:")]
        private void ExitApp(NSObject sender)
        {
            MainViewController.ViewModel.VMExtended.CloseCommand.Execute(MainViewController.ViewModel);
        }

        /// <summary>
        /// AppKit calls this because InitWhenAppLoaded makes this delegate the main window's
        /// delegate. A sender that is not a DYMOWindow gets false, so that window stays open. For a
        /// MainViewController with unsaved changes, the method runs CloseCommand and then allows
        /// the close only if IsDirty became false during that call. A clean document, or a window
        /// holding any other content, closes directly.
        /// </summary>
        [Export("windowShouldClose:")]
        public bool WindowShouldClose(NSObject sender)
        {
            var window = sender as DYMOWindow;
            if (window == null)
            {
                return false;
            }

            var mainViewController = window.ContentViewController as MainViewController;
            if (mainViewController != null && mainViewController.ViewModel.IsDirty)
            {
                mainViewController.ViewModel.VMExtended.CloseCommand.Execute(mainViewController.ViewModel);
                // IsDirty is read again right after Execute returns. The result reflects the close
                // only if CloseCommand finishes its save-or-discard work before returning; if
                // IsDirty is still true, the window stays open.
                return mainViewController.ViewModel.IsDirty == false;
            }
            
            return true;
        }

        /// <summary>
        /// Exported as the standard copy:, cut: and paste: selectors, so these responder-chain
        /// actions reach the shared ApplicationCommands, with the menu item or other sender passed
        /// as the command parameter.
        /// </summary>
        [Export("copy:")]
        public void SystemCopy(NSObject sender)
        {
            ApplicationCommands.Instance.CopyCommand.Execute(sender);
        }
        
        [Export("cut:")]
        public void SystemCut(NSObject sender)
        {
            ApplicationCommands.Instance.CutCommand.Execute(sender);
        }

        /// <summary>
        /// Paste is ignored without notice while the label layout is locked. Copy and cut above
        /// have no such check.
        /// </summary>
        [Export("paste:")]
        public void SystemPaste(NSObject sender)
        {
            if (LabelService.LockedLayout == false)
            {
                ApplicationCommands.Instance.PasteCommand.Execute(sender);
            }
        }

        #endregion
        
        #region Initialize UI
        
        /// <summary>
        /// Copies localized titles onto the menu outlets. It has to run after the constructor has
        /// set the thread cultures, so the resource lookups use that language, and after the
        /// storyboard has connected the outlets, since none are null-checked. Top-level menus get
        /// the same title on both their menu-bar NSMenuItem and their NSMenu. The Left, Center,
        /// Right, Top, Middle and Bottom strings are reused for both the align-to-label and
        /// align-objects submenus.
        /// </summary>
        private void InitializeMenuStrings()
        {
            _aboutDYMOMenuItem.Title            = Resources.Localization.MainWindowLoc.About;
            _preferencesMenuItem.Title          = Resources.Localization.MainWindowLoc.Preferences;
            _hideDYMOMenuItem.Title             = Resources.Localization.MainWindowLoc.HideDYMO;
            _hideOthersMenuItem.Title           = Resources.Localization.MainWindowLoc.HideOthers;
            _showAllMenuItem.Title              = Resources.Localization.MainWindowLoc.ShowAll;
            _servicesMenuItem.Title             = Resources.Localization.MainWindowLoc.Services;
            _quitDYMOMenuItem.Title             = Resources.Localization.MainWindowLoc.Exit;
            _fileMenuItem.Title                 = Resources.Localization.MainWindowLoc.File;
            _fileMenu.Title                     = Resources.Localization.MainWindowLoc.File;
            _newMenuItem.Title                  = Resources.Localization.MainWindowLoc.New;
            _openMenuItem.Title                 = Resources.Localization.MainWindowLoc.Open;
            _saveMenuItem.Title                 = Resources.Localization.MainWindowLoc.Save;
            _saveAsMenuItem.Title               = Resources.Localization.MainWindowLoc.SaveAs;
            _importDataMenuItem.Title           = Resources.Localization.MainWindowLoc.ImportData;
            _manageContactsMenuItem.Title       = Resources.Localization.MainWindowLoc.ManageContacts;
            // The add-network-printer item is titled here and, further down, bound to
            // ApplicationCommands rather than to the view model.
            _addNetworkPrinterMenuItem.Title = Resources.Localization.MainWindowLoc.AddNetworkPrinter;
            _printMenuItem.Title                = Resources.Localization.MainWindowLoc.Print;
            _editMenuItem.Title                 = Resources.Localization.MainWindowLoc.Edit;
            _editMenu.Title                     = Resources.Localization.MainWindowLoc.Edit;
            _undoMenuItem.Title                 = Resources.Localization.MainWindowLoc.Undo;
            _redoMenuItem.Title                 = Resources.Localization.MainWindowLoc.Redo;
            _cutMenuItem.Title                  = Resources.Localization.MainWindowLoc.Cut;
            _copyMenuItem.Title                 = Resources.Localization.MainWindowLoc.Copy;
            _pasteMenuItem.Title                = Resources.Localization.MainWindowLoc.Paste;
            _deleteObjectItem.Title             = Resources.Localization.MainWindowLoc.DeleteObject;
            _selectAllItem.Title                = Resources.Localization.MainWindowLoc.SelectAll;
            _selectMenuItem.Title               = Resources.Localization.MainWindowLoc.Select;
            _addMenuItem.Title                  = Resources.Localization.MainWindowLoc.Add;
            _addMenu.Title                      = Resources.Localization.MainWindowLoc.Add;
            _layoutMenuItem.Title               = Resources.Localization.MainWindowLoc.Layout;
            _layoutMenu.Title                   = Resources.Localization.MainWindowLoc.Layout;
            _bringForwardMenuItem.Title         = Resources.Localization.MainWindowLoc.BringForward;
            _bringToFrontMenuItem.Title         = Resources.Localization.MainWindowLoc.BringToFront;
            _sendBackwardMenuItem.Title         = Resources.Localization.MainWindowLoc.SendBackward;
            _sendToBackMenuItem.Title           = Resources.Localization.MainWindowLoc.SendToBack;
            _alignLabelMenuItem.Title           = Resources.Localization.MainWindowLoc.AlignToLabel;
            _alignLabelLeftItem.Title           = Resources.Localization.MainWindowLoc.Left;
            _alignLabelCenterItem.Title         = Resources.Localization.MainWindowLoc.Center;
            _alignLabelRightItem.Title          = Resources.Localization.MainWindowLoc.Right;
            _alignLabelTopItem.Title            = Resources.Localization.MainWindowLoc.Top;
            _alignLabelMiddleItem.Title         = Resources.Localization.MainWindowLoc.Middle;
            _alignLabelBottomItem.Title         = Resources.Localization.MainWindowLoc.Bottom;
            _alignObjectsMenuItem.Title         = Resources.Localization.MainWindowLoc.AlignObjects;
            _alignObjectLeftItem.Title          = Resources.Localization.MainWindowLoc.Left;
            _alignObjectCenterItem.Title        = Resources.Localization.MainWindowLoc.Center;
            _alignObjectRightItem.Title         = Resources.Localization.MainWindowLoc.Right;
            _alignObjectTopItem.Title           = Resources.Localization.MainWindowLoc.Top;
            _alignObjectMiddleItem.Title        = Resources.Localization.MainWindowLoc.Middle;
            _alignObjectBottomItem.Title        = Resources.Localization.MainWindowLoc.Bottom;
            _lockLayoutMenuItem.Title           = Resources.Localization.MainWindowLoc.LockLayout;
            _viewMenuItem.Title                 = Resources.Localization.MainWindowLoc.View;
            _viewMenu.Title                     = Resources.Localization.MainWindowLoc.View;
            _zoomInMenuItem.Title               = Resources.Localization.MainWindowLoc.ZoomIn;
            _zoomOutMenuItem.Title              = Resources.Localization.MainWindowLoc.ZoomOut;
            _zoom100MenuItem.Title              = Resources.Localization.MainWindowLoc.OneHundred;
            _zoomFitMenuItem.Title              = Resources.Localization.MainWindowLoc.Fit;
            _rulersGuidesMenuItem.Title         = Resources.Localization.MainWindowLoc.RulersAndGuides;
            _showRulersMenuItem.Title           = Resources.Localization.MainWindowLoc.ShowRulers;
            _showGuidesMenuItem.Title           = Resources.Localization.MainWindowLoc.ShowGuides;
            _unitOfMeasureMenuItem.Title        = Resources.Localization.MainWindowLoc.UnitOfMeasure;
            _metricMenuItem.Title               = Resources.Localization.MainWindowLoc.Metric;
            _englishMenuItem.Title              = Resources.Localization.MainWindowLoc.English;
            _helpMenuItem.Title                 = Resources.Localization.MainWindowLoc.Help;
            _helpMenu.Title                     = Resources.Localization.MainWindowLoc.Help;
            _contentsMenuItem.Title             = Resources.Localization.MainWindowLoc.HelpContents;
            _buyLabelsMenuItem.Title            = Resources.Localization.MainWindowLoc.BuyLabels;
            _registerMenuItem.Title             = Resources.Localization.MainWindowLoc.Register;
            _checkForUpdatesMenuItem.Title      = Resources.Localization.MainWindowLoc.CheckForUpdates;
            _userGuidesMenuItem.Title           = Resources.Localization.MainWindowLoc.UserGuides;
            _quickTipsMenuItem.Title            = Resources.Localization.MainWindowLoc.QuickTips;
            _designALabelMenuItem.Title         = Resources.Localization.MainWindowLoc.DesignALabel;
            _newLabeHelpTipsMenuItem.Title      = Resources.Localization.MainWindowLoc.NewLabel;
        }

        /// <summary>
        /// Connects menu items to behaviour. Document actions (new, open, save, import, contacts,
        /// zoom, units, help) go to MainViewController's view model, while print, editing,
        /// arrangement and alignment go to the shared ApplicationCommands instance. Each
        /// CommandBinding runs its command when the item is clicked, and every Bind() result is
        /// kept in _bindings. MainViewController must already be set because its ViewModel is read
        /// while each binding is built.
        /// </summary>
        private void InitializeMenuBindings()
        {
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_newMenuItem)
                          .Execute(MainViewController.ViewModel.NewCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_openMenuItem)
                          .Execute(MainViewController.ViewModel.OpenCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_saveMenuItem)
                          .Execute(MainViewController.ViewModel.SaveCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_saveAsMenuItem)
                          .Execute(MainViewController.ViewModel.SaveAsCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_importDataMenuItem)
                          .Execute(MainViewController.ViewModel.ImportDataCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_manageContactsMenuItem)
                          .Execute(MainViewController.ViewModel.ManageContactsCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_printMenuItem)
                          .Execute(ApplicationCommands.Instance.PrintCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_addNetworkPrinterMenuItem)
                          .Execute(ApplicationCommands.Instance.AddNetworkPrinterCommand)
                          .Bind());

            // Print is not enabled through its binding. It gets a validation callback instead, and
            // AppKit asks ValidateMenuItem whether the item is enabled each time it validates that
            // menu.
            _printMenuItem.ValidateMenuItem = ValidateMenuItem;

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_undoMenuItem)
                          .Execute(ApplicationCommands.Instance.UndoCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_redoMenuItem)
                          .Execute(ApplicationCommands.Instance.RedoCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_deleteObjectItem)
                          .Execute(ApplicationCommands.Instance.DeleteCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_selectAllItem)
                          .Execute(MainViewController.ViewModel.SelectAllCommand)
                          .Bind());

            // The select-object submenu is handed the view model directly, while the add-object
            // submenu's DisableItems property is fed from ViewModel.LockLayout in one direction
            // only. Both lines depend on MainViewController already holding its view model.
            _selectObjectMenu.ViewModel = MainViewController.ViewModel;
            _bindings.Add(Binding<bool>.Create().FromSource(MainViewController, "ViewModel.LockLayout")
                                    .ToDestination(_addObjectSubMenuItem, "DisableItems")
                                    .OneWay()
                                    .IgnoreComparison()
                                    .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_bringForwardMenuItem)
                          .Execute(ApplicationCommands.Instance.BringForwardCommand)
                          .Bind());
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_bringToFrontMenuItem)
                          .Execute(ApplicationCommands.Instance.BringToFrontCommand)
                          .Bind());

 			_bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_sendBackwardMenuItem)
                          .Execute(ApplicationCommands.Instance.SendBackwardCommand)
                          .Bind());
			
			_bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_sendToBackMenuItem)
                          .Execute(ApplicationCommands.Instance.SendToBackCommand)
                          .Bind());
			
			_bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignLabelLeftItem)
                          .Execute(ApplicationCommands.Instance.AlignLabelLeftCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignLabelCenterItem)
                          .Execute(ApplicationCommands.Instance.AlignLabelCenterCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignLabelRightItem)
                          .Execute(ApplicationCommands.Instance.AlignLabelRightCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignLabelTopItem)
                          .Execute(ApplicationCommands.Instance.AlignLabelTopCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignLabelMiddleItem)
                          .Execute(ApplicationCommands.Instance.AlignLabelMiddleCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignLabelBottomItem)
                          .Execute(ApplicationCommands.Instance.AlignLabelBottomCommand)
                          .Bind());

            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignObjectLeftItem)
                          .Execute(ApplicationCommands.Instance.AlignObjectsLeftCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignObjectCenterItem)
                          .Execute(ApplicationCommands.Instance.AlignObjectsCenterCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignObjectRightItem)
                          .Execute(ApplicationCommands.Instance.AlignObjectsRightCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignObjectTopItem)
                          .Execute(ApplicationCommands.Instance.AlignObjectsTopCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignObjectMiddleItem)
                          .Execute(ApplicationCommands.Instance.AlignObjectsMiddleCommand)
                          .Bind());
            
            _bindings.Add(CommandBinding.Create()
                          .WhenMenuItemClicked(_alignObjectBottomItem)
                          .Execute(ApplicationCommands.Instance.AlignObjectsBottomCommand)
                          .Bind());

            // The lock-layout checkmark comes from LockLayout through a converter built by
            // ValueConverterFactory for NSCellStateValue and bool. Unlike the Metric and English
            // bindings further down, no OneWay call is made here.
            _bindings.Add(Binding<NSCellStateValue>.Create().FromSource(MainViewController, "ViewModel.LockLayout")
                                                   .ToDestination(_lockLayoutMenuItem, "State")
                                                   .WithConverter(
                                                   ValueConverterFactory<NSCellStateValue>.CreateValueConverter(
                                                   typeof(NSCellStateValue), 
                                                   typeof(bool)))
                                                   .Bind());

            // Zoom in and zoom out share one ZoomCommand and differ only in the EZoomDirection
            // value passed as the parameter when the item is clicked.
            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_zoomInMenuItem)
                                        .Execute(MainViewController.ViewModel.ZoomCommand)
                                        .WithParameter(EZoomDirection.In)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_zoomOutMenuItem)
                                        .Execute(MainViewController.ViewModel.ZoomCommand)
                                        .WithParameter(EZoomDirection.Out)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_zoom100MenuItem)
                                        .Execute(MainViewController.ViewModel.Zoom100Command)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_zoomFitMenuItem)
                                        .Execute(MainViewController.ViewModel.ZoomToFitCommand)
                                        .Bind());

            // Rulers and guides checkmarks use the same factory converter as lock layout, each
            // reading its own view-model flag by property path.
            _bindings.Add(Binding<NSCellStateValue>.Create().FromSource(MainViewController, "ViewModel.ShowRulers")
                                                   .ToDestination(_showRulersMenuItem, "State")
                                                   .WithConverter(
                                                   ValueConverterFactory<NSCellStateValue>.CreateValueConverter(
                                                   typeof(NSCellStateValue), 
                                                   typeof(bool)))
                                                   .Bind());

            _bindings.Add(Binding<NSCellStateValue>.Create().FromSource(MainViewController, "ViewModel.ShowGuides")
                                                   .ToDestination(_showGuidesMenuItem, "State")
                                                   .WithConverter(
                                                   ValueConverterFactory<NSCellStateValue>.CreateValueConverter(
                                                   typeof(NSCellStateValue), 
                                                   typeof(bool)))
                                                   .Bind());

            // Metric and English both read the single IsMetric property, through
            // BoolToCellStateConverter instances constructed with false and true respectively. One
            // property therefore drives both checkmarks, while clicks on the two items run the
            // separate MetricCommand and EnglishCommand.
            _bindings.Add(Binding<NSCellStateValue>.Create().FromSource(MainViewController, "ViewModel.IsMetric")
                                                   .ToDestination(_metricMenuItem, "State")
                                                   .WithConverter(new Converters.BoolToCellStateConverter(false))
                                                   .OneWay()
                                                   .Bind());
            
            _bindings.Add(Binding<NSCellStateValue>.Create().FromSource(MainViewController, "ViewModel.IsMetric")
                                                   .ToDestination(_englishMenuItem, "State")
                                                   .WithConverter(new Converters.BoolToCellStateConverter(true))
                                                   .OneWay()
                                                   .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_metricMenuItem)
                                        .Execute(MainViewController.ViewModel.MetricCommand)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_englishMenuItem)
                                        .Execute(MainViewController.ViewModel.EnglishCommand)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_contentsMenuItem)
                                        .Execute(MainViewController.ViewModel.OpenHelpCommand)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_buyLabelsMenuItem)
                                        .Execute(MainViewController.ViewModel.BuyLabelsCommand)
                                        .Bind());

            // From this menu item, CheckForUpdatesCommand always receives false as its parameter.
            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_checkForUpdatesMenuItem)
                                        .Execute(MainViewController.ViewModel.CheckForUpdatesCommand)
                                        .WithParameter(false)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_registerMenuItem)
                                        .Execute(MainViewController.ViewModel.RegisterCommand)
                                        .Bind());

            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_designALabelMenuItem)
                                        .Execute(ApplicationCommands.Instance.ShowDesignLabelHelpCommand)
                                        .Bind());
            
            _bindings.Add(CommandBinding.Create()
                                        .WhenMenuItemClicked(_newLabeHelpTipsMenuItem)
                                        .Execute(ApplicationCommands.Instance.ShowNewLabelHelpCommand)
                                        .Bind());
                                        
           _quickTipsMenuItem.Enabled = true;

            // The user guides submenu is handed the view model's PrinterUserGuides at this point,
            // after all command bindings are in place.
            _userGuidesMenu.UserGuides = MainViewController.ViewModel.PrinterUserGuides;
        }

        /// <summary>
        /// Enables Print only when the resolved MainWindow shows a MainViewController. With no
        /// window at all, the null-conditional yields null, the is test fails and Print is
        /// disabled. Every other item passed in is reported as enabled.
        /// </summary>
        private bool ValidateMenuItem(NSMenuItem menuItem)
        {
            if (menuItem == _printMenuItem)
            {
                return MainWindow?.ContentViewController is MainViewController;
            }
            return true;
        }
        
        /// <summary>
        /// Creates throwaway controls and reads or writes DoubleValue, FloatValue, IntValue,
        /// StringValue, State, Hidden, Constant, DataSource and NativeName through direct, typed
        /// calls, so those members are statically referenced in the build. Bindings in this class
        /// reach properties only through name strings such as "State" or "DisableItems", which
        /// static analysis cannot follow. The strings computed here are discarded.
        /// InitWhenAppLoaded calls this first.
        /// </summary>
        private void DefeatTheLinker()
        {
            NSControl control = new NSSlider();
            control.DoubleValue = 123.4;
            var doubleText = control.DoubleValue.ToString();
            control.FloatValue = 123.4f;

            var floatText = control.FloatValue.ToString();
            CultureInfo culture = new CultureInfo("en");
            var nativeName = culture.NativeName.ToString();

            DYMOListButton listButton = new DYMOListButton(CGRect.Empty);
            listButton.State = NSCellStateValue.On;

            var stateText = listButton.State.ToString();
            GenericComboBox<string> comboBox = new GenericComboBox<string>(CGRect.Empty);

            var hiddenText = comboBox.Hidden.ToString();
            NSControl intField = new NSTextField();
            intField.IntValue = 3;
            var strint = intField.IntValue.ToString();
            intField.FloatValue = 1;
            var strfle = intField.FloatValue.ToString();

            NSControl textField = new NSTextField();
            textField.StringValue= "hello world" ;
            string strstr = textField.StringValue.ToString();

            NSLayoutConstraint constr = new NSLayoutConstraint();
            constr.Constant = 10;
            var constra = constr.Constant.ToString();

            NSTableView table = new NSTableView();
            table.DataSource = new NSTableViewDataSource();
            var tableEX = table.DataSource.ToString();
        }

        /// <summary>
        /// Acts only when the current locale identifier equals "th_TH" exactly. Other Thai
        /// identifiers, such as a plain "th" or one with extra components, do not match.
        /// </summary>
        private void InitThaiCalendar()
        {
            if ( NSLocale.CurrentLocale.LocaleIdentifier == "th_TH" )
            {
                var result = new ThaiBuddhistCalendar();
            }
        }
        
        /// <summary>
        /// Decides which supported language the app runs in and applies it to the thread cultures.
        /// On the first run, the user's top system language is matched against the supported
        /// languages and saved as the preference. On every run, the saved preference is then looked
        /// up and applied.
        /// </summary>
        private void InitAppLanguage()
        {
            IPreferenceService preferenceService = ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value;
            IDesktopPreferenceService desktopPreferenceService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;

            CultureInfo currentLanguage;
            if (preferenceService.IsFirstRun)
            {
                // Only the first entry of the user's ordered preferred languages is tried. The
                // prefix test lets a system value like "de-DE" match a supported name "de", and
                // the first match in GetLanguages order wins. If nothing matches, the saved
                // Language is left unchanged.
                string nsCurrentLanguage = NSLocale.PreferredLanguages.First();
                foreach (var language in desktopPreferenceService.GetLanguages())
                {
                    if (nsCurrentLanguage.StartsWith(language.Name))
                    {
                        desktopPreferenceService.Language = language.Name;
                        break;
                    }
                }
            }

            // Looks up the saved language name among the supported ones. First throws
            // InvalidOperationException when no supported name equals the saved value.
            currentLanguage = desktopPreferenceService.GetLanguages().Where(p => p.Name == desktopPreferenceService.Language).First();
            // The two default properties cover threads that have not set their own culture,
            // including ones started later. The two Thread.CurrentThread lines change the thread
            // running the constructor, so resources and formatting use the same language
            // everywhere from here on.
            CultureInfo.DefaultThreadCurrentCulture = currentLanguage;
            CultureInfo.DefaultThreadCurrentUICulture = currentLanguage;
            Thread.CurrentThread.CurrentUICulture = currentLanguage;
            Thread.CurrentThread.CurrentCulture = currentLanguage;
        }

        /// <summary>
        /// Performs launch after the delegate exists. Its order matters: user defaults and the help
        /// menu are set before the menus are touched; the controller is created and its launch file
        /// handled before it enters the window; the window delegate and _alreadyLaunched come
        /// before the menu setup; and IsFirstRun is cleared last.
        /// </summary>
        private async Task InitWhenAppLoaded()
        {
            DefeatTheLinker();

            // Written before any menu is localized or bound, so AppKit leaves its own Start
            // Dictation, Enter Full Screen and Emoji & Symbols items out of the app's menus.
            NSUserDefaults.StandardUserDefaults.SetBool(true, "NSDisabledDictationMenuItem");
            NSUserDefaults.StandardUserDefaults.SetBool(false, "NSFullScreenMenuItemEverywhere");
            NSUserDefaults.StandardUserDefaults.SetBool(true, "NSDisabledCharacterPaletteMenuItem");

            // A new, detached NSMenu becomes the designated help menu, so the storyboard's Help
            // menu is no longer the one AppKit treats as the help menu.
            NSApplication.SharedApplication.HelpMenu = new NSMenu();
            
            AppInitialization.InitializeApp();
            InitThaiCalendar();
            
            // The static property is assigned before the awaited launch-file handling, so
            // MainViewController is already non-null while control is back with AppKit during that
            // await.
            MainViewController = NSStoryboard.FromName("Main", null).InstantiateControllerWithIdentifier("MainViewController") as MainViewController;

            // This is the first real await, so WillFinishLaunching returns to AppKit here. The
            // launch file is handled before the controller is placed in the window.
            await MainViewController.ViewModel.HandleAppLaunchFile();

            // MainWindow resolves through the getter's fallback chain. The controller's view joins
            // that window only through this assignment, and the next two lines rely on that when
            // they read View.Window and the window controller.
            MainWindow.ContentViewController = MainViewController;
            (MainWindow.WindowController as MainWindowController).WindowFrameAutosaveName = "DYMOConnectMainWindow";
            // Making this delegate the window's delegate is what routes windowShouldClose: to
            // WindowShouldClose above.
            MainViewController.View.Window.Delegate = this;

            // Set only once the controller and delegate are in place, so from now on OpenFile
            // opens labels directly instead of just recording the path.
            _alreadyLaunched = true;

            MainWindow.BackgroundColor = UIColors.PositiveDark;

            // Titles come before bindings, and both come after MainViewController exists, because
            // the bindings read its ViewModel.
            InitializeMenuStrings();
            InitializeMenuBindings();

            IPreferenceService preferenceService = ServiceLocator.Instance.CreateServiceFromInterface<IPreferenceService>().Value;

            // ActivateDriverExtension is evaluated first and so runs on every launch. The alert
            // appears only when it returns false and this is not the first run, so on the very
            // first launch a failed activation produces no alert.
            if (LabelAPI.Mac.Printers.PrintingSupportGateway.ActivateDriverExtension() == false && preferenceService.IsFirstRun == false)
            {
                // The OS check, with macOS 15.0.0 as the threshold, chooses the explanatory text,
                // the second button's label and which System Settings location gets opened. A 14.x
                // system takes the older set, and 15.0 or later takes the newer one.
                bool isMacOS15OrNewer = NSProcessInfo.ProcessInfo.IsOperatingSystemAtLeastVersion(new NSOperatingSystemVersion(15, 0, 0));
                NSAlert alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Informational,
                    InformativeText = isMacOS15OrNewer ? Resources.Localization.MainWindowLoc.SystemExtensionBlockedText_macOS15 : Resources.Localization.MainWindowLoc.SystemExtensionBlockedText,
                    MessageText = Resources.Localization.MainWindowLoc.SystemExtensionBlockedTitle
                };
                alert.AddButton(Resources.Localization.MainWindowLoc.OK);
                alert.AddButton(isMacOS15OrNewer ? Resources.Localization.MainWindowLoc.SystemExtensionBlockedButton_macOS15 : Resources.Localization.MainWindowLoc.SystemExtensionBlockedButton);
                // RunModal blocks until a button is pressed. The second button added, after OK,
                // returns NSAlertButtonReturn.Second and opens System Settings, while OK just
                // dismisses the alert.
                if (alert.RunModal() == (int)NSAlertButtonReturn.Second)
                {
                    NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(isMacOS15OrNewer ? "x-apple.systempreferences:com.apple.LoginItems-Settings.extension" : "x-apple.systempreferences:com.apple.preference.security"));
                }
            }

            // Runs whatever the extension activation returned and whichever button was pressed.
            LabelAPI.Mac.Printers.PrintingSupportGateway.InstallBackendHelper();

            // Cleared only at the very end. The first-run language choice in InitAppLanguage and
            // the suppressed alert above therefore apply to the whole first launch, and if launch
            // stops earlier, the next launch still counts as a first run.
            preferenceService.IsFirstRun = false;

        }

        #endregion

        #region Outlets

        /// <summary>
        /// Outlets are filled from the storyboard by property name when the main menu loads. Every
        /// outlet used by InitializeMenuStrings or InitializeMenuBindings must be connected,
        /// because those methods dereference them without null checks.
        /// </summary>
        [Outlet]
        private NSMenuItem _aboutDYMOMenuItem { get; set; }

        [Outlet]
        private AddLabelObjectMenu _addMenu { get; set; }

        [Outlet]
        private NSMenuItem _addMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _addNetworkPrinterMenuItem { get; set; }

        /// <summary>
        /// An AddLabelObjectMenu whose DisableItems property is bound from ViewModel.LockLayout in
        /// InitializeMenuBindings.
        /// </summary>
        [Outlet]
        private AddLabelObjectMenu _addObjectSubMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelBottomItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelCenterItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelLeftItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelMiddleItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelRightItem { get; set; }

        [Outlet]
        private NSMenuItem _alignLabelTopItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectBottomItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectCenterItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectLeftItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectMiddleItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectRightItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _alignObjectTopItem { get; set; }

        [Outlet]
        private NSMenuItem _bringForwardMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _bringToFrontMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _buyLabelsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _checkForUpdatesMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _contentsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _copyMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _cutMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _deleteObjectItem { get; set; }

        [Outlet]
        private NSMenuItem _designALabelMenuItem { get; set; }

        [Outlet]
        private NSMenu _editMenu { get; set; }

        [Outlet]
        private NSMenuItem _editMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _englishMenuItem { get; set; }

        [Outlet]
        private NSMenu _fileMenu { get; set; }

        [Outlet]
        private NSMenuItem _fileMenuItem { get; set; }

        [Outlet]
        private NSMenu _helpMenu { get; set; }

        [Outlet]
        private NSMenuItem _helpMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _hideDYMOMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _hideOthersMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _importDataMenuItem { get; set; }

        [Outlet]
        private NSMenu _layoutMenu { get; set; }

        [Outlet]
        private NSMenuItem _layoutMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _lockLayoutMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _manageContactsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _metricMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _newLabeHelpTipsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _newMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _openMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _pasteMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _preferencesMenuItem { get; set; }

        /// <summary>
        /// Besides its command binding, this is the only item given the ValidateMenuItem callback.
        /// </summary>
        [Outlet]
        private NSMenuItem _printMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _quickTipsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _quitDYMOMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _redoMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _registerMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _rulersGuidesMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _saveAsMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _saveMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _selectAllItem { get; set; }

        [Outlet]
        private NSMenuItem _selectMenuItem { get; set; }

        /// <summary>
        /// Receives the main view model directly in InitializeMenuBindings instead of through a
        /// binding.
        /// </summary>
        [Outlet]
        private SelectLabelObjectMenu _selectObjectMenu { get; set; }

        [Outlet]
        private NSMenuItem _sendBackwardMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _sendToBackMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _servicesMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _showAllMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _showGuidesMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _showRulersMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _undoMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _unitOfMeasureMenuItem { get; set; }

        /// <summary>
        /// Gets the view model's PrinterUserGuides assigned at the end of InitializeMenuBindings.
        /// </summary>
        [Outlet]
        private UserGuidesMenu _userGuidesMenu { get; set; }

        [Outlet]
        private NSMenuItem _userGuidesMenuItem { get; set; }

        [Outlet]
        private NSMenu _viewMenu { get; set; }

        [Outlet]
        private NSMenuItem _viewMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _zoom100MenuItem { get; set; }

        [Outlet]
        private NSMenuItem _zoomFitMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _zoomInMenuItem { get; set; }

        [Outlet]
        private NSMenuItem _zoomOutMenuItem { get; set; }

        /// <summary>
        /// Disposes each outlet's managed wrapper and sets the property to null. The null checks
        /// skip outlets the storyboard never connected and make a repeated call do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_aboutDYMOMenuItem != null) { _aboutDYMOMenuItem.Dispose(); _aboutDYMOMenuItem = null; }
            if (_addMenu != null) { _addMenu.Dispose(); _addMenu = null; }
            if (_addMenuItem != null) { _addMenuItem.Dispose(); _addMenuItem = null; }
            if (_addNetworkPrinterMenuItem != null) { _addNetworkPrinterMenuItem.Dispose(); _addNetworkPrinterMenuItem = null; }
            if (_addObjectSubMenuItem != null) { _addObjectSubMenuItem.Dispose(); _addObjectSubMenuItem = null; }
            if (_alignLabelBottomItem != null) { _alignLabelBottomItem.Dispose(); _alignLabelBottomItem = null; }
            if (_alignLabelCenterItem != null) { _alignLabelCenterItem.Dispose(); _alignLabelCenterItem = null; }
            if (_alignLabelLeftItem != null) { _alignLabelLeftItem.Dispose(); _alignLabelLeftItem = null; }
            if (_alignLabelMenuItem != null) { _alignLabelMenuItem.Dispose(); _alignLabelMenuItem = null; }
            if (_alignLabelMiddleItem != null) { _alignLabelMiddleItem.Dispose(); _alignLabelMiddleItem = null; }
            if (_alignLabelRightItem != null) { _alignLabelRightItem.Dispose(); _alignLabelRightItem = null; }
            if (_alignLabelTopItem != null) { _alignLabelTopItem.Dispose(); _alignLabelTopItem = null; }
            if (_alignObjectBottomItem != null) { _alignObjectBottomItem.Dispose(); _alignObjectBottomItem = null; }
            if (_alignObjectCenterItem != null) { _alignObjectCenterItem.Dispose(); _alignObjectCenterItem = null; }
            if (_alignObjectLeftItem != null) { _alignObjectLeftItem.Dispose(); _alignObjectLeftItem = null; }
            if (_alignObjectMiddleItem != null) { _alignObjectMiddleItem.Dispose(); _alignObjectMiddleItem = null; }
            if (_alignObjectRightItem != null) { _alignObjectRightItem.Dispose(); _alignObjectRightItem = null; }
            if (_alignObjectsMenuItem != null) { _alignObjectsMenuItem.Dispose(); _alignObjectsMenuItem = null; }
            if (_alignObjectTopItem != null) { _alignObjectTopItem.Dispose(); _alignObjectTopItem = null; }
            if (_bringForwardMenuItem != null) { _bringForwardMenuItem.Dispose(); _bringForwardMenuItem = null; }
            if (_bringToFrontMenuItem != null) { _bringToFrontMenuItem.Dispose(); _bringToFrontMenuItem = null; }
            if (_buyLabelsMenuItem != null) { _buyLabelsMenuItem.Dispose(); _buyLabelsMenuItem = null; }
            if (_checkForUpdatesMenuItem != null) { _checkForUpdatesMenuItem.Dispose(); _checkForUpdatesMenuItem = null; }
            if (_contentsMenuItem != null) { _contentsMenuItem.Dispose(); _contentsMenuItem = null; }
            if (_copyMenuItem != null) { _copyMenuItem.Dispose(); _copyMenuItem = null; }
            if (_cutMenuItem != null) { _cutMenuItem.Dispose(); _cutMenuItem = null; }
            if (_deleteObjectItem != null) { _deleteObjectItem.Dispose(); _deleteObjectItem = null; }
            if (_designALabelMenuItem != null) { _designALabelMenuItem.Dispose(); _designALabelMenuItem = null; }
            if (_editMenu != null) { _editMenu.Dispose(); _editMenu = null; }
            if (_editMenuItem != null) { _editMenuItem.Dispose(); _editMenuItem = null; }
            if (_englishMenuItem != null) { _englishMenuItem.Dispose(); _englishMenuItem = null; }
            if (_fileMenu != null) { _fileMenu.Dispose(); _fileMenu = null; }
            if (_fileMenuItem != null) { _fileMenuItem.Dispose(); _fileMenuItem = null; }
            if (_helpMenu != null) { _helpMenu.Dispose(); _helpMenu = null; }
            if (_helpMenuItem != null) { _helpMenuItem.Dispose(); _helpMenuItem = null; }
            if (_hideDYMOMenuItem != null) { _hideDYMOMenuItem.Dispose(); _hideDYMOMenuItem = null; }
            if (_hideOthersMenuItem != null) { _hideOthersMenuItem.Dispose(); _hideOthersMenuItem = null; }
            if (_layoutMenu != null) { _layoutMenu.Dispose(); _layoutMenu = null; }
            if (_layoutMenuItem != null) { _layoutMenuItem.Dispose(); _layoutMenuItem = null; }
            if (_lockLayoutMenuItem != null) { _lockLayoutMenuItem.Dispose(); _lockLayoutMenuItem = null; }
            if (_metricMenuItem != null) { _metricMenuItem.Dispose(); _metricMenuItem = null; }
            if (_newLabeHelpTipsMenuItem != null) { _newLabeHelpTipsMenuItem.Dispose(); _newLabeHelpTipsMenuItem = null; }
            if (_newMenuItem != null) { _newMenuItem.Dispose(); _newMenuItem = null; }
            if (_openMenuItem != null) { _openMenuItem.Dispose(); _openMenuItem = null; }
            if (_pasteMenuItem != null) { _pasteMenuItem.Dispose(); _pasteMenuItem = null; }
            if (_preferencesMenuItem != null) { _preferencesMenuItem.Dispose(); _preferencesMenuItem = null; }
            if (_printMenuItem != null) { _printMenuItem.Dispose(); _printMenuItem = null; }
            if (_quickTipsMenuItem != null) { _quickTipsMenuItem.Dispose(); _quickTipsMenuItem = null; }
            if (_quitDYMOMenuItem != null) { _quitDYMOMenuItem.Dispose(); _quitDYMOMenuItem = null; }
            if (_redoMenuItem != null) { _redoMenuItem.Dispose(); _redoMenuItem = null; }
            if (_registerMenuItem != null) { _registerMenuItem.Dispose(); _registerMenuItem = null; }
            if (_rulersGuidesMenuItem != null) { _rulersGuidesMenuItem.Dispose(); _rulersGuidesMenuItem = null; }
            if (_saveAsMenuItem != null) { _saveAsMenuItem.Dispose(); _saveAsMenuItem = null; }
            if (_saveMenuItem != null) { _saveMenuItem.Dispose(); _saveMenuItem = null; }
            if (_selectAllItem != null) { _selectAllItem.Dispose(); _selectAllItem = null; }
            if (_selectMenuItem != null) { _selectMenuItem.Dispose(); _selectMenuItem = null; }
            if (_selectObjectMenu != null) { _selectObjectMenu.Dispose(); _selectObjectMenu = null; }
            if (_sendBackwardMenuItem != null) { _sendBackwardMenuItem.Dispose(); _sendBackwardMenuItem = null; }
            if (_sendToBackMenuItem != null) { _sendToBackMenuItem.Dispose(); _sendToBackMenuItem = null; }
            if (_servicesMenuItem != null) { _servicesMenuItem.Dispose(); _servicesMenuItem = null; }
            if (_showAllMenuItem != null) { _showAllMenuItem.Dispose(); _showAllMenuItem = null; }
            if (_showGuidesMenuItem != null) { _showGuidesMenuItem.Dispose(); _showGuidesMenuItem = null; }
            if (_showRulersMenuItem != null) { _showRulersMenuItem.Dispose(); _showRulersMenuItem = null; }
            if (_undoMenuItem != null) { _undoMenuItem.Dispose(); _undoMenuItem = null; }
            if (_unitOfMeasureMenuItem != null) { _unitOfMeasureMenuItem.Dispose(); _unitOfMeasureMenuItem = null; }
            if (_userGuidesMenu != null) { _userGuidesMenu.Dispose(); _userGuidesMenu = null; }
            if (_userGuidesMenuItem != null) { _userGuidesMenuItem.Dispose(); _userGuidesMenuItem = null; }
            if (_viewMenu != null) { _viewMenu.Dispose(); _viewMenu = null; }
            if (_viewMenuItem != null) { _viewMenuItem.Dispose(); _viewMenuItem = null; }
            if (_zoom100MenuItem != null) { _zoom100MenuItem.Dispose(); _zoom100MenuItem = null; }
            if (_zoomFitMenuItem != null) { _zoomFitMenuItem.Dispose(); _zoomFitMenuItem = null; }
            if (_zoomInMenuItem != null) { _zoomInMenuItem.Dispose(); _zoomInMenuItem = null; }
            if (_zoomOutMenuItem != null) { _zoomOutMenuItem.Dispose(); _zoomOutMenuItem = null; }
            if (_importDataMenuItem != null) { _importDataMenuItem.Dispose(); _importDataMenuItem = null; }
            if (_manageContactsMenuItem != null) { _manageContactsMenuItem.Dispose(); _manageContactsMenuItem = null; }
        }

        #endregion
    }
}
