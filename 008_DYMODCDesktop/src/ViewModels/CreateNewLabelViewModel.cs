/*
 * Drives the new-label dialog. It lazily builds a printer region, then a paper region built on the
 * printer region's model, then a template selection built on both models. It resolves
 * CompletionSource with true when the user goes on to edit a chosen template, or with false on
 * cancel. The constructor subscribes to consumable-changed and roll-status events on the UI
 * thread. Those handlers, like the printer-changed handler, compare a newly detected roll with the
 * previous label and may replace the paper region's current label. Custom label XML files can be
 * imported, and Dispose releases the subscriptions and the region view models.
 */
#region DYMO Name Space

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Library.TypeConfiguration;
using DYMO.CrossPlatform.Services;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.Attributes;
using DYMO.CrossPlatform.Common.ResourcesAndSettings;
using DYMO.CrossPlatform.Common.Threading;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.CrossPlatform.Services.ServiceImplementations.BlueToothServices;
using DYMO.CrossPlatform.Services.ServiceImplementations.Consumables;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Models;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Exceptions;
using DYMO.LabelAPI.Interfaces;
using DYMO.DCDesktop.Resources;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI.Public;
using DYMO.LabelAPI.Public.Interfaces;
using EnvironmentInformation = System.Environment;
using System.Reflection;

using DYMO.DCDesktop.Misc.HelpPopups;
#endregion
#region Mono Name Space

// none

#endregion
#region Windows Name Space

// none

#endregion
//-----------NameSpace---------------------------
namespace DYMO.DCDesktop.ViewModels
{
	/// <summary>
	/// a view model to create a new label
	/// </summary>
	public class CreateNewLabelViewModel : BaseCustomConsumableViewModel, IDialogContent, ISupportsHelpBubbles, IDisposable
	{
        /// <summary>
        /// Pairs the page token with the two help bubble tokens declared below. A new instance is
        /// built on every read.
        /// </summary>
        public ViewTokens ViewTokens => new ViewTokens(NEWLABELPAGETOKEN, new List<string>() { SELECTPRINTERHELPTOKEN, SELECTCONSUMABLEHELPTOKEN });
        public static string NEWLABELPAGETOKEN = "NewLabelPage";
        public const String SELECTPRINTERHELPTOKEN = "SelectPrinter";
        public const string SELECTCONSUMABLEHELPTOKEN = "SelectConsumable";
        #region const

        // none

        #endregion //const

        #region Members

        private DelegateCommand _editLabelCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _printerStatusCommand;
        private PrinterRegionViewModel _printRegionVM;
		private PaperRegionViewModel _paperRegionVM;
		private TemplateSelectionViewModel _templateSelectionVM;

        #endregion //Memebers

        #region Constructor
		/// <summary>
		/// constructor
		/// </summary>
		public CreateNewLabelViewModel()
			: base()
		{
			// Because subscription happens here, events can arrive before a host assigns
			// CompletionSource; both handlers return early while it is null.
			SubscribeToEvents();
		}

		#endregion //Constructor

