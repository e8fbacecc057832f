/*
 * Shows the current printer as a pop-up button whose menu lists every printer the view model knows
 * about, and keeps both in step through one-way data bindings. Initialize loads the nib into the
 * outlets and creates the bindings helper. Setting ViewModel rebuilds the bindings. Those bindings
 * push the printer list into Items, which rebuilds the menu, and push the current printer into
 * CurrentPrinterViewModel, which refreshes the check marks. Picking a menu item writes the choice
 * back to ViewModel, closing the loop. Bindings are started and stopped as the view enters or
 * leaves a superview or window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.CustomControls.MenuItems;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Views
{
    [Register("PrinterSelectionButton")]
    public partial class PrinterSelectionButton : BasePopUpButton, IBindingsExtension
    {
        /// <summary>
        /// Owns the binding set for this view. It is created in Initialize, and the ViewModel
        /// setter, the move callbacks and Dispose all rely on it being non-null.
        /// </summary>
        private BindingsExtension _bindingsExtension;
        private PrinterRegionViewModel _viewModel;
        /// <summary>
        /// Chooses between the two roll-status displays. Besides the visibility set by its setter,
        /// InitializeBindings reads it to pick which bindings to create.
        /// </summary>
        private Boolean _disableLabelsDetectedView = false;
        private PrinterInfoViewModel _currentPrinterViewModel;

        /// <summary>
        /// Raised from PopupVisibilityChanged with true when the menu opens and false when it
        /// closes.
        /// </summary>
        public event EventHandler<Boolean> IsOpenChanged;

        public PrinterSelectionButton(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public PrinterSelectionButton(NSCoder coder) : base(coder)
        {
        }

        [Export("initWithFrame:")]
        public PrinterSelectionButton(CGRect frameRect) : base(frameRect)
        {
        }

        /// <summary>
        /// Calls the base first. The bindings helper is then created before the nib is loaded,
        /// because loading with this object as owner fills the outlets. The loaded content view
        /// then becomes the button's visible view, sized to the button's bounds.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _bindingsExtension = new BindingsExtension(this);
            NSArray outArray;

            NSBundle.MainBundle.LoadNibNamed("PrinterSelectionButton", this, out outArray);
            this.ButtonView = _contentView;
            _contentView.Frame = this.Bounds;
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            SetStyles();
        }

        public event EventHandler CurrentPrinterChanged;
        public event EventHandler ButtonContentChanged;

        /// <summary>
        /// Factory called each time Items is set, so each menu rebuild gets a fresh trailing item.
        /// The returned item must have a View, because its frame is set to 500x46.
        /// </summary>
        public Func<NSMenuItem> ExtraMenuItem { get; set; }

        /// <summary>
        /// Switches between the labels-detected stack and the second roll-status text with its
        /// divider. Outlets are null-checked because the setter can run before the nib has
        /// connected them. Changing the flag after bindings exist does not rebuild them; only the
        /// next InitializeBindings run uses the new value.
        /// </summary>
        public Boolean DisableLabelsDetectedview
        {
            get => this._disableLabelsDetectedView;
            set
            {
                this._disableLabelsDetectedView = value;
                if (this._labelsDetectedView != null)
                {
                    this._labelsDetectedView.Hidden = value;
                }
                if (this._verticalLineBox != null)
                {
                    this._verticalLineBox.Hidden = !value;
                }
                if (this._dYMOLabelsDetectedString2 != null)
                {
                    this._dYMOLabelsDetectedString2.Hidden = !value;
                }
            }
        }

        public PrinterInfoViewModel CurrentPrinterViewModel
        {
            get => this._currentPrinterViewModel;
            // Returns early when the value matches the stored field. Otherwise it checks the one
            // menu item whose DymoTag equals ViewModel.CurrentPrinterViewModel and unchecks the
            // rest, so ViewModel must be set.
            set
            {
                if ((this._currentPrinterViewModel == value))
                {
                    return;
                }
                // Only PrinterInfoMenuItem entries are touched, so the trailing ExtraMenuItem
                // keeps its own state.
                foreach (PrinterInfoMenuItem printerInfoMenuItem in this.PopUpMenu.Items.OfType<PrinterInfoMenuItem>())
                {
                    printerInfoMenuItem.Checked = this.ViewModel.CurrentPrinterViewModel.Equals(printerInfoMenuItem.DymoTag);
                }
            }
        }

        private void SetStyles()
        {
            _printerNameTextField.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine);
            _printerStatusTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _printerNameTextField.TextColor = UIColors.TextColor;
            _printerStatusTextField.TextColor = UIColors.TextColor;

            _batteryLevelLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
            _batteryLevelLabel.TextColor = UIColors.TextColor;

            _dYMOLabelsDetectedString.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);

            // Both roll-status fields start empty until the bindings supply RollStatusText. Only
            // the first field gets a label style here.
            _dYMOLabelsDetectedString.StringValue = string.Empty;
            _dYMOLabelsDetectedString2.StringValue = string.Empty;
        }

        /// <summary>
        /// Without the chevron outlet, neither the image nor IsOpenChanged is updated.
        /// </summary>
        protected override void PopupVisibilityChanged(Boolean isOpen)
        {
            if (this._chevronImageView == null)
            {
                return;
            }

            // The arrow points toward the menu. With the menu at the bottom, an open menu shows
            // chevron-up and a closed one chevron-down. Any other location reverses the two
            // images.
            if (this.PopUpLocation == Helpers.EPopUpLocation.Bottom)
            {
                this._chevronImageView.Image = NSImage.ImageNamed(isOpen ? "chevron-up" : "chevron-down");
            }
            else
            {
                this._chevronImageView.Image = NSImage.ImageNamed(isOpen ? "chevron-down" : "chevron-up");
            }

            this.IsOpenChanged?.Invoke(this, isOpen);
        }

        public PrinterRegionViewModel ViewModel
        {
            get => this._viewModel;
            // Every assignment, including null, asks the helper to rebuild the bindings. A null
            // model makes InitializeBindings add nothing.
            set
            {
                this._viewModel = value;
                this._bindingsExtension.UpdateBindings();
            }
        }

        public IList<PrinterInfoViewModel> Items
        {
            // Builds a new list from the printer menu items' tags on each read, so changing the
            // returned list does not change the menu.
            get => this.PopUpMenu.Items.OfType<PrinterInfoMenuItem>().Select(x => x.DymoTag).ToList();
            set
            {
                // Handlers are detached from the old items before they are removed, so discarded
                // items no longer call back into this control.
                foreach (PrinterInfoMenuItem item in this.PopUpMenu.Items.OfType<PrinterInfoMenuItem>())
                {
                    item.Activated -= PrinterInfoMenuItemActivated;
                }
                this.PopUpMenu.RemoveAllItems();
                if (value != null)
                {
                    // Row height depends on CurrentRollInfoVM.RollStatusRootVM.IsSupported: 144
                    // points when true and 72 when false, each 500 wide. For example, a printer
                    // whose roll status is unsupported gets a 500x72 row.
                    var miwithoutbattery = new CGRect(new CGPoint(),new CGSize(500, 72));
                    var miwithbattery = new CGRect(new CGPoint(),new CGSize(500, 144));
                    
                    foreach (PrinterInfoViewModel printerInfoViewModel in value)
                    {
                        PrinterInfoMenuItem printerInfoMenuItem = new PrinterInfoMenuItem(printerInfoViewModel,printerInfoViewModel.CurrentRollInfoVM.RollStatusRootVM.IsSupported? miwithbattery: miwithoutbattery );
                        printerInfoMenuItem.Activated += PrinterInfoMenuItemActivated;
                        this.AddMenuItem(printerInfoMenuItem);
                    }
                }

                // Runs even when value is null, so the menu can hold only the extra item.
                if (this.ExtraMenuItem != null)
                {
                    var item = this.ExtraMenuItem.Invoke();
                    item.View.Frame = new CGRect(new CGPoint(),new CGSize(500, 46));
                    this.AddMenuItem(item);
                }
            }
        }

        /// <summary>
        /// Writes the picked printer to the view model instead of to this control. The
        /// CurrentPrinterViewModel binding then carries it back here to update the check marks.
        /// Senders that are not PrinterInfoMenuItem are ignored.
        /// </summary>
        private void PrinterInfoMenuItemActivated(object sender, EventArgs e)
        {
            PrinterInfoMenuItem printerInfoMenuItem = sender as PrinterInfoMenuItem;
            if (printerInfoMenuItem == null)
            {
                return;
            }
            this.ViewModel.CurrentPrinterViewModel = printerInfoMenuItem.DymoTag;
        }

        /// <summary>
        /// Losing the superview pauses the bindings and gaining one resumes them.
        /// ViewDidMoveToWindow does the same for the window, so the helper can receive repeated
        /// appear or disappear calls.
        /// </summary>
        public override void ViewDidMoveToSuperview()
        {
            base.ViewDidMoveToSuperview();
            if (this.Superview == null)
            {
                this._bindingsExtension.OnViewDisappear();
                return;
            }
            this._bindingsExtension.OnViewAppear();
        }

        public override void ViewDidMoveToWindow()
        {
            base.ViewDidMoveToWindow();
            if (this.Window == null)
            {
                this._bindingsExtension.OnViewDisappear();
                return;
            }
            this._bindingsExtension.OnViewAppear();
        }

        public void SetControlProperties()
        {
        }

        /// <summary>
        /// Adds nothing when ViewModel is null. Each binding is one-way from the view model and is
        /// applied on the main thread, because the targets are AppKit views. Paths run through
        /// CurrentPrinterViewModel, so they follow whichever printer is current.
        /// </summary>
        public void InitializeBindings(ICollection<IDisposable> bindings)
        {
            if (this.ViewModel == null) {
                return;
            }

            bindings.Add(Binding<NSImage>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.PrinterIcon")
                .ToDestination(this._printerImageView, "Image")
                .WithConverter(new PrinterIconToNSImageConverter(false))
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<string>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.Name")
                .ToDestination(this._printerNameTextField, "StringValue")
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<string>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.ConnectionInfo.ConnectionStatus")
                .ToDestination(this._printerStatusTextField, "StringValue")
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<NSImage>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.ConnectionInfo.StatusIcon")
                .ToDestination(this._printerStatusImageView, "Image")
                .WithConverter(new PrinterStatusIconToNSImageConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<string>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.BatteryInfo.LevelPercentage")
                .ToDestination(this._batteryLevelLabel, "StringValue")
                .OneWay().OnMainThread().Bind());

            // InverseBoolConverter turns availability into visibility: IsAvailable true gives
            // Hidden false, which shows the percentage label.
            bindings.Add(Binding<bool>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.BatteryInfo.IsAvailable")
                .ToDestination(this._batteryLevelLabel, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<NSImage>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.BatteryInfo.Status")
                .ToDestination(this._batteryImageview, "Image")
                .WithConverter(new BatteryStatusIconToNSImageConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<bool>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.BatteryInfo.IsAvailable")
                .ToDestination(this._batteryImageview, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());
            
            // With the flag set, roll status goes to the second text field, hidden through the
            // inverted IsApplicable. Otherwise the labels-detected stack's visibility comes from
            // IsApplicable and IsRollValid combined by NotAndConverter, and the text goes to the
            // first field.
            if (this.DisableLabelsDetectedview)
            {
                bindings.Add(Binding<string>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.CurrentRollInfoVM.RollStatusText")
                .ToDestination(this._dYMOLabelsDetectedString2, "StringValue")
                .OneWay().OnMainThread().Bind());
                
                bindings.Add(Binding<bool>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.CurrentRollInfoVM.IsApplicable")
                .ToDestination(this._dYMOLabelsDetectedString2, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());
            }
            else
            {
                bindings.Add(MultiBinding<bool>.Create()
                .WithSource(Binding<object>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.CurrentRollInfoVM.IsApplicable"))
                .WithSource(Binding<object>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.CurrentRollInfoVM.IsRollValid"))
                .WithConverter(new NotAndConverter())
                .ToDestination(this._labelsDetectedView, "Hidden")
                .OneWay().OnMainThread().Bind());

                bindings.Add(Binding<string>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.CurrentRollInfoVM.RollStatusText")
                .ToDestination(this._dYMOLabelsDetectedString, "StringValue")
                .OneWay().OnMainThread().Bind());
            }

            // The divider's visibility depends on IsApplicable and IsAvailable through
            // NotOrConverter when the flag is set, and only on inverted IsAvailable when it is
            // not.
            if (this.DisableLabelsDetectedview)
            {
                bindings.Add(MultiBinding<bool>.Create()
                .WithSource(Binding<object>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.CurrentRollInfoVM.IsApplicable"))
                .WithSource(Binding<object>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.BatteryInfo.IsAvailable"))
                .WithConverter(new NotOrConverter())
                .ToDestination(this._verticalLineBox, "Hidden")
                .OneWay().OnMainThread().Bind());
            }
            else
            {
                bindings.Add(Binding<bool>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.BatteryInfo.IsAvailable")
                .ToDestination(this._verticalLineBox, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());
            }

            bindings.Add(Binding<FirmwareInfoViewModel>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.FirmwareInfo")
                .ToDestination(this._firmwareUpdateView, "ViewModel")
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<bool>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.ErrorInfo.HasErrors")
                .ToDestination(this._errorsImageView, "Hidden")
                .WithConverter(new InverseBoolConverter())
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<string>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel.ErrorInfo.ErrorSummary")
                .ToDestination(this._errorsImageView, "ToolTip")
                .OneWay().OnMainThread().Bind());

            // These two bindings target this control. PrinterInfos rebuilds the menu through the
            // Items setter, and CurrentPrinterViewModel refreshes the check marks through its
            // setter.
            bindings.Add(Binding<IList<PrinterInfoViewModel>>.Create().FromSource(this.ViewModel, "PrinterInfos")
                .ToDestination(this, "Items")
                .OneWay().OnMainThread().Bind());

            bindings.Add(Binding<PrinterInfoViewModel>.Create().FromSource(this.ViewModel, "CurrentPrinterViewModel")
                .ToDestination(this, "CurrentPrinterViewModel")
                .OneWay().OnMainThread().Bind());
        }

        /// <summary>
        /// The base is disposed first. The bindings helper is released only on an explicit dispose,
        /// not during finalization.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                this._bindingsExtension.Dispose();
            }
        }
    }
}
