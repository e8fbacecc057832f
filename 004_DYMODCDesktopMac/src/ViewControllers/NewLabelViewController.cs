/*
 * Controller for the new label screen. It embeds child controllers for the printer, paper and
 * template regions through storyboard segues and gives each one the matching child view model. It
 * binds the printer status, cancel and create buttons to view model commands and applies localized
 * text and colors. It also listens for two events. A dialog request stores the supplied completion
 * source. A help tip change publishes a help bubble anchored under the printer box or the label
 * type box. InitBindings reads the three child controller fields, so the embedding segues must
 * fire before bindings are initialized.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Foundation;
using AppKit;
using ObjCRuntime;

using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.Application.AllPlatforms.Enums;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers;
using DYMO.DCDesktop.ViewModels;
using Localization = DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.ViewControllers
{
	[Register("NewLabelViewController")]
	public class NewLabelViewController : BaseVMNoNewViewController<CreateNewLabelViewModel>
	{
        /// <summary>
        /// The child controllers are captured in PrepareForSegue and stay null until the matching
        /// segue has fired.
        /// </summary>
        private DYMO.DCDesktop.Mac.ViewControllers.PrinterRegionController _printerVC;
        private PaperRegionViewController _paperVC;
        private TemplateSelectionViewController _templateVC;

        /// <summary>
        /// Set by OnDialogRequested; each MainWindowDialogRequested event replaces the previous
        /// value.
        /// </summary>
        protected TaskCompletionSource<bool> TaskCompletionSource
        {
            get;
            set;
        }

        /// <summary>
        /// This delegates to InitBindings. That method dereferences the segue-captured child
        /// controllers, so it is only valid after all three segues have run.
        /// </summary>
        protected override void InitializeBindings()
        {
            InitBindings();
        }

        #region Constructors

        // Called when created from unmanaged code
        public NewLabelViewController (NativeHandle handle) : base (handle)
		{
            Initialize();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public NewLabelViewController (NSCoder coder) : base (coder)
		{
            Initialize();

		}

		// Call to load from the XIB/NIB file
		public NewLabelViewController() : base("NewLabelView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		// Shared initialization code
		private void Initialize ()
		{
            #region EventSubscribes

            // Both subscriptions are made once per instance, whichever constructor created it,
            // because every constructor calls Initialize.
            EventService.GetEvent<MainWindowDialogRequested>().Subscribe(OnDialogRequested);
            EventService.GetEvent<CurrentHelpTipChangedEvent>().Subscribe(OnCurrentHelpTipChanged);

            #endregion

        }

        private void OnDialogRequested(TaskCompletionSource<bool> obj)
        {
            TaskCompletionSource = obj;
        }


        #endregion

        #region Overridden methods

        public override void PrepareForSegue(NSStoryboardSegue segue, NSObject sender)
        {
            // The segue identifier decides which child controller is captured. Each case stores
            // the destination and gives it its view model at once. An identifier not listed here
            // changes nothing.
            switch(segue.Identifier)
            {
                case "templateSelectionSegue":
                    _templateVC = (segue.DestinationController as TemplateSelectionViewController);
                    _templateVC.ViewModel = ViewModel.TemplateSelectionVM;
                    break;
                case "paperRegionSegue":
                    _paperVC = (segue.DestinationController as PaperRegionViewController);
                    _paperVC.ViewModel = ViewModel.PaperRegionVM;
                    break;
                case "printerRegionSegue":
                    _printerVC = (segue.DestinationController as DYMO.DCDesktop.Mac.ViewControllers.PrinterRegionController);
                    _printerVC.ViewModel = ViewModel.PrintRegionVM;
                    break;
            }
        }

        public override bool ShouldPerformSegue(string identifier, NSObject sender)
        {
            return base.ShouldPerformSegue(identifier, sender);
        }

        protected override void SetControlProperties()
        {
            SetStrings();
            SetStyles();
        }
        #endregion

        #region Handle Buttons
        private void InitBindings()
        {

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_printerStatusButton)
                .Execute(ViewModel.PrinterStatusCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .When(_cancelButton)
                .Execute(ViewModel.CancelCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
               .When(_createButton)
               .Execute(ViewModel.EditLabelCommand)
               .Bind());

            //custom controlls bindings
            _printerVC.ViewModel = ViewModel.PrintRegionVM;
            _paperVC.ViewModel = ViewModel.PaperRegionVM;
            _templateVC.ViewModel = ViewModel.TemplateSelectionVM;

        }


        private void SetStrings()
        {
            _printerTextField.StringValue = Localization.CreateNewLabelLoc.Printer;
            _labelTypeTextField.StringValue = Localization.CreateNewLabelLoc.LabelType;

            _printerStatusButton.Title = Localization.CreateNewLabelLoc.PrinterStatus;
            _createButton.Text = Localization.CreateNewLabelLoc.EditLabel;
            _cancelButton.Text = Localization.CreateNewLabelLoc.Cancel;
        }

        private void SetStyles()
        {
            _topBox.FillColor = UIColors.UIDetailColor;
            _topLine.FillColor = UIColors.BorderBrush;
            // Both headline labels use the same style with a transparent background so the box
            // fill behind them shows through.
            _printerTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
            _labelTypeTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine, UIColors.Transparent, UIColors.TextColor);
            _printerStatusButton.ContentTintColor = UIColors.TextColor;

            // Only the cancel button is switched to the secondary style; the create button keeps
            // its default style.
            _cancelButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;

            _printerBox.BorderColor = UIColors.BorderBrush;
            _printerBox.FillColor = UIColors.UIMain;
            _labelTypeBox.BorderColor = UIColors.BorderBrush;
            _labelTypeBox.FillColor = UIColors.UIMain;
            _bottomBox.BorderColor = UIColors.BorderBrush;
        }


        #endregion

        #region  Help Bubbles 
        private void OnCurrentHelpTipChanged(HelpTipBundle changedEventArgs)
        {
            if (changedEventArgs == null)
                return;

            // The cast assumes the help tip token is a BaseToken; any other token type throws
            // InvalidCastException here.
            BaseToken token = (BaseToken)changedEventArgs.HelpTipToken;
            // string.Compare without a comparison option is case-sensitive and culture-aware, and
            // 0 means equal. The name "SelectPrinter" anchors the bubble below the printer box and
            // "SelectConsumable" anchors it below the label type box. Any other name publishes
            // nothing.
            if (string.Compare(token.Name, "SelectPrinter")==0)
            {
                EventService.GetEvent<MacHelpBubbleEvent>().Publish(new MacHelpBubbleInfo(changedEventArgs, _printerBox, EBubblePlacement.Bottom));
            }
            else if (string.Compare(token.Name, "SelectConsumable") == 0)
            {
                EventService.GetEvent<MacHelpBubbleEvent>().Publish(new MacHelpBubbleInfo(changedEventArgs, _labelTypeBox, EBubblePlacement.Bottom));
            }
        }
        #endregion

        #region Outlets

        /// <summary>
        /// The outlets are connected when the view is loaded from the interface file. They are null
        /// before that and after ReleaseDesignerOutlets.
        /// </summary>
        [Outlet]
        private NSBox _bottomBox { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelButton { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _createButton { get; set; }

        [Outlet]
        private NSBox _labelTypeBox { get; set; }

        [Outlet]
        private NSTextField _labelTypeTextField { get; set; }

        [Outlet]
        private NSBox _printerBox { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.Views.PrinterSelectionButton _printerSelectionButton { get; set; }

        [Outlet]
        private NSButton _printerStatusButton { get; set; }

        [Outlet]
        private NSTextField _printerTextField { get; set; }

        [Outlet]
        private NSBox _topBox { get; set; }

        [Outlet]
        private NSBox _topLine { get; set; }

        /// <summary>
        /// Each outlet is disposed and its reference cleared. The null checks make a second call,
        /// or a call before the view has loaded, skip outlets that are already gone.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_bottomBox != null)
            {
                _bottomBox.Dispose();
                _bottomBox = null;
            }

            if (_cancelButton != null)
            {
                _cancelButton.Dispose();
                _cancelButton = null;
            }

            if (_createButton != null)
            {
                _createButton.Dispose();
                _createButton = null;
            }

            if (_labelTypeBox != null)
            {
                _labelTypeBox.Dispose();
                _labelTypeBox = null;
            }

            if (_labelTypeTextField != null)
            {
                _labelTypeTextField.Dispose();
                _labelTypeTextField = null;
            }

            if (_printerBox != null)
            {
                _printerBox.Dispose();
                _printerBox = null;
            }

            if (_printerSelectionButton != null)
            {
                _printerSelectionButton.Dispose();
                _printerSelectionButton = null;
            }

            if (_printerStatusButton != null)
            {
                _printerStatusButton.Dispose();
                _printerStatusButton = null;
            }

            if (_printerTextField != null)
            {
                _printerTextField.Dispose();
                _printerTextField = null;
            }

            if (_topBox != null)
            {
                _topBox.Dispose();
                _topBox = null;
            }

            if (_topLine != null)
            {
                _topLine.Dispose();
                _topLine = null;
            }
        }

        #endregion
    }
}