		#region Methods
		/// <summary>
		/// import Custom Label into DCD Application
		/// </summary>
		public async System.Threading.Tasks.Task ImportCustomLabels()
		{
			string filepath = await UserInteractionService.BrowseForOpenFile(
				".xml",
				new List<string>() { "xml" },
				OpenLabelLoc.CustomLabelFiles);

			// A null or empty path ends the import without any message.
			if (!string.IsNullOrEmpty(filepath))
			{
				IFileHelper fileHelper = ServiceLocator.Instance.CreateTypeFromInterface<IFileHelper>();
				// The schema resource is looked up in the assembly that defines ILabelObject,
				// under the given resource folder.
				var callingAssembly = ServiceLocator.Instance
                    .CreateTypeFromInterface<DYMO.CrossPlatform.Common.Helpers.IAssemblyHelper>().AssemblyForType(typeof(ILabelObject));
                try
				{
					// Only the serialization exception caught below is handled here. Any other
					// exception from validation or import propagates to the caller of this method.
					fileHelper.IsValidFile(filepath, "CustomLabelSchema.xsd", "Resources.Schemas", callingAssembly);

					ILabelInfo<IPaperInfo> currentLabelInfo;
					// The out value carries the imported label info and is null when the file
					// yields no new label.
					ConsumableService.ImportCustomLabelsFromFile(filepath, out currentLabelInfo);
					if (currentLabelInfo != null)
					{
						// new label found, set it as the current label
						if (this._paperRegionVM.CurrentLabelInfo.PaperInfo.Platform == EPaperPlatform.MailPersonalized)
						{
							this._paperRegionVM.SetCustomLabel(currentLabelInfo);
						}
					}
					await UserInteractionService.ShowOKBox(DesktopLoc.ImportSuccessful, DesktopLoc.CustomLabelsImported);
				}
				catch (DYMOSerializationException dse)
				{
					DYMOLog.Error(dse);
					// The message is the localized invalid-file text, a line break, then the
					// exception's own message.
					string message = DesktopLoc.InvalidFile + EnvironmentInformation.NewLine + dse.Message;
					await UserInteractionService.ShowSuccess(message, null, DialogLoc.OK);
				}
			}
		}

		#endregion // Methods

		#region Properties

		/// <summary>
		/// Built once on first access. CanEditLabel keeps it disabled until a template is selected.
		/// </summary>
		public ICommand EditLabelCommand => _editLabelCommand ??= new DelegateCommand(OnEditLabel, CanEditLabel);

        private void OnEditLabel()
        {
            // CompletionSource must be assigned by the host before this runs. TrySetResult keeps
            // the first result, so a later cancel or a second commit does not throw.
            CompletionSource.TrySetResult(true);
        }

        private bool CanEditLabel()
        {
            // The first evaluation builds the printer, paper and template view models through
            // their lazy getters.
            return TemplateSelectionVM.CurrentTemplate != null;
        }

		/// <summary>
		/// Cancel command for Create New Label page
		/// </summary>
		public ICommand CancelCommand => _cancelCommand ??= new DelegateCommand(OnCancel);

        private void OnCancel()
        {
            // False tells the awaiting host that the dialog was dismissed without choosing a
            // template.
            CompletionSource.TrySetResult(false);
        }

        public ICommand PrinterStatusCommand => _printerStatusCommand ??= new DelegateCommand(OnPrinterStatus);

        private void OnPrinterStatus()
        {
            // The status dialog shows the printer chosen in the printer region, which can differ
            // from the printer service's current printer after a change.
            PrinterStatusViewModel pmVM = new PrinterStatusViewModel(PrintRegionVM.CurrentPrinter);
            UserInteractionService.ShowDialogWindow(pmVM, allowTransparency: true, sizeToContent: true, null);
        }

        public PrinterRegionViewModel PrintRegionVM
        {
            get
            {
                if (_printRegionVM == null)
                {
                    // Starts from the service's current printer. The change handler is attached
                    // once, here, and Dispose detaches it.
                    _printRegionVM = new PrinterRegionViewModel(new PrinterRegionStandaloneModel());
                    _printRegionVM.CurrentPrinter = this.PrinterService.CurrentPrinter;
                    _printRegionVM.CurrentPrinterChanged += new PrinterRegionViewModel.CurrentPrinterChangedDelegate(_printRegionVM_CurrentPrinterChanged);
                }
                return _printRegionVM;
            }
        }

        public PaperRegionViewModel PaperRegionVM
        {
            get
            {
                if (_paperRegionVM == null)
                {
                    // Reading PrintRegionVM first guarantees that the printer region exists, so
                    // both regions share its model.
                    _paperRegionVM = new PaperRegionViewModel(new PaperRegionStandaloneModel(PrintRegionVM.Model), false);
                    // Seeded with the consumable service's current label, not with the label
                    // reported by the printer.
                    _paperRegionVM.CurrentLabelInfo = this.ConsumableService.CurrentLabelInfo;
                }
                return _paperRegionVM;
            }
        }

