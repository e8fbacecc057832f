/*
 * Runs the preferences window's content: a column of category buttons on one side and a swappable
 * detail area on the other. Each button fires a command on SettingsWindowViewModel, and a one-way
 * binding from SelectedViewModel to the embedded ViewSwapController shows the controller paired
 * with the chosen category view model. That pairing is built once MainViewSwap is known, which can
 * happen in AddChildViewController or in InitializeBindings, whichever runs with it set. A strong
 * subscription to MainWindowDialogRequested hands each incoming TaskCompletionSource to the view
 * model.
 */
using System;
using System.Linq;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.Shared;
using DYMO.DCDesktop.Resources.Localization;
using AppKit;
using Foundation;
using DYMO.DCDesktop.ViewModels;
using DYMO.CrossPlatform.Services;
using Plugin.Settings.Abstractions;
using System.Threading.Tasks;

namespace DYMO.DCDesktop.Mac.ViewControllers {
  /// <summary>
  /// Controller for the settings view. It owns the command bindings, the category-to-controller
  /// swap delegate and the localized button titles.
  /// </summary>
  [Register ("SettingsViewController")]
  public class SettingsViewController : BaseVMViewController<SettingsWindowViewModel> {
    /// <summary>
    /// Backing field for MainViewSwap. It stays null until a ViewSwapController child is added, and
    /// InitializeViewSwapBindings does nothing while it is null.
    /// </summary>
    private ViewSwapController _mainViewSwap;

    public SettingsViewController (ObjCRuntime.NativeHandle handle) : base (handle)
    {
      Initialize();
    }
    
    [Export ("initWithCoder:")]
    public SettingsViewController (NSCoder coder) : base (coder)
    {
      Initialize();
    }
    
    /// <summary>
    /// Loads the "SettingsView" nib from the main bundle. Every constructor path calls Initialize,
    /// so the dialog subscription exists whichever way the controller is created.
    /// </summary>
    public SettingsViewController () : base ("SettingsView", NSBundle.MainBundle)
    {
      Initialize();
    }
    
    /// <summary>
    /// Initialize this instance.
    /// </summary>
    private void Initialize()
    {
		// The handler is OnDialogRequested. Every published request replaces
		// ViewModel.CompletionSource with the new TaskCompletionSource.
		EventService.GetEvent<MainWindowDialogRequested>().Subscribe(
			OnDialogRequested, 
			CrossPlatform.Services.ServiceImplementations.EventService.EDYMOEventType.Strong);
	}

    public override void ViewDidLoad() {
      base.ViewDidLoad();
    }

    /// <summary>
    /// Catches the embedded swap controller as it is attached and stores it through the
    /// MainViewSwap setter. The setter also builds the swap bindings, so they exist even if the
    /// child arrives after InitializeBindings has run.
    /// </summary>
    public override void AddChildViewController(NSViewController childViewController) {
      base.AddChildViewController(childViewController);
      if(childViewController is ViewSwapController) {
        MainViewSwap = (ViewSwapController) childViewController;
      }
    }

    /// <summary>
    /// Command bindings come first, then the swap bindings, then the localized strings. SetStrings
    /// assigns titles to the same outlets that the command bindings use.
    /// </summary>
    protected override void InitializeBindings() {
      InitializeCommandBindings();
      InitializeViewSwapBindings();
      SetStrings();
    }

    /// <summary>
    /// Setting this property immediately calls InitializeViewSwapBindings. Assigning null leaves
    /// the existing delegate and bindings untouched, because that method skips everything when the
    /// value is null.
    /// </summary>
    protected ViewSwapController MainViewSwap {
      get {
        return _mainViewSwap;
      }
      set {
        _mainViewSwap = value;
        InitializeViewSwapBindings();
      }
    }
    
