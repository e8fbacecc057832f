/*
 * Acts as the main window's controller: it styles the toolbar, binds its buttons and notification
 * strip to the window view model, and swaps the central region between child view controllers
 * according to the view model's ActiveViewModel. It also answers events from the shared event
 * service: it opens one modal dialog at a time behind a dimming lightbox, toggles the View Data
 * button when the data table changes, and draws help bubbles. A help bubble is framed by four
 * background views that tile the window around the target control, and a click on any of them
 * publishes a click-away event. The view-swap wiring runs from both AddChildViewController and
 * InitializeBindings, and a guard makes sure it is set up only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using DYMO.Application.AllPlatforms.Enums;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.DCDesktop.Events;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.Helpers;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers;
using DYMO.DCDesktop.Mac.ViewControllers.ImportDataViewControllers;
using DYMO.DCDesktop.Mac.ViewModels;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using EFontStyle = DYMO.Application.Mac.Styles.EFontStyle;
using DYMO.LabelAPI.Utils;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
	[Register("MainViewController")]
	public class MainViewController : BaseVMViewController<MacMainWindowViewModel>
	{
		#region Fields

		/// <summary>
		/// Token handed to HelpService.ShouldShowHint to decide whether the USPS notice bubble may
		/// be shown; it is created in Initialize.
		/// </summary>
		private HintToken _uspsNoticeHintToken;
		
		/// <summary>
		/// Created by InitializeViewSwapBindings and later the destination of the LabelDesignVM
		/// binding, so it is null until the view swap controller has been wired.
		/// </summary>
		private LabelDesignViewController _labelDesignVC;

		#endregion

		#region Protected Properties

		/// <summary>
		/// Each service property resolves its service from the ServiceLocator on first use and
		/// caches it, so later reads reuse the same instance.
		/// </summary>
		private IHelpService _helpService;
		protected IHelpService HelpService
		{
			get
			{
				if (_helpService == null)
				{
					_helpService = ServiceLocator.Instance.CreateServiceFromInterface<IHelpService>().Value;
				}

				return _helpService;
			}
		}

		private IDesktopUserInteractionService _interactionService;
		protected IDesktopUserInteractionService InteractionService
		{
			get
			{
				if (_interactionService == null)
				{
					_interactionService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
				}

				return _interactionService;
			}
		}

		private IDataService _dataService;
		protected IDataService DataService
		{
			get
			{
				if (_dataService == null)
				{
					_dataService = ServiceLocator.Instance.CreateServiceFromInterface<IDataService>().Value;
				}

				return _dataService;
			}
		}
		#endregion
		
		#region Constructors

		/// <summary>
		/// Each of the three constructors ends in Initialize, so the help bubble subscriptions
		/// exist however the controller is created.
		/// </summary>
		public MainViewController(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public MainViewController(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		public MainViewController() : base("MainView", NSBundle.MainBundle)
		{
			Initialize();
		}

		/// <summary>
		/// Performs event subscriptions
		/// </summary>
		void Initialize()
		{
			// The hint name is the key the help service uses for this notice.
			_uspsNoticeHintToken = new HintToken
			{
				Name = "USPSNoticeHint"
			};

			EventService.GetEvent<MacHelpBubbleEvent>().Subscribe(OnMacHelpBubble);
			EventService.GetEvent<MacHelpBubbleClosedEvent>().Subscribe(OnMacHelpBubbleClosed);
		}

		#endregion

		#region View Life Cycle
		/// <summary>
		/// Bindings for the swapped child controllers, kept apart from the base class Bindings
		/// collection.
		/// </summary>
		private EnumerableCollection<IDisposable> _persistentBindings = new EnumerableCollection<IDisposable>();
		/// <summary>
		/// Every view currently on screen for a help bubble (four backgrounds plus the bubble);
		/// CloseHelpViews removes them and empties the list.
		/// </summary>
		private List<NSView> _helpBackgroundViews = new List<NSView>();

		public override async void ViewDidLoad()
		{
			// The design region is made active before anything else, and both listener sets are
			// attached before base.ViewDidLoad and the awaited file check, so dialog requests
			// raised during that work are already forwarded.
			ViewModel.ActiveViewModel = ViewModel.LabelDesignVM;
			
			ListenForVMEvents();
			ListenForDialogEvents();
			
			base.ViewDidLoad();
			
			// The update check only starts after the invalid-file handling has finished, because
			// this method is async and awaits it first.
			await ViewModel.HandleInvalidFile();
			ViewModel.CheckForUpdatesCommand.Execute(true);
		}

		protected void ListenForVMEvents()
		{
			// Rebroadcasts view model dialog requests as MainWindowDialogRequested events; the
			// handler is an anonymous lambda, so it cannot be detached later.
			ViewModel.DialogRequested += (sender, args) =>
			{
				EventService.GetEvent<MainWindowDialogRequested>().Publish(args);
			};
		}

		#endregion
		
		#region View Swapping

		public override void AddChildViewController(NSViewController childViewController)
		{
			base.AddChildViewController(childViewController);
			// When a ViewSwapController is embedded as a child, the controller keeps it and wires
			// the swapped regions right away; the delegate-null guard in
			// InitializeViewSwapBindings stops a second run from InitializeBindings.
			if (childViewController is ViewSwapController)
			{
				MainViewSwap = (ViewSwapController)childViewController;
				InitializeViewSwapBindings();
			}
		}

		protected void ListenForDialogEvents()
		{
			EventService.GetEvent<ShowDialogWindowEvent>().Subscribe(ShowDialog);
			EventService.GetEvent<CloseActiveDialogWindow>().Subscribe(CloseDialog);

			EventService.GetEvent<LightboxRequestedEvent>().Subscribe(OnLightboxRequested);
			EventService.GetEvent<LightboxCloseEvent>().Subscribe(OnLightboxClosed);

			EventService.GetEvent<DataTableChangedEvent>().Subscribe(OnDataMappingAddded);
		}
		
		private void ShowDialog(ShowDialogWindowPacket packet)
		{
			// Only one modal dialog may be open at a time; a second request calls the packet's
			// abort callback and is logged instead of being shown.
			if (DialogController != null)
			{
				packet.OnAbortShowDialog?.Invoke();
				
				DYMOLog.Info("ShowDialog() was aborted because there is another modal dialog already present");
				return;
			}
			
			// The dialog's own window is created first, because its frame supplies the default
			// size when no suggested size is given.
			DialogController = new ModalWindowController(packet.ViewModel.GetViewController());
			_lightbox.Hidden = false;
			// The main window is locked in place while the dialog is up; CloseDialog unlocks it.
			View.Window.IsMovable = false;
			
			NFloat width, height;

			if (packet.SuggestedSize != null)
			{
				width = (NFloat)packet.SuggestedSize.Width;
				height = (NFloat)packet.SuggestedSize.Height;
			}
			else
			{
				width = DialogController.Window.Frame.Width;
				height = DialogController.Window.Frame.Height;
			}

			NFloat x, y;

			if (packet.StartingLocation != null)
			{
				x = (NFloat)packet.StartingLocation.X;
				y = (NFloat)packet.StartingLocation.Y;
			}
			else
			{
				// With no starting location the dialog is centred on the main window. For example,
				// a main frame of (100, 200, 1200, 800) and a 400×300 dialog give x = 100 + 600 −
				// 200 = 500 and y = 200 + 400 − 150 = 450.
				x = View.Window.Frame.Left + (View.Window.Frame.Width/2 - width/2);
				y = View.Window.Frame.Top + (View.Window.Frame.Height/2 - height/2);
			}
			
			DialogController.Window.SetFrame(new CoreGraphics.CGRect(x, y, width, height), true);
			
			DialogController.Show();
		}

		private ModalWindowController DialogController { get; set; }
		/// <summary>
		/// The bool argument is ignored. A call with no open dialog does nothing, so repeated close
		/// requests are harmless.
		/// </summary>
		private void CloseDialog(bool bIgnore)
		{
			if (DialogController == null)
			{
				return;
			}
			
			_lightbox.Hidden = true;
			View.Window.IsMovable = true;
			
			DialogController.Dismiss();
			// Clearing the reference is what lets the next ShowDialog go ahead instead of
			// aborting.
			DialogController = null;
		}
		
		private void OnLightboxRequested(LightBoxRequest req)
		{
			_lightbox.Hidden = false;
			
			// The lightbox is shown for every request, but only content that is a BaseViewModel is
			// opened as a dialog window.
			if (req.Content is BaseViewModel vm)
			{
				InteractionService.ShowDialogWindow(vm);
			}
		}

		private void OnLightboxClosed(object obj)
		{
			_lightbox.Hidden = true;
			InteractionService.CloseActiveWindow();
		}
		
		/// <summary>
		/// The event's table argument is not used; visibility is taken from
		/// DataService.CurrentDataTable. The button is shown only when that table has at least one
		/// column and did not come from the address book.
		/// </summary>
		private void OnDataMappingAddded(DataTable dataTable)
		{
			if ((DataService.CurrentDataTable != null) && (DataService.CurrentDataTable.Columns.Count > 0))
			{
				_viewDataButton.Hidden = DataService.CurrentDataTable.IsFromAddressBook;
			}
			else
			{
				_viewDataButton.Hidden = true;
			}
		}
		
		#endregion
		
		#region Bindings
		/// <summary>
		/// Property bindings come first, then command bindings, then the view-swap wiring, which
		/// does nothing if the swap controller is missing or was already wired.
		/// </summary>
		protected override void InitializeBindings()
		{
			InitializePropertyBindings();

			InitializeCommandBindings();

			InitializeViewSwapBindings();
		}

		#endregion
		
		#region Property changes
		protected override void SetControlProperties()
		{
			// Each toolbar button gets a localized caption (also its tooltip), the text-button
			// font and an image name.
			base.SetControlProperties();

			// New label button
			_newButton.StringValue = MainWindowLoc.New;
			_newButton.ToolTip = MainWindowLoc.New;
			_newButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);
			_newButton.ButtonImageName = "new-20";

			// Open label button
			_openButton.StringValue = MainWindowLoc.Open;
			_openButton.ToolTip = MainWindowLoc.Open;
			_openButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);
			_openButton.ButtonImageName = "folder-20";

			// Save label button
			_saveButton.StringValue = MainWindowLoc.Save;
			_saveButton.ToolTip = MainWindowLoc.Save;
			_saveButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);
			_saveButton.ButtonImageName = "save";
			_saveButton.HideHighlite = true;

			// Undo label button
			_undoButton.StringValue = MainWindowLoc.Undo;
			_undoButton.ToolTip = MainWindowLoc.Undo;
			_undoButton.ButtonImageName = "undo-20";
			_undoButton.HideHighlite = true;
			_undoButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);

			// Redo label button
			_redoButton.StringValue = MainWindowLoc.Redo;
			_redoButton.ToolTip = MainWindowLoc.Redo;
			_redoButton.ButtonImageName = "redo-20";
			_redoButton.HideHighlite = true;
			_redoButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);

			// Buy Labels button
			_shopButton.StringValue = MainWindowLoc.BuyLabels;
			_shopButton.ToolTip = MainWindowLoc.BuyLabels;
			_shopButton.ButtonImageName = "labels-20";
			_shopButton.HideHighlite = true;
			_shopButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);

			// Import Data button
			_importDataButton.StringValue = MainWindowLoc.ImportData;
			_importDataButton.ToolTip = MainWindowLoc.ImportData;
			_importDataButton.ButtonImageName = "import-20";
			_importDataButton.HideHighlite = true;
			_importDataButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);

			// View Data Button
			_viewDataButton.StringValue = MainWindowLoc.ViewData;
			_viewDataButton.ToolTip = MainWindowLoc.ViewData;
			_viewDataButton.ButtonImageName = "view-data-20";
			_viewDataButton.HideHighlite = true;
			_viewDataButton.Font = UIFonts.UIFont(EFontStyle.TextButtonStyle);
			// View Data starts hidden; OnDataMappingAddded shows it once a usable data table
			// exists.
			_viewDataButton.Hidden = true;
			
			// Top Panel
			_topPanelView.WantsLayer = true;
			_topPanelView.Layer.BackgroundColor = UIColors.UIMain.CGColor;

			// Lightbox
			_lightbox.Hidden = true;
			_lightbox.FillColor = NSColor.FromCalibratedRgba(64, 64, 64, 128);

			// Notification View
			_notificationView.WantsLayer = true;
			_notificationView.Layer.CornerRadius = 5;
			_notificationTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, UIColors.Transparent, UIColors.UIMain);
		}

		protected void InitializePropertyBindings()
		{
			// Each highlight binding passes ActiveViewModel through a converter built from that
			// button's own view model, so the button's HideHighlite follows whether that view
			// model is the active one.
			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "ActiveViewModel")
				.ToDestination(_newButton, "HideHighlite").WithConverter(CreateButtonConverter(ViewModel.CreateNewLabelViewModel)).OneWay().Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "ActiveViewModel")
				.ToDestination(_openButton, "HideHighlite").WithConverter(CreateButtonConverter(ViewModel.OpenFileViewModel)).OneWay().Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "ActiveViewModel")
				.ToDestination(_importDataButton, "HideHighlite").WithConverter(CreateButtonConverter(ViewModel.ImportDataViewModel)).OneWay().Bind());

			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "ActiveViewModel")
				.ToDestination(_viewDataButton, "HideHighlite").WithConverter(CreateButtonConverter(ViewModel.ViewDataViewModel)).OneWay().Bind());

			Bindings.Add(Binding<LabelDesignRegionViewModel>.Create()
				.FromSource(ViewModel, "LabelDesignVM")
				.ToDestination(_labelDesignVC, "ViewModel").OneWay().Bind());

			// The converter inverts ShowNotification, so the notification view is hidden whenever
			// no notification is to be shown.
			Bindings.Add(Binding<bool>.Create()
				.FromSource(ViewModel, "ShowNotification")
				.ToDestination(_notificationView, "Hidden").WithConverter(new InverseBoolConverter())
				.OneWay().Bind());

			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, "NotificationMessage")
				.ToDestination(_notificationTextField, "StringValue").OneWay().Bind());

			Bindings.Add(CommandBinding.Create()
				.WhenButtonPressed(_notificationCloseButton)
				.Execute(ViewModel.CancelNotificationCommand).Bind());
		}

		/// <summary>
		/// Will be fired after the view has been displayed using a NSWindowController
		/// Do anything after the window has finished displaying
		/// </summary>
		public override void ViewDidAppear()
		{
			// The title binding is made here, not with the other bindings, because View.Window is
			// only set once the view is in a window. Every call adds a further binding to
			// Bindings.
			Bindings.Add(Binding<string>.Create()
				.FromSource(ViewModel, "CurrentLabelTitle")
				.ToDestination(View.Window, "Title").OneWay().Bind());
		}

		#endregion
		
		#region Converters
		/// <summary>
		/// The getter uses the given view model's IsNotSameAs and the setter its
		/// ReverseConvertBack, both from BaseViewModel.
		/// </summary>
		private ValueConverter<bool> CreateButtonConverter(BaseViewModel vm)
		{
			return new ValueConverter<bool>()
			{
				PropertyGetConverter = vm.IsNotSameAs,
				PropertySetConverter = vm.ReverseConvertBack
			};
		}
		#endregion
		
		#region Command Bindings
		protected void InitializeCommandBindings()
		{
			// Set up command bindings for the toolbar buttons
			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_newButton)
				.Execute(ViewModel.NewCommand).Bind());

			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_openButton)
				.Execute(ViewModel.OpenCommand).Bind());

			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_saveButton)
				.Execute(ViewModel.SaveCommand).Bind());

			// Undo and redo use the application-wide commands instead of the window view model's
			// commands.
			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_undoButton)
				.Execute(DYMO.DCDesktop.Commands.ApplicationCommands.Instance.UndoCommand).Bind());

			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_redoButton)
				.Execute(DYMO.DCDesktop.Commands.ApplicationCommands.Instance.RedoCommand).Bind());

			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_shopButton)
				.Execute(ViewModel.BuyLabelsCommand).Bind());

			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_importDataButton)
				.Execute(ViewModel.ImportDataCommand).Bind());
			Bindings.Add(CommandBinding.Create()
				.When((ICommandInitiatedWithEnabling)_viewDataButton)
				.Execute(ViewModel.ViewDataCommand).Bind());
		}
		#endregion
		
		#region View Swap Bindings

		protected void InitializeViewSwapBindings()
		{
			// Runs at most once: it needs the swap controller, and it fills ViewSwapDelegate,
			// which then blocks any later call.
			if (MainViewSwap != null && MainViewSwap.ViewSwapDelegate == null)
			{
				// Set the ViewSwapController's delegate
				ViewSwapDelegate viewSwapDelegate = new ViewSwapDelegate();

				// LabelDesign
				_labelDesignVC = GetVC("LabelDesign", "LabelDesignRegion") as LabelDesignViewController;
				// The design controller gets its view model directly here; its later updates come
				// from the LabelDesignVM binding in InitializePropertyBindings instead of a
				// persistent binding.
				_labelDesignVC.ViewModel = ViewModel.LabelDesignVM;

				// Each AddPair links a view model property name to the child controller that shows
				// it; the converter below looks them up when ActiveViewModel changes.
				viewSwapDelegate.AddPair(ViewModel, "LabelDesignVM", _labelDesignVC);

				// Open
				var openLabelViewController = GetVC("OpenLabel", "OpenLabelRegion") as OpenLabelViewController;

				viewSwapDelegate.AddPair(ViewModel, "OpenFileViewModel", openLabelViewController);

				_persistentBindings.Add(Binding<OpenFileViewModel>.Create()
										.FromSource(ViewModel, "OpenFileViewModel")
										.ToDestination(openLabelViewController, "ViewModel").OneWay().Bind());

				// Import
				var importDataVC = GetVC("ImportData", "ImportDataRegion") as ImportDataViewController;

				viewSwapDelegate.AddPair(ViewModel, "ImportDataViewModel", importDataVC);

				_persistentBindings.Add(Binding<ImportDataViewModel>.Create()
					.FromSource(ViewModel, "ImportDataViewModel")
					.ToDestination(importDataVC, "ViewModel").OneWay().Bind());

				// View Data
				var viewDataVC = GetVC("ViewData", "ViewData") as ViewDataViewController;

				viewSwapDelegate.AddPair(ViewModel, "ViewDataViewModel", viewDataVC);

				_persistentBindings.Add(Binding<ViewDataViewModel>.Create()
					.FromSource(ViewModel, "ViewDataViewModel")
					.ToDestination(viewDataVC, "ViewModel").OneWay().Bind());
				
				// New Label
				var newLabelVC = GetVC("NewLabel", "NewLabelRegion") as NewLabelViewController;

				viewSwapDelegate.AddPair(ViewModel, "CreateNewLabelViewModel", newLabelVC);

				_persistentBindings.Add(Binding<CreateNewLabelViewModel>.Create()
					.FromSource(ViewModel, "CreateNewLabelViewModel")
					.ToDestination(newLabelVC, "ViewModel").OneWay().Bind());

				// Settings
				var settingsVC = GetVC("Settings", "SettingsRegion") as SettingsViewController;

				viewSwapDelegate.AddPair(ViewModel, "SettingsWindowViewModel", settingsVC);

				_persistentBindings.Add(Binding<SettingsWindowViewModel>.Create()
					.FromSource(ViewModel, "SettingsWindowViewModel")
					.ToDestination(settingsVC, "ViewModel").OneWay().Bind());

				// Set the delegate
				MainViewSwap.ViewSwapDelegate = viewSwapDelegate;

				// Rebind the ActiveViewModel
				_persistentBindings.Add(Binding<NSViewController>.Create()
					.FromSource(ViewModel, "ActiveViewModel")
					.ToDestination(MainViewSwap, "CurrentViewController")
					.WithConverter(new ViewSwapConverter(MainViewSwap.ViewSwapDelegate)).OneWay().Bind());
			}
		}

		protected ViewSwapController MainViewSwap { get; set; }
		
		#endregion
		
		#region Mac Help Bubbles
		
		private void OnMacHelpBubble(MacHelpBubbleInfo info)
		{
			// Any bubble already on screen is removed first, so at most one bubble exists at a
			// time; this also makes the window resizable again.
			CloseHelpViews();
			
			// This is the USPS Notice bubble, so use that code path
			if (info.Bundle == null && info.BubblePlacement == EBubblePlacement.USPSService)
			{
				HandleUSPSServiceNotice(info);
			}
			else
			{
				// put a rect around the associated view, and put a dark background around everything else.
				var pointInWindow = info.AssociatedView.ConvertPointToView(new CoreGraphics.CGPoint(), View);
				
				AddHelpBubbleSubviews(new CoreGraphics.CGRect(pointInWindow, info.AssociatedView.Bounds.Size), info);
				// Resizing is turned off while the bubble is up, because the background frames are
				// fixed and would no longer fit a resized window; CloseHelpViews turns it back on.
				View.Window.StyleMask &= ~NSWindowStyle.Resizable;
			}
		}

		private void OnMacHelpBubbleClosed(object obj)
		{
			CloseHelpViews();
		}
		
		/// <summary>
		/// The four backgrounds tile the view around the cutout, using CGRect Top = Y and Bottom =
		/// Y + Height. With a 1000×700 view and cutout (300, 300, 80, 30), above is (300, 330, 80,
		/// 370), left (0, 0, 300, 700), right (380, 0, 620, 700) and below (300, 0, 80, 300).
		/// </summary>
		private void AddHelpBubbleSubviews(CoreGraphics.CGRect rect, MacHelpBubbleInfo info)
		{
			// Left, Bottom, width, height
			// Draw Above rect
			var aboveRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(rect.Left, rect.Bottom, rect.Width, View.Bounds.Height - rect.Bottom));
			View.AddSubview(aboveRect);

			// Draw Left rect
			var leftRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(0, 0, rect.Left, View.Bounds.Height));
			View.AddSubview(leftRect);

			// Draw Right rect
			var rightRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(rect.Right, 0, View.Bounds.Width - rect.Right, View.Bounds.Height));
			View.AddSubview(rightRect);

			// Draw Below rect
			var belowRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(rect.Left, 0, rect.Width, rect.Top));
			View.AddSubview(belowRect);

			var helpBubble = new HelpBubbleView(GetRectForBubble(rect, info));
			helpBubble.SetInfo(info);
			
			// The bubble is added after its backgrounds so it sits on top of them and takes its
			// own clicks.
			View.AddSubview(helpBubble);
			
			_helpBackgroundViews.Add(aboveRect);
			_helpBackgroundViews.Add(leftRect);
			_helpBackgroundViews.Add(belowRect);
			_helpBackgroundViews.Add(rightRect);
			_helpBackgroundViews.Add(helpBubble);
		}

		/// <summary>
		/// Every placement gives a 440×242 bubble. For a cutout of (300, 300, 80, 30), Up gives
		/// origin (120, 330), Down gives (120, 58), Right gives (300, 58) and Left gives (380,
		/// 214). Any other placement gives an empty rectangle.
		/// </summary>
		private CoreGraphics.CGRect GetRectForBubble(CoreGraphics.CGRect cutoutRect, MacHelpBubbleInfo info)
		{
			CoreGraphics.CGRect rect;
			
			switch (info.BubblePlacement)
			{
				case EBubblePlacement.Up:
					rect = new CoreGraphics.CGRect(cutoutRect.GetMidX() - 220, cutoutRect.Bottom, 440, 242);
					break;
				case EBubblePlacement.Down:
					rect = new CoreGraphics.CGRect(cutoutRect.GetMidX() - 220, cutoutRect.Top - 242, 440, 242);
					break;
				case EBubblePlacement.Right:
					rect = new CoreGraphics.CGRect(cutoutRect.Left, cutoutRect.Top - 242, 440, 242);
					break;
				case EBubblePlacement.Left:
					rect = new CoreGraphics.CGRect(cutoutRect.Right, cutoutRect.GetMidY() - 101, 440, 242);
					break;
				case EBubblePlacement.USPSService:
					// The USPS bubble sits 50 points right of the cutout, and its origin is 350
					// points below the cutout's maximum Y.
					rect = new CoreGraphics.CGRect(cutoutRect.Right + 50, cutoutRect.GetMaxY() - 350, 440, 242);
					break;
				default:
					rect = new CoreGraphics.CGRect();
					break;
			}

			return rect;
		}
		
		private NSView GenerateHelpBackgroundView(CoreGraphics.CGRect rect, bool isUSPS = false)
		{
			var view = new HelpBubbleBackgroundView();
			view.WantsLayer = true;
			
			// USPS backgrounds get no colour so they stay invisible but still catch clicks; the
			// others use the lightbox fill colour.
			if (!isUSPS)
			{
				view.Layer.BackgroundColor = _lightbox.FillColor.CGColor;
			}
			view.Frame = rect;
			return view;
		}

		/// <summary>
		/// A transparent subview of the MainWindow that catches click events so we can watch for clicks away from the help bubble and remove the bubble if that happens.
		/// </summary>
		private class HelpBubbleBackgroundView : NSView
		{
			/// <summary>
			/// Claims every point it is asked about for itself, so its subviews are ignored and the
			/// click lands here rather than on the controls beneath.
			/// </summary>
			public override NSView HitTest(CoreGraphics.CGPoint aPoint)
			{
				return this;
			}

			public override void MouseDown(NSEvent theEvent)
			{
				// The event service is resolved from the ServiceLocator on each click, because
				// this nested view has no reference to the controller.
				var eventService = ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
				eventService.GetEvent<MacHelpBubbleClickAwayEvent>().Publish(this);
			}
		}
		
		private void CloseHelpViews()
		{
			foreach (var view in _helpBackgroundViews)
			{
				view.RemoveFromSuperview();
			}
			
			_helpBackgroundViews.Clear();
			// Resizing is re-enabled unconditionally, even when no bubble was showing.
			View.Window.StyleMask |= NSWindowStyle.Resizable;
		}

		/// <summary>
		/// Special exception for USPS Notice in an atypical spot -- invisible views around the associated view catch clicks away from the bubble.
		/// </summary>
		private void HandleUSPSServiceNotice(MacHelpBubbleInfo info)
		{
			// The hint token decides whether the notice may appear; when it may not, nothing is
			// drawn, but OnMacHelpBubble has already cleared any earlier bubble.
			if (!HelpService.ShouldShowHint(_uspsNoticeHintToken))
			{
				return;
			}
			
			// Builds the same cutout and tiling as AddHelpBubbleSubviews, except the bubble uses
			// the USPS notice content and the backgrounds are transparent.
			var pointInWindow = info.AssociatedView.ConvertPointToView(new CoreGraphics.CGPoint(), View);
			var cutoutRect = new CoreGraphics.CGRect(pointInWindow, info.AssociatedView.Bounds.Size);

			var helpBubble = new HelpBubbleView(GetRectForBubble(cutoutRect, info));
			helpBubble.SetUSPSServiceNoticeInfo(info);

			// No fillColor since we want the view to be invisible
			var aboveRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(cutoutRect.Left, cutoutRect.Bottom, cutoutRect.Width, View.Bounds.Height - cutoutRect.Bottom), true);
			View.AddSubview(aboveRect);

			// Draw Left rect
			var leftRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(0, 0, cutoutRect.Left, View.Bounds.Height), true);
			View.AddSubview(leftRect);

			// Draw Right rect
			var rightRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(cutoutRect.Right, 0, View.Bounds.Width - cutoutRect.Right, View.Bounds.Height), true);
			View.AddSubview(rightRect);

			// Draw Below rect
			var belowRect = GenerateHelpBackgroundView(new CoreGraphics.CGRect(cutoutRect.Left, 0, cutoutRect.Width, cutoutRect.Top), true);
			View.AddSubview(belowRect);

			// Added last so it stays above the invisible catchers and can receive its own clicks.
			View.AddSubview(helpBubble);
			
			_helpBackgroundViews.Add(aboveRect);
			_helpBackgroundViews.Add(leftRect);
			_helpBackgroundViews.Add(belowRect);
			_helpBackgroundViews.Add(rightRect);
			_helpBackgroundViews.Add(helpBubble);
			
			// Resizing is disabled only after a notice is actually shown, the same as for normal
			// bubbles.
			View.Window.StyleMask &= ~NSWindowStyle.Resizable;
		}
		
		#endregion

		#region Outlets

		/// <summary>
		/// Outlet properties are connected from the interface file when the view loads; the
		/// bindings and styling above assume they are already set.
		/// </summary>
		[Outlet]
		private TopPanelButtonControl _importDataButton { get; set; }

		[Outlet]
		private NSBox _lightbox { get; set; }

		[Outlet]
		private TopPanelButtonControl _newButton { get; set; }

		[Outlet]
		private NSButton _notificationCloseButton { get; set; }

		[Outlet]
		private NSTextField _notificationTextField { get; set; }

		[Outlet]
		private NSView _notificationView { get; set; }

		[Outlet]
		private TopPanelButtonControl _openButton { get; set; }

		[Outlet]
		private TopPanelButtonControl _redoButton { get; set; }

		[Outlet]
		private TopPanelButtonControl _saveButton { get; set; }

		[Outlet]
		private TopPanelButtonControl _settingsButton { get; set; }

		[Outlet]
		private TopPanelButtonControl _shopButton { get; set; }

		[Outlet]
		private NSView _topPanelView { get; set; }

		[Outlet]
		private TopPanelButtonControl _undoButton { get; set; }

		[Outlet]
		private NSTextField _undoCountTextField { get; set; }

		[Outlet]
		private TopPanelButtonControl _viewDataButton { get; set; }

		/// <summary>
		/// Disposes every outlet that is set and then nulls it, so running it again skips the ones
		/// already released.
		/// </summary>
		private void ReleaseDesignerOutlets()
		{
			if (_viewDataButton != null)
			{
				_viewDataButton.Dispose();
				_viewDataButton = null;
			}

			if (_importDataButton != null)
			{
				_importDataButton.Dispose();
				_importDataButton = null;
			}

			if (_lightbox != null)
			{
				_lightbox.Dispose();
				_lightbox = null;
			}

			if (_newButton != null)
			{
				_newButton.Dispose();
				_newButton = null;
			}

			if (_notificationCloseButton != null)
			{
				_notificationCloseButton.Dispose();
				_notificationCloseButton = null;
			}

			if (_notificationTextField != null)
			{
				_notificationTextField.Dispose();
				_notificationTextField = null;
			}

			if (_notificationView != null)
			{
				_notificationView.Dispose();
				_notificationView = null;
			}

			if (_openButton != null)
			{
				_openButton.Dispose();
				_openButton = null;
			}

			if (_redoButton != null)
			{
				_redoButton.Dispose();
				_redoButton = null;
			}

			if (_saveButton != null)
			{
				_saveButton.Dispose();
				_saveButton = null;
			}

			if (_settingsButton != null)
			{
				_settingsButton.Dispose();
				_settingsButton = null;
			}

			if (_shopButton != null)
			{
				_shopButton.Dispose();
				_shopButton = null;
			}

			if (_topPanelView != null)
			{
				_topPanelView.Dispose();
				_topPanelView = null;
			}

			if (_undoButton != null)
			{
				_undoButton.Dispose();
				_undoButton = null;
			}

			if (_undoCountTextField != null)
			{
				_undoCountTextField.Dispose();
				_undoCountTextField = null;
			}
		}

		#endregion
	}
}