        public TemplateSelectionViewModel TemplateSelectionVM
        {
            get
            {
                if (_templateSelectionVM == null)
                {
                    // Reading both region properties here creates them if needed, printer region
                    // first, because the paper region depends on it.
                    _templateSelectionVM = new TemplateSelectionViewModel(new TemplateSelectionModel(PrintRegionVM.Model, PaperRegionVM.Model));
                    // A commit from the template list runs the edit command only when a template
                    // is selected, so CompletionSource is then resolved with true.
                    _templateSelectionVM.CommitRequested += delegate (object sender, EventArgs args)
					{
                        if (this.EditLabelCommand.CanExecute(null))
                        {
                            EditLabelCommand.Execute(null);
                        }
                    };
                }
                return _templateSelectionVM;
            }
        }

        // as printer connection changes, need to update the roll status
        void _printRegionVM_CurrentPrinterChanged(IPrinter oldPrinter, IPrinter newPrinter)
        {
            // Stays null when the previous printer's communication does not expose roll status, so
            // the helper then gets no previous label to compare.
            ILabelInfo<IPaperInfo> oldLabelInfo = null;
            // get the printer consumable info
            IRollStatus rollStatus = oldPrinter.PrinterCommunication as IRollStatus;
            if (rollStatus != null)
            {
                oldLabelInfo = rollStatus.CurrentConsumable;
            }

            var newRs = newPrinter.PrinterCommunication as IRollStatus;
            // When the new printer does not expose roll status, no dialog is shown and the current
            // label is left unchanged.
            if (newRs == null)
                return;
            
            // The dialog work is queued to the main thread, so this handler returns before the
            // user answers.
            ThreadHelper.InvokeOnMainThread(async () =>
            {
                if (newRs.CurrentConsumable != null)
                {
                    // new consumable
                    bool bUpdate =
                        await RollStatusDialogHelper.HandleConsumableChangeAsync(newRs.CurrentConsumable,
                            oldLabelInfo, PaperRegionVM.CurrentLabelInfo,
                            newPrinter.PrinterCommunication, DesktopLoc.NewPrinterSelected, DesktopLoc.NewPrinterSelectedMessage1);

                    // The helper's answer decides whether the paper region switches to the new
                    // printer's consumable; on false the current label is kept.
                    if (bUpdate)
                    {
                        PaperRegionVM.CurrentLabelInfo = newRs.CurrentConsumable;
                    }
                }
                else if (newRs.RollValidity == ERollValidity.Unknown)
                {
                    // unknown consumable
                    await RollStatusDialogHelper.ShowUnknownLabelDialog();
                }
            });
        }

        /// <summary>
        /// Assigned by the dialog host and awaited for the true or false outcome. Both event
        /// handlers treat null as "not yet shown".
        /// </summary>
        public TaskCompletionSource<bool> CompletionSource { get; set; }

        #endregion //Properties

        #region Event handlers

        // none

        #endregion //Event handlers

        #region Events

        private object ConsumableInPrinterChangedTicket { get; set; }
        /// <summary>
        /// Each ticket returned by Subscribe is kept so that Unsubscribe can identify the
        /// subscription; null means not subscribed.
        /// </summary>
        private object RollStatusChangedTicket { get; set; }

        private void SubscribeToEvents()
        {
            // The null checks make repeated calls harmless, so a handler is never registered
            // twice.
            if (ConsumableInPrinterChangedTicket == null)
            {
                this.ConsumableInPrinterChangedTicket = this.EventService.GetEvent<ConsumableInPrinterChangedEvent>().Subscribe(OnConsumableInPrinterChanged, EDYMOEventType.UIThread);
            }

            if (RollStatusChangedTicket == null)
            {
                this.RollStatusChangedTicket = this.EventService.GetEvent<RollStatusChangedEvent>().Subscribe(OnRollStatusChanged, EDYMOEventType.UIThread);
            }
        }