    /// <summary>
    /// Wires each category button to the command of the same topic, plus Done and Save. Done runs
    /// CancelCommand. Each cast throws InvalidCastException if an outlet does not implement the
    /// interface named in its cast.
    /// </summary>
    protected void InitializeCommandBindings() {
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) PrinterSettingsButton)
                    .Execute(ViewModel.PrinterSettingsCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) RulersAndGuidesButton)
                    .Execute(ViewModel.RulersAndGuidesCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) LockLabelButton)
                    .Execute(ViewModel.LockLabelCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) UnitsOfMeasureButton)
                    .Execute(ViewModel.UnitsOfMeasureCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) LanguageButton)
                    .Execute(ViewModel.LanguageCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) DisplayButton)
                    .Execute(ViewModel.DisplayCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) RestoreFactoryButton)
                    .Execute(ViewModel.RestoreCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) DataAnalyticsButton)
                    .Execute(ViewModel.DataAnalyticsCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiated) CheckForUpdateButton)
                    .Execute(ViewModel.CheckForUpdatesCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiatedWithEnabling) DoneButton)
                    .Execute(ViewModel.CancelCommand)
                    .Bind());
      Bindings.Add(CommandBinding.Create()
                    .When((ICommandInitiatedWithEnabling) SaveButton)
                    .Execute(ViewModel.SaveCommand)
                    .Bind());
    }
    
    /// <summary>
    /// Builds a ViewSwapDelegate that pairs each settings view model type with the controller
    /// returned by GetVC. The delegate is built only when the swap controller has none, so a
    /// delegate that already exists is kept. The selection binding is then added on every call
    /// where MainViewSwap is set.
    /// </summary>
    protected void InitializeViewSwapBindings() {
      if(MainViewSwap != null) {
        if(MainViewSwap.ViewSwapDelegate == null) {
          var swapDelegate = new ViewSwapDelegate();
          // The same SettingsCategories list is handed to every AddPair call and is also searched
          // in InitSwapDelegate to find each controller's view model.
          var coll = ViewModel.SettingsCategories;
          
          InitSwapDelegate<PrinterSettingsViewModel>(coll, swapDelegate, 
              GetVC("PrinterSettings", "PrinterSettingsRegion"));
          InitSwapDelegate<RulersAndGuidesViewModel>(coll, swapDelegate,
              GetVC("RulersAndGuides", "RulersAndGuidesRegion"));
          InitSwapDelegate<LockLabelLayoutViewModel>(coll, swapDelegate,
              GetVC("LockLabelLayout", "LockLabelLayoutRegion"));
          InitSwapDelegate<UnitsOfMeasureViewModel>(coll, swapDelegate,
              GetVC("UnitsOfMeasure", "UnitsOfMeasureRegion"));
          InitSwapDelegate<LanguageViewModel>(coll, swapDelegate,
              GetVC("Language", "LanguageRegion"));
          InitSwapDelegate<DisplayViewModel>(coll, swapDelegate,
              GetVC("Display", "DisplayRegion"));
          InitSwapDelegate<RestoreFactorySettingsViewModel>(coll, swapDelegate,
              GetVC("RestoreFactorySettings", "RestoreFactorySettingsRegion"));
          InitSwapDelegate<DataAnalyticsViewModel>(coll, swapDelegate,
              GetVC("DataAnalytics", "DataAnalyticsRegion"));
          InitSwapDelegate<CheckForUpdatesViewModel>(coll, swapDelegate,
              GetVC("CheckForUpdates", "CheckForUpdatesRegion"));
          
          // The delegate is assigned only after all nine pairs are added, so the converter below
          // starts with a complete mapping.
          MainViewSwap.ViewSwapDelegate = swapDelegate;
          
          // Only the printer settings button is put in the On state when the delegate is first
          // built.
          PrinterSettingsButton.State = NSCellStateValue.On;
        }
        
        // Maps the view model's SelectedViewModel to a controller through the delegate's pairs and
        // pushes it into CurrentViewController, so changing the selection swaps the visible detail
        // view. The binding is one way, so swapping the view never writes back to the view model.
        Bindings.Add(Binding<NSViewController>.Create()
                      .FromSource(ViewModel, "SelectedViewModel")
                      .ToDestination(MainViewSwap, "CurrentViewController")
                      .WithConverter(new ViewSwapConverter(MainViewSwap.ViewSwapDelegate))
                      .OneWay()
                      .Bind() );
      }
    }

    /// <summary>
    /// Clearing the delegate makes the null check in InitializeViewSwapBindings true again, so a
    /// later call builds a fresh delegate and pairs.
    /// </summary>
    public override void ViewWillDisappear () {
      base.ViewWillDisappear ();
      
      MainViewSwap.ViewSwapDelegate = null;
    }

    /// <summary>
    /// Registers the type-to-controller pair. If the controller is a
    /// BaseVMNoNewViewController&lt;T&gt;, it also hands that controller the existing category view
    /// model of type T instead of letting it create one.
    /// </summary>
    private void InitSwapDelegate<T>(System.Collections.Generic.IList<BasePropertyNotify> coll, ViewSwapDelegate swapDelegate, 
        NSViewController controller) 
      where T : BaseViewModel 
    {
      swapDelegate.AddPair<T>(coll, controller);
      
      // Views are never created here - fill them with data
      var vmController = controller as BaseVMNoNewViewController<T>;
      if(vmController != null) {
        // The match uses exact type equality, so a subclass of T does not match. If no category
        // has type T, FirstOrDefault yields null and the controller's ViewModel is set to null.
        // The cast goes through object because the list holds BasePropertyNotify.
        T viewModel = (T)(object) ViewModel.SettingsCategories.Where(m => m.GetType() == typeof(T)).FirstOrDefault();
        vmController.ViewModel = viewModel;
      }
    }

		protected TaskCompletionSource<bool> TaskCompletionSource { get; set; }

		/// <summary>
		/// Passes the dialog's completion source to the view model so that the view model can
		/// complete it.
		/// </summary>
		private void OnDialogRequested(TaskCompletionSource<bool> obj)
		{
			ViewModel.CompletionSource = obj;
		}

		/// <summary>
		/// List buttons get their captions through Title, while the two DYMOButtons use Text. The
		/// Done button shows the Cancel caption with the secondary style, which matches its binding
		/// to CancelCommand.
		/// </summary>
		private void SetStrings()
    {
      PrinterSettingsButton.Title = PreferencesLoc.PrinterSettings;
      LanguageButton.Title = PreferencesLoc.Language;
      UnitsOfMeasureButton.Title = PreferencesLoc.UnitsOfMeasure;
      RestoreFactoryButton.Title = PreferencesLoc.Restore;
      RulersAndGuidesButton.Title = PreferencesLoc.RulersAndGuides;
      LockLabelButton.Title = PreferencesLoc.LockLabelLayout;
      DataAnalyticsButton.Title = PreferencesLoc.ImproveProducts;
      DisplayButton.Title = PreferencesLoc.Display;
      CheckForUpdateButton.Title = PreferencesLoc.CheckForUpdatesTitle;

      SaveButton.Text = PreferencesLoc.Save;
      DoneButton.Text = PreferencesLoc.Cancel;
      DoneButton.Style = DYMOButton.EDYMOButtonStyle.Secondary;
    }

    [Outlet]
    private CenteringClipView _centeringClipView { get; set; }

    [Outlet]
    private NSButton _DoneButton { get; set; }

    [Outlet]
    private DYMOListButton DataAnalyticsButton { get; set; }

    [Outlet]
    private DYMOListButton DisplayButton { get; set; }

    [Outlet]
    private DYMOButton DoneButton { get; set; }

    [Outlet]
    private DYMOListButton LanguageButton { get; set; }

    [Outlet]
    private DYMOListButton LockLabelButton { get; set; }

    [Outlet]
    private DYMOListButton PrinterSettingsButton { get; set; }

    [Outlet]
    private DYMOListButton RestoreFactoryButton { get; set; }

    [Outlet]
    private DYMOListButton RulersAndGuidesButton { get; set; }

    [Outlet]
    private DYMOButton SaveButton { get; set; }

    [Outlet]
    private DYMOListButton UnitsOfMeasureButton { get; set; }

    [Outlet]
    private DYMOListButton CheckForUpdateButton { get; set; }

    /// <summary>
    /// Disposes each outlet that is still set and nulls it. A second call finds every outlet null
    /// and does nothing.
    /// </summary>
    private void ReleaseDesignerOutlets() {
      if(_centeringClipView != null) {
        _centeringClipView.Dispose();
        _centeringClipView = null;
      }
      if(_DoneButton != null) {
        _DoneButton.Dispose();
        _DoneButton = null;
      }
      if(DataAnalyticsButton != null) {
        DataAnalyticsButton.Dispose();
        DataAnalyticsButton = null;
      }
      if(DoneButton != null) {
        DoneButton.Dispose();
        DoneButton = null;
      }
      if(LanguageButton != null) {
        LanguageButton.Dispose();
        LanguageButton = null;
      }
      if(LockLabelButton != null) {
        LockLabelButton.Dispose();
        LockLabelButton = null;
      }
      if(PrinterSettingsButton != null) {
        PrinterSettingsButton.Dispose();
        PrinterSettingsButton = null;
      }
      if(RestoreFactoryButton != null) {
        RestoreFactoryButton.Dispose();
        RestoreFactoryButton = null;
      }
      if(RulersAndGuidesButton != null) {
        RulersAndGuidesButton.Dispose();
        RulersAndGuidesButton = null;
      }
      if(SaveButton != null) {
        SaveButton.Dispose();
        SaveButton = null;
      }
      if(UnitsOfMeasureButton != null) {
        UnitsOfMeasureButton.Dispose();
        UnitsOfMeasureButton = null;
      }
      if(DisplayButton != null) {
        DisplayButton.Dispose();
        DisplayButton = null;
      }
      if(CheckForUpdateButton != null) {
        CheckForUpdateButton.Dispose();
        CheckForUpdateButton = null;
      }
    }
  }
}