        private void UnSubscribeToEvents()
        {
	        if (ConsumableInPrinterChangedTicket != null)
	        {
		        this.EventService.GetEvent<ConsumableInPrinterChangedEvent>().Unsubscribe(ConsumableInPrinterChangedTicket);
		        // Clearing the ticket makes a second Dispose a no-op and allows a later
		        // resubscription.
		        ConsumableInPrinterChangedTicket = null;
	        }

	        if (RollStatusChangedTicket != null)
	        {
		        this.EventService.GetEvent<RollStatusChangedEvent>().Unsubscribe(RollStatusChangedTicket);
		        RollStatusChangedTicket = null;
	        }
        }

        private void OnConsumableInPrinterChanged(ConsumableInPrinterChangedArgs args)
        {
	        // Events are ignored until the host has assigned CompletionSource.
	        if (CompletionSource == null)
		        return;
	        
	        // skip custom consumables
	        if (CheckCustomConsumable(args.NewConsumable, args.SkuNumber))
		        return;

	        // Only MailPersonalized consumables reach the dialog; a null NewConsumable passes
	        // on so the unknown-roll prompt below can still be shown.
	        if (args.NewConsumable != null && args.NewConsumable.PaperInfo.Platform != EPaperPlatform.MailPersonalized)
		        return;

	        // Roll status is read from the service's current printer. The comparison further down
	        // uses the printer region's selected printer.
	        ThreadHelper.InvokeOnMainThread(async () =>
	        {
		        IRollStatus rollStatus = PrinterService.CurrentPrinter.PrinterCommunication as IRollStatus;
		        if (rollStatus != null &&
		            rollStatus.RollValidity == ERollValidity.Unknown &&
		            string.IsNullOrEmpty(rollStatus.SkuNumber))
		        {
			        // unknown inserted - Check if the customconsumable should be Downloaded
			        ContinueToShowDialog(string.Empty);
		        }

		        // A null consumable ends here, after the unknown-roll check has had its chance to
		        // run.
		        if (args.NewConsumable == null)
			        return;

		        // The title and message differ from the printer-change path, so the user sees that
		        // a new label type was detected.
		        bool bUpdate =
			        await RollStatusDialogHelper.HandleConsumableChangeAsync(args.NewConsumable, args.LastKnownConsumable,
				        PaperRegionVM.CurrentLabelInfo, PrintRegionVM.CurrentPrinter.PrinterCommunication, DesktopLoc.NewLabelTypeDetectedTitle,
				        DesktopLoc.NewLabelTypeDetectedMessage2);

		        if (bUpdate)
		        {
			        PaperRegionVM.CurrentLabelInfo = args.NewConsumable;
		        }
	        });
        }

        /// <summary>
        /// Only an inserted unknown label triggers the follow-up; other roll status changes are
        /// ignored.
        /// </summary>
        private void OnRollStatusChanged(IRollStatus rollStatus)
        {
	        if (CompletionSource == null)
		        return;
	        
	        // Because for new label creation we need to show the unknown label info
	        if (rollStatus.IsUnknownLabelInserted)
	        {
		        // Check if the customconsumable should be Downloaded
		        ContinueToShowDialog(string.Empty);
	        }
        }
		#endregion //Events
		
		/// <summary>
		/// Subscriptions are released first, so no consumable or roll event reaches the region view
		/// models while they are disposed.
		/// </summary>
		public void Dispose()
		{
			UnSubscribeToEvents();
			PrintRegionVM.CurrentPrinterChanged -= _printRegionVM_CurrentPrinterChanged;
			PaperRegionVM?.Dispose();
			PrintRegionVM?.Dispose();
		}
	}
}
